/*
 * Access right whose identifier is always the public AccessRightId constant, shared by every
 * instance.
 */
namespace Midetia.Server.AccessRights
{
    public class AlwaysGrantedAccessRight : AccessRight
    {
        public const string AccessRightId = "{00000000-0000-0000-0000-000000000000}";

        public AlwaysGrantedAccessRight()
            : base(AccessRightId)
        {
        }
    }
}
