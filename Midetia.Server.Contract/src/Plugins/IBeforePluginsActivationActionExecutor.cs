/*
 * Hook run with a lifetime scope before plugin activation.
 */
using Autofac;

namespace Midetia.Server.Plugins
{
	public interface IBeforePluginsActivationActionExecutor
	{
		#region Methods

		void ExecuteBeforePluginsActivation(ILifetimeScope scope);

		#endregion
	}
}
