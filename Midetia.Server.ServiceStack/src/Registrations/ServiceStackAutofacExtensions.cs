/*
 * Entry point for route declarations, as in
 * builder.RegisterServiceStackRestOperationsFor<T>().Get<Dto>(path).
 */
using Autofac;

namespace Midetia.Server.ServiceStack.Registrations
{
	public static class ServiceStackAutofacExtensions
	{
		public static IRestServiceRegistration<TService> RegisterServiceStackRestOperationsFor<TService>(this ContainerBuilder builder) where TService : class
		{
			return new RestServiceRegistration<TService>(builder);
		}
	}
}
