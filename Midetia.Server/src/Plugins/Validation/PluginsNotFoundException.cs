/*
 * Exception raised for configured plugins that have no matching type; it carries only a message.
 */
using System;

namespace Midetia.Server.Plugins.Validation
{
    public class PluginsNotFoundException : Exception
    {
        public PluginsNotFoundException(string message) : base(message)
        {
        }
    }
}
