using System;
using System.Collections.Generic;
using System.Globalization;
using Midetia.Server.Configuration.CommandLine;

namespace Midetia.Server.Configuration
{
    /// <summary>
    /// Configuration values given on the command line or in its settings file, shared by the process.
    /// </summary>
    public static class CommandLineConfigParametersRepository
    {
        private static IDictionary<CommandLineParameters.ConfigKey, string> values = new Dictionary<CommandLineParameters.ConfigKey, string>();

        public static void Set(IDictionary<CommandLineParameters.ConfigKey, string> configParameters)
        {
            values = new Dictionary<CommandLineParameters.ConfigKey, string>(configParameters);
        }

        /// <summary>
        /// Looks the key up for the plugin first, then without a plugin.
        /// </summary>
        public static bool TryGetValue<T>(string key, string pluginName, out T value)
        {
            return TryGetValue(values, key, pluginName, out value);
        }

        internal static bool TryGetValue<T>(IDictionary<CommandLineParameters.ConfigKey, string> source, string key, string pluginName, out T value)
        {
            string text;
            if (source.TryGetValue(new CommandLineParameters.ConfigKey(pluginName, key), out text) ||
                source.TryGetValue(new CommandLineParameters.ConfigKey(null, key), out text))
            {
                value = (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
                return true;
            }
            value = default(T);
            return false;
        }
    }
}
