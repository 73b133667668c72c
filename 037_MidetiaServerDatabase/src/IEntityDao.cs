namespace Midetia.Server.Database
{
    public interface IEntityDao
    {
        /// <summary>
        /// Looks up an entity by its type and identifier and returns its description.
        /// </summary>
        string GetDescription(System.Type entityType, ulong entityId);
    }
}
