/*
 * Base entity with a nullable id, which counts as transient until the id is set.
 */
namespace Midetia.Server.Database
{
    public class DatabaseEntity : IDatabaseEntity
    {
        public virtual ulong? Id { get; set; }

        public virtual bool IsTransient
        {
            get { return !Id.HasValue; }
        }
    }
}
