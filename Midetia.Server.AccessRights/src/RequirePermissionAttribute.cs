/*
 * Marks a method, at most once, with the GUID of the permission it requires.
 */
namespace Midetia.Server.AccessRights
{
    using System;

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class RequirePermissionAttribute : Attribute
    {
        public readonly Guid PermissionGuid;

        public RequirePermissionAttribute(string permissionGuid)
        {
            // The string is parsed here, so a null or malformed value makes new Guid throw.
            this.PermissionGuid = new Guid(permissionGuid);
        }
    }
}
