/*
 * Routes permission questions for incoming requests to the per-service permission sets that own
 * the request path. RegisterRestPath records paths per service type and creates a set through the
 * factory the first time a type is seen. A check selects every set whose recorded path prefixes
 * the request's PathInfo, then builds the operation id from the HTTP method and the DTO's type. A
 * path that no set matches is answered with HTTP 501 rather than false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using ServiceStack.Common.Web;
using ServiceStack.ServiceHost;

namespace Midetia.Server.ServiceStack.Permissions
{
	public class RestPermissionContainer : IRestPermissionContainer
	{
		private readonly IRestServicePermissionsFactory permissionsFactory;
		/// <summary>
		/// Holds one entry per service type, because RegisterRestPath looks up MatchesServiceType
		/// before adding a new set.
		/// </summary>
		private readonly List<IRestServicePermissions> servicePermissions = new List<IRestServicePermissions>();
		public RestPermissionContainer(IRestServicePermissionsFactory permissionsFactory)
		{
			this.permissionsFactory = permissionsFactory;
		}

		public bool AllowsAnonymousAccess(IHttpRequest request, object requestDto)
		{
			var restPathMatches = servicePermissions.Where(r => r.MatchesRestPath(request.PathInfo)).ToList();
			if (!restPathMatches.Any())
			{
				var message = string.Format("Requested operation does not exist: {0}", request.PathInfo);
				throw new HttpError(HttpStatusCode.NotImplemented, "501", message);
			}

			// For a POST with DTO type Ns.CreateOrder the id is POST/Ns.CreateOrder, the same
			// upper-cased form the factory stores.
			var restOperationId = RestPermissionTools.GenerateRestOperationId(request.HttpMethod, requestDto.GetType());
			// Services whose paths share a prefix all match; only the one that serves the
			// operation knows its id.
			return restPathMatches.Any(r => r.AllowsAnonymousAccess(restOperationId));
		}

		public bool HasPermissionForOperation(string sessionId, IHttpRequest request, object requestDto)
		{
			var restPathMatches = servicePermissions.Where(r => r.MatchesRestPath(request.PathInfo)).ToList();
			if (!restPathMatches.Any())
			{
				var message = string.Format("Requested operation does not exist: {0}", request.PathInfo);
				throw new HttpError(HttpStatusCode.NotImplemented, "501", message);
			}

			var restOperationId = RestPermissionTools.GenerateRestOperationId(request.HttpMethod, requestDto.GetType());
			// Services whose paths share a prefix all match; only the one that serves the
			// operation knows its id.
			return restPathMatches.Any(r => r.HasPermissionForOperation(sessionId, restOperationId));
		}

		public void RegisterRestPath(Type serviceType, string path)
		{
			var permissions = servicePermissions.FirstOrDefault(r => r.MatchesServiceType(serviceType));
			if (permissions == null)
			{
				permissions = permissionsFactory.Create(serviceType);
				servicePermissions.Add(permissions);
			}

			permissions.RegisterRestPath(path);
		}
	}
}
