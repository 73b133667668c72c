/*
 * Immutable description of one route. It is built only through CreateInstance, so the service and
 * DTO types come from type arguments.
 */
using System;

namespace Midetia.Server.ServiceStack.Registrations
{
	internal class RestOperation : IRestOperation
	{
		private RestOperation(Type serviceType, ServiceStackRestVerb verb, Type parameterType, string restPath)
		{
			ServiceType = serviceType;
			RestVerb = verb;
			ParameterType = parameterType;
			RestPath = restPath;
		}

		public static RestOperation CreateInstance<TService, TParam>(ServiceStackRestVerb restMethod, string restPath)
		{
			// For CreateInstance<OrderService, GetOrder>(GET, "/orders/{Id}"), ServiceType is
			// OrderService and ParameterType is GetOrder.
			return new RestOperation(typeof(TService), restMethod, typeof(TParam), restPath);
		}

		public Type ServiceType
		{
			get; private set;
		}

		public ServiceStackRestVerb RestVerb { get; private set; }

		public Type ParameterType { get; private set; }

		public string RestPath { get; private set; }
	}
}
