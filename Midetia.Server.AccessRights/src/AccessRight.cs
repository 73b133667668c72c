/*
 * Holds an access right's identifier, fixed once by the constructor.
 */
namespace Midetia.Server.AccessRights
{
    public class AccessRight : IAccessRight
    {
        public AccessRight(string id)
        {
            this.Id = id;
        }

        public string Id { get; private set; }
    }
}
