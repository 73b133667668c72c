/*
 * Request-level permission checks against an HTTP request and its DTO, plus recording each service
 * type's REST paths.
 */
using System;
using ServiceStack.ServiceHost;

namespace Midetia.Server.ServiceStack.Permissions
{
	public interface IRestPermissionContainer
	{
		bool AllowsAnonymousAccess(IHttpRequest request, object requestDto);

		bool HasPermissionForOperation(string sessionId, IHttpRequest request, object requestDto);

		void RegisterRestPath(Type serviceType, string fullPath);
	}
}
