/*
 * Supplies the NHibernate configuration for Oracle. A hibernate.cfg.xml placed next to the running
 * assembly takes precedence. Without one, the embedded oracle.hibernate.cfg.xml resource is read
 * and parsed instead.
 */
namespace Midetia.Server.Database.Oracle.Config
{
    using System.IO;
    using System.Reflection;
    using Midetia.Resources;
    using Midetia.Server.Database.Config;
    using NHibernate.Cfg;
    using System.Xml;

    public class OracleConfigurationProvider : IConfigurationProvider
    {
        public Configuration GetConfiguration()
        {
            var cfgFilePath = GetHibernateCfgFilePath();
            // The file on disk wins whenever it exists, so dropping one beside the assembly
            // overrides the embedded defaults without a rebuild.
            if (File.Exists(cfgFilePath))
            {
                return new Configuration().Configure(cfgFilePath);
            }

            var resourceContent = ResourceFileLoader.GetStringContent("Midetia.Server.Database.Oracle.Config", "oracle.hibernate.cfg.xml");
            var stringReader = new StringReader(resourceContent);
            var xmlReader = XmlReader.Create(stringReader);

            return new Configuration().Configure(xmlReader);
        }

        /// <summary>
        /// Resolves the path from the executing assembly's Location, so it points at the directory
        /// the assembly was loaded from rather than the current working directory.
        /// </summary>
        private static string GetHibernateCfgFilePath()
        {
            var assemblyPath = Assembly.GetExecutingAssembly().Location;
            var location = Path.GetDirectoryName(assemblyPath);

            return Path.Combine(location, "hibernate.cfg.xml");
        }
    }
}
