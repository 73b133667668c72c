/*
 * Supplies the names of plugins to load, as a list of strings.
 */
using System.Collections.Generic;

namespace Midetia.Server.Plugins
{
    public interface IPluginsToLoadProvider
    {
        IList<string> GetPluginsNames();
    }
}
