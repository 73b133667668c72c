using System;

namespace Midetia.Server.Upgrader.UpgradeExecution
{
    public class ModuleNotValidForUpgradeException : Exception
    {
        /// <summary>
        /// Raised when an upgrade belongs to a module not approved for installation.
        /// </summary>
        private const string MsgFormat = 
            "Module '{0}' is about to be install but no '--modulesToInstall={0}' option was specified on upgrader's command line";

        public ModuleNotValidForUpgradeException(string moduleName)
            : base(string.Format(MsgFormat, moduleName))
        { }
    }
}
