/*
 * Entity contract with a nullable unsigned identifier and a read-only transient flag.
 */
namespace Midetia.Server.Database
{
    public interface IDatabaseEntity
    {
        ulong? Id { get; set; }

        bool IsTransient { get; }
    }
}
