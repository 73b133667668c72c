/*
 * Finds a plugin's configuration file name by reading the PluginConfigurationFileAttribute on the
 * TPlugin type, giving one provider per plugin type through the generic parameter.
 */
namespace Midetia.Server.Configuration.PluginConfigurations
{
    using System;
    using System.Linq;
    using Midetia.Server.Plugins;

    public interface IPluginConfigurationPathProvider<TPlugin> where TPlugin : IPlugin
    {
        string GetConfigurationFile();
    }

    public class PluginConfigurationPathProvider<TPlugin> : IPluginConfigurationPathProvider<TPlugin>
        where TPlugin : IPlugin
    {
        public string GetConfigurationFile()
        {
            Type pluginType = typeof(TPlugin);
            // With inherit set to false, the attribute must sit on TPlugin itself; one placed only
            // on a base class is not found.
            PluginConfigurationFileAttribute pluginConfigurationFileAttribute =
                pluginType.GetCustomAttributes(typeof(PluginConfigurationFileAttribute), false).FirstOrDefault() as PluginConfigurationFileAttribute;

            if (pluginConfigurationFileAttribute == null)
            {
                // A plugin type without the attribute throws an Exception that carries no message.
                throw new Exception();
            }

            // Returns the name exactly as it was given to the attribute, with no path joined to
            // it.
            return pluginConfigurationFileAttribute.CofigurationFileName;
        }
    }
}
