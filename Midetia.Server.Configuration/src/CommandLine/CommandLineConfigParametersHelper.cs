/*
 * Handles configuration values given on the command line or in a settings file named by
 * configFile. It registers NDesk.Options handlers for them and parses the file into ConfigKey
 * pairs. It then merges those pairs under the command-line values and lists the file keys that no
 * declared parameter matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NDesk.Options;

namespace Midetia.Server.Configuration.CommandLine
{
    internal static class CommandLineConfigParametersHelper
    {
        public const string ConfigFileOption = "configFile=";

        /// <summary>
        /// One option for the settings file, and one per known key: "Plugin.Key=value" or "Key=value".
        /// </summary>
        public static void RegisterConfigParametersHandlers(OptionSet os, ConfigurationParameterMetadata[] metadata,
            Action<string> onConfigFile, Action<CommandLineParameters.ConfigKey, string> onConfigParameter)
        {
            os.Add(ConfigFileOption, onConfigFile);
            foreach (var item in metadata)
            {
                var key = new CommandLineParameters.ConfigKey(item.PluginName, item.KeyName);
                // The key is a fresh local on each pass, so every handler reports its own key. The
                // option is ConfigKey.ToString plus "=", such as "Plugin.Key=" or "Key=", and the
                // "=" makes NDesk require a value.
                os.Add(key + "=", value => onConfigParameter(key, value));
            }
        }

        /// <summary>
        /// Reads "key=value" lines ("Plugin.Key=value" for a plugin's key); blank lines are skipped.
        /// </summary>
        public static IDictionary<CommandLineParameters.ConfigKey, string> GetConfigParametersFromFile(string path)
        {
            var result = new Dictionary<CommandLineParameters.ConfigKey, string>();
            // Lines without '=' are dropped, blank ones among them; no comment syntax is
            // recognized.
            foreach (var line in File.ReadAllLines(path).Where(l => l.Contains('=')))
            {
                // Only the first '=' splits the line, so "A=b=c" gives key A and value "b=c".
                var separator = line.IndexOf('=');
                var name = line.Substring(0, separator).Trim();
                // The first dot splits plugin from key, so "P.K.X" gives plugin P and key "K.X"; a
                // name without a dot gets a null plugin.
                var dot = name.IndexOf('.');
                var key = dot < 0
                    ? new CommandLineParameters.ConfigKey(null, name)
                    : new CommandLineParameters.ConfigKey(name.Substring(0, dot), name.Substring(dot + 1));
                // A later line with the same key overwrites an earlier one.
                result[key] = line.Substring(separator + 1).Trim();
            }
            return result;
        }

        public static void MergeConfigParametersFromFileIntoParametersFromCommandLine(
            IDictionary<CommandLineParameters.ConfigKey, string> fromFile, IDictionary<CommandLineParameters.ConfigKey, string> fromCommandLine)
        {
            // Command-line values win: file pairs are added only for keys not already there, and
            // fromCommandLine is changed in place.
            foreach (var pair in fromFile.Where(p => !fromCommandLine.ContainsKey(p.Key)))
                fromCommandLine.Add(pair);
        }

        public static IEnumerable<CommandLineParameters.ConfigKey> GetUnrecognizedConfigKeys(
            IDictionary<CommandLineParameters.ConfigKey, string> fromFile, ConfigurationParameterMetadata[] metadata)
        {
            // Plugin and key names must match exactly and case-sensitively, a null plugin matching
            // only a null plugin. The result is built at once with ToList.
            return fromFile.Keys.Where(k => !metadata.Any(m => m.PluginName == k.PluginName && m.KeyName == k.KeyName)).ToList();
        }
    }
}
