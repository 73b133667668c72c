namespace CoreService.Database.Contract.Setup
{
    /// <summary>
    /// Allows for adding service-specific configuration to the configuration part of the database schema (table NewSetup).
    /// </summary>
    public interface IAdditionalDatabaseSetup
    {
        /// <summary>
        /// Entry point for walking the service-specific keys; callers navigate from here with the
        /// indexer or GetKey.
        /// </summary>
        ISetupKey GetRoot();
    }
}
