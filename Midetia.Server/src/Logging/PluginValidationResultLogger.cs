/*
 * Writes plugin validation results to a log4net logger. Log emits one error per invalid result,
 * carrying its message. LogAvailable writes an info line for every result, e.g. "Plugin Reports:
 * not available".
 */
using System.Collections.Generic;
using System.Linq;
using log4net;
using Midetia.Server.Plugins.Validation;

namespace Midetia.Server.Logging
{
    internal static class PluginValidationResultLogger
    {
        public static void Log(IEnumerable<PluginValidationResult> results, ILog log)
        {
            foreach (var result in results.Where(r => r.IsNotValid()))
                log.Error(result.Message);
        }

        public static void LogAvailable(IEnumerable<PluginValidationResult> results, ILog log)
        {
            foreach (var result in results)
                log.InfoFormat("Plugin {0}: {1}", result.Name, result.IsNotValid() ? "not available" : "available");
        }
    }
}
