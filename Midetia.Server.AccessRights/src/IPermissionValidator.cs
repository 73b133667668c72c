/*
 * Contract for checking a session against a method's required permission attribute.
 */
namespace Midetia.Server.AccessRights
{
    public interface IPermissionValidator
    {
        void ValidatePermission(string sessionId, RequirePermissionAttribute methodPermission);
    }
}
