namespace Midetia.Server.Database.Config
{
    /// <summary>
    /// Provides a database connection string.
    /// </summary>
    public interface IConnectionStringProvider
    {
        /// <summary>
        /// Gets database connection string.
        /// </summary>
        /// <returns>Database connection string.</returns>
        string GetConnectionString();
    }
}
