namespace Midetia.Server.Upgrader.DbMaintenance
{
    /// <summary>
    /// Validator for upgrade database.
    /// </summary>
    public interface IUpgradeDbStructureValidator
    {
        /// <summary>
        /// Validates db state. Distinguishes conditions where the upgrade database can be used
        /// from states where this is not possible.
        /// </summary>
        /// <returns>True if database is valid; false otherwise</returns>
        bool IsValid();
    }
}
