/*
 * Registers the database with the caller's connection-string provider type, passing a mappings
 * provider that is limited to loaded assemblies whose names match four start-anchored patterns.
 */
using Autofac;
using CoreService.Database;
using Midetia.Server.Database.Config;
using Midetia.Server.Database.Mappings;

namespace CentralaService.Database.Oracle
{
    public static class CentralaDatabaseRegistrationExtensions
    {
        public static void RegisterCentralaDatabase<TConnectionStringProvider>(this ContainerBuilder builder)
            where TConnectionStringProvider : IConnectionStringProvider
        {
            // Each Match call adds one pattern. The trailing comma in the first pattern ends the
            // match right after the upgrader's simple name when full assembly names are tested.
            var mappingsProvider = new LoadedAssembliesMappingsProvider().Match("^Midetia.Server.Upgrader,")
                .Match("^CoreService\\.").Match("^CommonService\\.").Match("^CentralaService\\.");
            builder.RegisterDatabase<TConnectionStringProvider>(mappingsProvider);
        }
    }
}
