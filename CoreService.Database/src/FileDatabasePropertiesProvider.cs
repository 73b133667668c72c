/*
 * Supplies the raw lines of the database properties file to FileConnectionStringProviderBase, on
 * which GetConnectionString is called.
 */
using System.IO;
using CoreService.Database.Contract;
using CoreService.Utils.Contract;
using Midetia.Server.Database.Config;

namespace CoreService.Database
{
    public class FileDatabasePropertiesProvider : FileConnectionStringProviderBase
    {
        private readonly string _configFilePath;

        public FileDatabasePropertiesProvider(IDatabaseProperties databaseProperties)
        {
            // The file name from IDatabaseProperties is resolved to a path once, at construction.
            _configFilePath = FileUtils.GetPathRelativeToExecutingAssembly(databaseProperties.GetDatabasePropertiesFileName());
        }

        protected override string[] LoadConfigurationFileContent()
        {
            // File.ReadAllLines throws if the file is missing.
            return File.ReadAllLines(_configFilePath);
        }
    }
}
