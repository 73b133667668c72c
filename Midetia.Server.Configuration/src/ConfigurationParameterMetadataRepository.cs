/*
 * Keeps a process-wide list of declared configuration keys, each a plugin name and key name, with
 * a null plugin name for keys not tied to a plugin. Add skips a pair already present, GetAll
 * returns a copy, and Reset empties the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Midetia.Server.Plugins;

namespace Midetia.Server.Configuration
{
    public struct ConfigurationParameterMetadata
    {
        public static ConfigurationParameterMetadata Create(string pluginName, string keyName)
        {
            return new ConfigurationParameterMetadata
            {
                PluginName = pluginName,
                KeyName = keyName,
            };
        }

        public string PluginName { get; private set; }
        public string KeyName { get; private set; }
    }

    public static class ConfigurationParameterMetadataRepository
    {
        private static readonly IList<ConfigurationParameterMetadata> Items = new List<ConfigurationParameterMetadata>();

        public static void Reset()
        {
            Items.Clear();
        }

        /// <summary>
        /// Uses the type's short Name without namespace, the same name PluginConfiguration passes
        /// when looking up command-line values.
        /// </summary>
        public static void Add<TPlugin>(string keyName) where TPlugin : IPlugin
        {
            Add(typeof(TPlugin).Name, keyName);
        }

        public static void Add(string keyName)
        {
            Add(null, keyName);
        }

        public static void Add(string pluginName, string keyName)
        {
            var item = ConfigurationParameterMetadata.Create(pluginName, keyName);
            // Contains compares the struct's fields, so adding (null, "k") twice stores one entry,
            // but ("A", "k") is kept as a separate entry.
            if (!Items.Contains(item))
                Items.Add(item);
        }

        public static ConfigurationParameterMetadata[] GetAll()
        {
            return Items.ToArray();
        }
    }
}
