/*
 * Builds the per-service permission set for a service type.
 */
using System;

namespace Midetia.Server.ServiceStack.Permissions
{
	public interface IRestServicePermissionsFactory
	{
		IRestServicePermissions Create(Type serviceType);
	}
}
