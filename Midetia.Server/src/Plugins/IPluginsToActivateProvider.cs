/*
 * Supplies the names of plugins to activate, as a list of strings.
 */
using System;
using System.Collections.Generic;

namespace Midetia.Server.Plugins
{
    public interface IPluginsToActivateProvider
    {
        IList<String> GetPluginsNames();
    }
}
