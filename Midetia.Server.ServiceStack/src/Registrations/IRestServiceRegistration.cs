/*
 * Fluent contract for declaring a service's routes. Each call records one verb, path and DTO type,
 * then returns the same registration for chaining.
 */
namespace Midetia.Server.ServiceStack.Registrations
{
	public interface IRestServiceRegistration<TService> where TService : class
	{
		IRestServiceRegistration<TService> Get<TParam>(string restPath);

		IRestServiceRegistration<TService> Post<TParam>(string restPath);

		IRestServiceRegistration<TService> Put<TParam>(string restPath);

		IRestServiceRegistration<TService> Delete<TParam>(string restPath);
	}
}
