/*
 * Lets callers validate discovered and explicit plugin types, or only log them, reporting through
 * the supplied log4net logger.
 */
using System;
using System.Collections.Generic;
using log4net;

namespace Midetia.Server.Plugins.Validation
{
    public interface IPluginValidationStrategy
    {
        /// <summary>
        /// Waliduje wszystkie znalezione pluginy
        /// </summary>
        void Validate(IEnumerable<Type> types, ILog log);

        void LogAvailablePlugins(IEnumerable<Type> types, ILog log);
    }
}
