/*
 * Exception raised when a module is due for installation but was not allowed through the
 * upgrader's modulesToInstall command-line option. The message names the module.
 */
using System;

namespace Midetia.Server.Upgrader.UpgradeExecution
{
    public class ModuleNotValidForUpgradeException : Exception
    {
        private const string MsgFormat = 
            "Module '{0}' is about to be install but no '--modulesToInstall={0}' option was specified on upgrader's command line";

        public ModuleNotValidForUpgradeException(string moduleName)
            : base(string.Format(MsgFormat, moduleName))
        { }
    }
}
