/*
 * Reads the REST handler methods of a service type by reflection and maps each one's operation id
 * to its permission attribute. It then wraps that map and the validator in a
 * RestServicePermissions. Every handler must carry RequirePermission or AllowAnonymousAccess, or
 * Create throws, so the check runs when a service type's first path is registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Midetia.Server.AccessRights;

namespace Midetia.Server.ServiceStack.Permissions
{
	public class RestServicePermissionsFactory : IRestServicePermissionsFactory
	{
		private readonly IPermissionValidator permissionValidator;
		/// <summary>
		/// Public instance methods with these names count as handlers. The id upper-cases the name,
		/// so Any becomes ANY, the key the permission lookup falls back to.
		/// </summary>
		private static readonly string[] ServiceStackRestVerb = new[] { "Post", "Get", "Delete", "Update", "Patch", "Any", "Put" };

		public RestServicePermissionsFactory(IPermissionValidator permissionValidator = null)
		{
			this.permissionValidator = permissionValidator;
		}

		public IRestServicePermissions Create(Type serviceType)
		{
			var restOperationToPermissionAttributeMap = new Dictionary<string, Attribute>();
			var restOperations = serviceType.GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(mi => ServiceStackRestVerb.Contains(mi.Name)).ToArray();
			foreach (var restOperation in restOperations)
			{
				var parameter = restOperation.GetParameters().FirstOrDefault();
				var restOperationId = RestPermissionTools.GenerateRestOperationId(restOperation.Name, parameter.ParameterType);
				// RequirePermission is checked first and wins when a method carries both
				// attributes.
				var attribute = Attribute.GetCustomAttribute(restOperation, typeof(RequirePermissionAttribute))
								??
								Attribute.GetCustomAttribute(restOperation, typeof(AllowAnonymousAccessAttribute));

				if (attribute == null)
				{
					var message = string.Format("REST operation {0} has no permission attribute specified", restOperationId);
					throw new InvalidOperationException(message);
				}
				restOperationToPermissionAttributeMap.Add(restOperationId, attribute);
			}

			return new RestServicePermissions(serviceType, restOperationToPermissionAttributeMap, permissionValidator);
		}
	}
}
