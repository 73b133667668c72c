/*
 * Contract for a step that configures the ServiceStack host and its Funq container.
 */
using Funq;
using ServiceStack.WebHost.Endpoints;

namespace Midetia.Server.ServiceStack
{
	public interface IAppHostConfigurator
	{
		void Configure(IAppHost appHost, Container funqContainer);
	}
}
