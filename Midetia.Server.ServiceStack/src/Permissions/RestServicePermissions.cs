/*
 * Holds one service type's permission attributes by operation id and the path prefixes that route
 * requests to it. RegisterRestPath stores trimmed paths, and MatchesRestPath prefix-matches
 * incoming paths against them. Both checks look up the attribute for an id and fall back to the
 * service's Any handler. An operation with no entry is denied by both checks, and an anonymous
 * attribute allows it in both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Midetia.Server.AccessRights;

namespace Midetia.Server.ServiceStack.Permissions
{
	public class RestServicePermissions : IRestServicePermissions
	{
		private readonly Type serviceType;
		private readonly Dictionary<string, Attribute> restOperationToPermissionAttributeMap;
		private readonly IPermissionValidator permissionValidator;
		private readonly List<string> restPaths = new List<string>();
		public RestServicePermissions(Type serviceType, Dictionary<string, Attribute> restOperationToPermissionAttributeMap, IPermissionValidator permissionValidator)
		{
			this.serviceType = serviceType;	
			this.restOperationToPermissionAttributeMap = restOperationToPermissionAttributeMap;
			this.permissionValidator = permissionValidator;
		}

		public bool AllowsAnonymousAccess(string restOperationId)
		{
			Attribute permission;
			if (TryGetPermission(restOperationId, out permission))
			{
				if (permission is AllowAnonymousAccessAttribute)
				{
					return true;
				}
			}

			return false;
		}

		public bool HasPermissionForOperation(string sessionId, string restOperationId)
		{
			Attribute permission;
			if (TryGetPermission(restOperationId, out permission))
			{
				if (permission is AllowAnonymousAccessAttribute)
				{
					return true;
				}

				// With no validator, every operation that has an attribute is allowed, including
				// ones marked RequirePermission.
				if (permissionValidator == null)
				{
					return true;
				}

				var requirePermission = permission as RequirePermissionAttribute;
				if (requirePermission != null)
				{
					// Returns true as soon as ValidatePermission returns, so this path has no
					// false result.
					permissionValidator.ValidatePermission(sessionId, requirePermission);
					return true;
				}

				var message = string.Format("Unsupported attribute found for operation {0}: {1}", restOperationId, permission.GetType().Name);
				throw new InvalidOperationException(message);
			}

			return false;
		}

		/// <summary>
		/// A verb without a handler of its own is served by the catch-all Any handler, stored as ANY.
		/// </summary>
		private bool TryGetPermission(string restOperationId, out Attribute permission)
		{
			// For POST/Ns.CreateOrder the fallback key is ANY/Ns.CreateOrder, keeping everything
			// from the first slash on. When both entries exist, the exact verb entry wins.
			return restOperationToPermissionAttributeMap.TryGetValue(restOperationId, out permission)
				|| restOperationToPermissionAttributeMap.TryGetValue("ANY" + restOperationId.Substring(restOperationId.IndexOf('/')), out permission);
		}

		public void RegisterRestPath(string fullPath)
		{
			var trimmedPath = RestPermissionTools.TrimRestParameters(fullPath);
			// Keeps prefixes unique: /orders/{Id} and /orders/{Id}/lines both trim to /orders/ and
			// are stored once.
			if (restPaths.Contains(trimmedPath))
			{
				return;
			}

			restPaths.Add(trimmedPath);
		}

		public bool MatchesServiceType(Type type)
		{
			return serviceType == type;
		}

		public bool MatchesRestPath(string fullPath)
		{
			return restPaths.Any(fullPath.StartsWith);
		}
	}
}
