/*
 * Holds the parsed command line in three collections: named parameters, bare commands, and
 * configuration values keyed by ConfigKey. The indexer returns null for a missing parameter.
 * TryGetValue converts with invariant culture. Config lookups pass the stored dictionary to
 * CommandLineConfigParametersRepository. ConfigKey gives value equality on plugin and key name so
 * it can serve as a dictionary key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Midetia.Server.CommandLine;

namespace Midetia.Server.Configuration.CommandLine
{
    public class CommandLineParameters : ICommandLineParameters
    {
        private readonly Dictionary<string, string> parameters;
        private readonly List<string> commands;
        private readonly Dictionary<ConfigKey, string> configParameters;

        /// <summary>
        /// The three collections are stored as given, so later changes by the caller show through
        /// here.
        /// </summary>
        public CommandLineParameters(Dictionary<string, string> parameters, List<string> commands, Dictionary<ConfigKey, string> configParameters)
        {
            this.parameters = parameters;
            this.commands = commands;
            this.configParameters = configParameters;
        }

        public string this[string parameterName]
        {
            get
            {
                string value;
                return parameters.TryGetValue(parameterName, out value) ? value : null;
            }
        }

        public bool CommandExists(string commandName)
        {
            // An exact, case-sensitive match against the command names collected.
            return commands.Contains(commandName);
        }

        public bool TryGetValue<T>(string parameterName, out T value)
        {
            string text;
            var found = parameters.TryGetValue(parameterName, out text);
            // A found value that does not convert throws; a missing one gives default(T) and
            // false.
            value = found ? (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture) : default(T);
            return found;
        }

        public bool TryGetConfigValue<T>(string parameterName, out T value)
        {
            return TryGetConfigValue(parameterName, null, out value);
        }

        public bool TryGetConfigValue<T>(string parameterName, string pluginName, out T value)
        {
            return CommandLineConfigParametersRepository.TryGetValue(configParameters, parameterName, pluginName, out value);
        }

        /// <summary>
        /// A configuration key, optionally scoped to a plugin (by its class name).
        /// </summary>
        public sealed class ConfigKey : IEquatable<ConfigKey>
        {
            public ConfigKey(string pluginName, string keyName)
            {
                PluginName = pluginName;
                KeyName = keyName;
            }

            public string PluginName { get; private set; }

            public string KeyName { get; private set; }

            public bool Equals(ConfigKey other)
            {
                // String equality is ordinal and case-sensitive, and two null plugin names are
                // equal.
                return other != null && other.PluginName == PluginName && other.KeyName == KeyName;
            }

            public override bool Equals(object obj)
            {
                return Equals(obj as ConfigKey);
            }

            public override int GetHashCode()
            {
                // A null plugin hashes like an empty one, so (null, "K") and ("", "K") share a
                // hash without being equal. Equal keys always hash alike, as Dictionary requires.
                return ((PluginName ?? string.Empty) + "." + KeyName).GetHashCode();
            }

            public override string ToString()
            {
                // Matches the names used for options and file lines: "Plugin.Key" or a bare "Key".
                return PluginName == null ? KeyName : PluginName + "." + KeyName;
            }
        }
    }
}
