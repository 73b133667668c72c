/*
 * Reads connection settings as key=value lines from a source that subclasses supply. It builds the
 * connection string once through ConnectionStringBuilder with Rijndael decryption and caches it.
 */
using System.Linq;
using Midetia.Cryptography;
using Midetia.Text;

namespace Midetia.Server.Database.Config
{
    public abstract class FileConnectionStringProviderBase : IConnectionStringProvider
    {
        private string connectionString;

        public string GetConnectionString()
        {
            if (connectionString == null)
            {
                var connectionStringLines = this.LoadConfigurationFileContent();
                var connectionStringData = connectionStringLines
                    .Where(line => !line.IsNullOrWhiteSpace())
                    .ToDictionary(row => row.Split('=')[0], row => row.Substring(row.IndexOf('=') + 1));

                connectionString = ConnectionStringBuilder.BulidConnectionString(connectionStringData, new RijndaelSymetricEncryption());
            }

            return connectionString;
        }

        protected abstract string[] LoadConfigurationFileContent();
    }
}
