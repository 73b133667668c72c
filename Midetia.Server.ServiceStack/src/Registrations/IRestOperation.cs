/*
 * Describes one registered REST route: its verb, path, request DTO type and the service type that
 * handles it.
 */
using System;

namespace Midetia.Server.ServiceStack.Registrations
{
	public interface IRestOperation
	{
		ServiceStackRestVerb RestVerb { get; }

		string RestPath { get; }

		Type ParameterType { get; }

		Type ServiceType { get; }
	}
}
