/*
 * Sets up the database with CoreDatabasePropertiesProvider as the connection-string source. It
 * also registers one shared index-tablespace provider, which reads a properties file from this
 * assembly's folder.
 */
using System.IO;
using System.Reflection;
using Autofac;
using CoreService.Database;
using Midetia.Server.Database.Config;
using Midetia.Server.Database.Mappings;

namespace CentralaService.Database.Oracle
{
    public class OracleDatabaseModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterCentralaDatabase<CoreDatabasePropertiesProvider>();

            builder.RegisterType<DatabasePropertiesIndexTablespaceProvider>()
                .WithParameter("filePath", Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "CentralaService.database.properties"))
                .As<IDatabaseIndexTablespaceProvider>().SingleInstance();
        }
    }
}
