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
		private readonly List<IRestServicePermissions> servicePermissions = new List<IRestServicePermissions>();
		public RestPermissionContainer(IRestServicePermissionsFactory permissionsFactory)
		{
			this.permissionsFactory = permissionsFactory;
		}

		public bool AllowsAnonymousAccess(IHttpRequest request, object requestDto)
		{
			var restPathMatch = servicePermissions.FirstOrDefault(r => r.MatchesRestPath(request.PathInfo));
			if (restPathMatch == null)
			{
				var message = string.Format("Requested operation does not exist: {0}", request.PathInfo);
				throw new HttpError(HttpStatusCode.NotImplemented, "501", message);
			}

			var restOperationId = RestPermissionTools.GenerateRestOperationId(request.HttpMethod, requestDto.GetType());
			return restPathMatch.AllowsAnonymousAccess(restOperationId);
		}

		public bool HasPermissionForOperation(string sessionId, IHttpRequest request, object requestDto)
		{
			var restPathMatch = servicePermissions.FirstOrDefault(r => r.MatchesRestPath(request.PathInfo));
			if (restPathMatch == null)
			{
				var message = string.Format("Requested operation does not exist: {0}", request.PathInfo);
				throw new HttpError(HttpStatusCode.NotImplemented, "501", message);
			}

			var restOperationId = RestPermissionTools.GenerateRestOperationId(request.HttpMethod, requestDto.GetType());
			return restPathMatch.HasPermissionForOperation(sessionId, restOperationId);
		}

		public void RegisterRestPath(System.Type serviceType, string path)
		{
			var permissions = servicePermissions.FirstOrDefault(r => r.MatchesServiceType(serviceType));
			if (permissions == null)
			{
				var permissions2 = permissionsFactory.Create(serviceType);
				servicePermissions.Add(permissions2);
				permissions = permissions2;
			}

			permissions.RegisterRestPath(path);
		}
	}
}
