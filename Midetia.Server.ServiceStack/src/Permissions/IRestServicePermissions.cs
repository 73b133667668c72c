/*
 * Permissions of one service type keyed by operation id, plus the trimmed REST paths used to match
 * incoming requests to that service.
 */
using System;

namespace Midetia.Server.ServiceStack.Permissions
{
	public interface IRestServicePermissions
	{
		bool AllowsAnonymousAccess(string restOperationId);

		bool HasPermissionForOperation(string sessionId, string restOperationId);

		void RegisterRestPath(string fullPath);

		bool MatchesRestPath(string fullPath);

		bool MatchesServiceType(Type type);
	}
}
