/*
 * Marks a plugin class with the name of its configuration file, which
 * PluginConfigurationPathProvider reads back through CofigurationFileName.
 */
namespace Midetia.Server.Configuration.PluginConfigurations
{
    using System;

    /// <summary>
    /// AllowMultiple false permits at most one file name per class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class PluginConfigurationFileAttribute : Attribute
    {
        private readonly string cofigurationFileName;

        public PluginConfigurationFileAttribute(string cofigurationFileName)
        {
            this.cofigurationFileName = cofigurationFileName;
        }

        public string CofigurationFileName
        {
            get { return this.cofigurationFileName; }
        }
    }
}
