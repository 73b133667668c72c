/*
 * Exposes the core database's connection settings as parsed ConnectionParameters rather than as a
 * string.
 */
using CoreService.Database.Contract;

namespace CoreService.Database
{
    public class DatabaseConnectionParametersProvider
    {
        private readonly CoreDatabasePropertiesProvider _databasePropertiesProvider;

        public DatabaseConnectionParametersProvider(CoreDatabasePropertiesProvider databasePropertiesProvider)
        {
            _databasePropertiesProvider = databasePropertiesProvider;
        }

        public ConnectionParameters GetConnectionParameters()
        {
            // Each call runs the full merge and validation in CoreDatabasePropertiesProvider, then
            // parses the formatted string back.
            var connectionString = _databasePropertiesProvider.GetConnectionString();
            return UrlConverter.ParseConnectionString(connectionString);
        }
    }
}
