/*
 * Collects route declarations for TService into an Autofac ContainerBuilder and registers each one
 * as an IRestOperation component. No RestOperation is created until the container is built and the
 * operations are resolved.
 */
using Autofac;

namespace Midetia.Server.ServiceStack.Registrations
{
	public class RestServiceRegistration<TService> : IRestServiceRegistration<TService> where TService : class 
	{
		private readonly ContainerBuilder containerBuilder;
        public RestServiceRegistration(ContainerBuilder containerBuilder)
		{
			this.containerBuilder = containerBuilder;
		}

		public IRestServiceRegistration<TService> Get<TParam>(string restPath)
		{
			return RegisterOperation<TParam>(ServiceStackRestVerb.GET, restPath);
		}

		public IRestServiceRegistration<TService> Post<TParam>(string restPath)
		{
			return RegisterOperation<TParam>(ServiceStackRestVerb.POST, restPath);
		}

		public IRestServiceRegistration<TService> Put<TParam>(string restPath)
		{
			return RegisterOperation<TParam>(ServiceStackRestVerb.PUT, restPath);
		}

		public IRestServiceRegistration<TService> Delete<TParam>(string restPath)
		{
			return RegisterOperation<TParam>(ServiceStackRestVerb.DELETE, restPath);
		}

		private IRestServiceRegistration<TService> RegisterOperation<TParam>(ServiceStackRestVerb verb, string restPath)
		{
			// Each call adds a separate IRestOperation registration, so resolving
			// IEnumerable<IRestOperation> yields every declared route. The lambda captures the
			// verb and path, and each resolution creates a new RestOperation.
			containerBuilder.Register(context => RestOperation.CreateInstance<TService, TParam>(verb, restPath)).As<IRestOperation>();
			return this;
		}
	}
}
