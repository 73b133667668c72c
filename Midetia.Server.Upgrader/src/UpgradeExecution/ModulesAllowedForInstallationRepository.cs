/*
 * Holds the module names allowed for installation and throws ModuleNotValidForUpgradeException for
 * any other name. If "*" was registered, every module is allowed.
 */
using System.Collections.Generic;

namespace Midetia.Server.Upgrader.UpgradeExecution
{
    public class ModulesAllowedForInstallationRepository
    {
        private const string AnyModulePattern = "*";

        private readonly ISet<string> databaseModules = new HashSet<string>();

        public void RegisterModuleAsValidForInstallation(string moduleName)
        {
            // Duplicate names are ignored. Matching is exact and case-sensitive.
            databaseModules.Add(moduleName);
        }

        public void VerifyIfModuleIsValidForInstallation(string moduleName)
        {
            var valid = databaseModules.Contains(moduleName) || databaseModules.Contains(AnyModulePattern);

            if (!valid)
            {
                throw new ModuleNotValidForUpgradeException(moduleName);
            }
        }
    }
}
