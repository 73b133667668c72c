/*
 * Checks that each plugin name from the configuration matches a discovered type, and either throws
 * with the missing names or logs what is available. Both public methods build one result per
 * configured name through the private Validate and pass the results to the result logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Midetia.Server.Logging;
using log4net;

namespace Midetia.Server.Plugins.Validation
{
    public class PluginValidation : IPluginValidationStrategy
    {
        private readonly IEnumerable<string> pluginToLoad;
        public PluginValidation(IEnumerable<string> pluginToLoad)
        {
            this.pluginToLoad = pluginToLoad;
        }

        /// <summary>
        /// Logs each missing plugin and throws only when at least one configured plugin is missing;
        /// an empty configuration always passes.
        /// </summary>
        public void Validate(IEnumerable<Type> types, ILog log)
        {
            var result = Validate(types).ToList();
            var arePluginsInvalid = result.Any(r => r.IsNotValid());

            if (arePluginsInvalid)
            {
                PluginValidationResultLogger.Log(result, log);

                // For example, missing plugins A and B give the exception message A, B.
                var commaSeparatedPluginsNames = string.Join(", ",
                    result.Where(v => v.IsNotValid())
                        .Select(v => v.Name));

                throw new PluginsNotFoundException(commaSeparatedPluginsNames);
            }
        }

        public void LogAvailablePlugins(IEnumerable<Type> types, ILog log)
        {
            var result = Validate(types).ToList();
            PluginValidationResultLogger.LogAvailable(result, log);
        }

        private IEnumerable<PluginValidationResult> Validate(IEnumerable<Type> types)
        {
            // Simple type names, without the namespace.
            var availableTypes = types.Select(x => x.Name);

            IEnumerable<PluginValidationResult> validationResults = pluginToLoad.Select(plugin =>
                new
                {
                    plugin,
                    isAvailable = availableTypes.Any(x => x.EndsWith(plugin))
                })
                .Select(
                    e =>
                        new PluginValidationResult(e.plugin,
                            e.isAvailable
                                ? string.Empty
                                : string.Format("{0} not found. Please check spelling of the plugin in the configuration.",
                                    e.plugin),
                            e.isAvailable));

            // Deferred; callers call ToList so the matching runs once per call.
            return validationResults;
        }
    }

    /// <summary>
    /// The outcome for one configured name; Message is empty when the plugin was found.
    /// </summary>
    class PluginValidationResult
    {
        private readonly bool isValid;

        public PluginValidationResult(string name, string message, bool isValid)
        {
            Name = name;
            Message = message;
            this.isValid = isValid;
        }

        public string Name { get; private set; }

        public string Message { get; private set; }

        public bool IsNotValid()
        {
            return !isValid;
        }
    }
}
