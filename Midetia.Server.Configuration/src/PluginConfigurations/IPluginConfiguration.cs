namespace Midetia.Server.Configuration.PluginConfigurations
{
    using System.Collections.Generic;
    using System.Configuration;
    using Midetia.Server.Plugins;

    /// <summary>
    /// Configuration scoped to one plugin type, so each plugin resolves its own instance.
    /// </summary>
    public interface IPluginConfiguration<TPlugin> where TPlugin : IPlugin
    {
        /// <summary>
        /// Gets value from plugin configuration
        /// </summary>
        /// <param name="key">key to look for</param>
        /// <returns>value for the given key</returns>
        string GetValue(string key);

        /// <summary>
        /// Stores a value under the key; the value is typed as object.
        /// </summary>
        void SetValue(string key, object value);

        /// <summary>
        /// Reads the value for the key converted to T.
        /// </summary>
        T GetValue<T>(string key);

        /// <summary>
        /// Tries to get value associated with a given key
        /// </summary>
        /// <typeparam name="T">Type of requested value</typeparam>
        /// <param name="key">Key to look for</param>
        /// <param name="value">Value in given key or default for type if not found (or failed to convert)</param>
        /// <returns>True if value was successfully retrieved</returns>
        bool TryGetValue<T>(string key, out T value);

        /// <summary>
        /// Tries to get value associated with a given key
        /// </summary>
        /// <typeparam name="T">Type of each item</typeparam>
        /// <param name="key">Key to look for</param>
        /// <param name="value">Values in given key, or an empty list if not found</param>
        /// <returns>True if value was successfully retrieved</returns>
        bool TryGetValueList<T>(string key, out IList<T> value);

        /// <summary>
        /// Reads the key as a list of T items.
        /// </summary>
        IList<T> GetValueList<T>(string key);

        /// <summary>
        /// Section lookup is limited to System.Configuration sections.
        /// </summary>
        T GetSection<T>(string sectionKey) where T : ConfigurationSection;
    }
}
