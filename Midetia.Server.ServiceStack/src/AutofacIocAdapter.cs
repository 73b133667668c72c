/*
 * Lets ServiceStack's Funq-based host resolve services from an Autofac lifetime scope and logs
 * every failed resolution. Resolve throws when a type cannot be built or is not registered, and
 * TryResolve turns either failure into default(T).
 */
using Autofac;
using Autofac.Core;
using Funq;
using log4net;
using ServiceStack.Common.Web;
using ServiceStack.Configuration;

namespace Midetia.Server.ServiceStack
{
	public class AutofacIocAdapter : IContainerAdapter
	{
		private readonly ILifetimeScope scope;
		private static readonly ILog Logger = LogManager.GetLogger(typeof (AutofacIocAdapter));

		public AutofacIocAdapter(ILifetimeScope scope)
		{
			this.scope = scope;
		}

		public T Resolve<T>()
		{
			try
			{
				T result;
				// A false result means the type is unregistered and falls through to the
				// not-registered error below. A registered type that fails to build raises
				// DependencyResolutionException instead.
				if (scope.TryResolve<T>(out result))
				{
					return result;
				}
			}
			catch (DependencyResolutionException ex)
			{
				var message = string.Format("Cannot create ServiceStack REST service {0} instance",
				                            typeof (T).FullName);
				Logger.Error(message, ex);
				throw;
			}

			var notRegisteredMessage = string.Format("ServiceStack REST service {0} has not been registered", typeof (T).FullName);
			Logger.Error(notRegisteredMessage);
			throw new ResolutionException(notRegisteredMessage);
		}

		public T TryResolve<T>()
		{
			try
			{
				// Because this goes through Resolve, a failure is still logged as an error before
				// default is returned.
				return Resolve<T>();
			}
			catch
			{
				return default(T);
			}
		}
	}
}
