/*
 * Builds the core database connection string by merging parameters parsed from the database
 * properties file with a URL passed on the command line, then validating and reformatting the
 * result.
 */
using CoreService.Database.Contract;
using CoreService.Utils.Contract;
using Midetia.Server.Database.Config;

namespace CoreService.Database
{
    public class CoreDatabasePropertiesProvider : IConnectionStringProvider
    {
        private readonly CommandLineArguments _args;
        private readonly FileDatabasePropertiesProvider _fileProvider;

        public CoreDatabasePropertiesProvider(CommandLineArguments args, FileDatabasePropertiesProvider fileProvider)
        {
            _args = args;
            _fileProvider = fileProvider;
        }

        public string GetConnectionString()
        {
            var connectionParametersFromDbProperties = UrlConverter.ParseConnectionString(_fileProvider.GetConnectionString());
            // A null or empty DatabaseUrl argument passes null to the merge instead of parsed
            // caller parameters.
            var connectionParametersFromCaller = !string.IsNullOrEmpty(_args.DatabaseUrl) ? UrlConverter.Parse(_args.DatabaseUrl) : null;
            var parameters = UrlConverter.MergeConnectionParameters(connectionParametersFromDbProperties, connectionParametersFromCaller);
            // Validation runs on the merged set rather than on either source alone, and it runs on
            // every call because nothing is cached.
            UrlConverter.ValidateConnectionParameters(parameters);
            return UrlConverter.FormatConnectionString(parameters);
        }
    }
}
