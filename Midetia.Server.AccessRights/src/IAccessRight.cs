/*
 * Contract for an access right: exposes only a read-only string identifier.
 */
namespace Midetia.Server.AccessRights
{
    public interface IAccessRight
    {
        string Id { get; }
    }
}
