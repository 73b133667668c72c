namespace Midetia.Server.Upgrader.DbMaintenance
{
    /// <summary>
    /// Provides a way to create server database.
    /// </summary>
    public interface IUpgradeDbStructureCreator
    {
        /// <summary>
        /// Creates database structure.
        /// </summary>
        void CreateStructure();
    }
}
