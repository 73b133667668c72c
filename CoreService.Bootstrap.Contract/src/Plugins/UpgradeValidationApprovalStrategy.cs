/*
 * Answers whether an upgrade component may be validated by checking its name against the
 * ComponentName values declared in the given upgrade plugins' assemblies. The names are gathered
 * and logged once at construction, and each check is an exact, case-sensitive match.
 */
using System;
using System.Collections.Generic;
using CoreService.Utils.Contract;
using Midetia.Server.Upgrader.UpgradeValidation;
using log4net;

namespace CoreService.Bootstrap.Contract.Plugins
{
    public class UpgradeValidationApprovalStrategy : IUpgradeValidationApprovalStrategy
    {
        public UpgradeValidationApprovalStrategy(IList<Type> upgradePlugins)
        {
            _upgradeComponentNames = PluginFinder.GetUpgradeComponentNames(upgradePlugins);
            Logger.Debug("Required upgrade components: " + String.Join(" ", _upgradeComponentNames));
        }

        public bool CanUpgradeComponentBeValidated(string upgradeComponentName)
        {
            return _upgradeComponentNames.Contains(upgradeComponentName);
        }

        private IList<string> _upgradeComponentNames;

        private static readonly ILog Logger = CoreLogManager.GetLogger(typeof (UpgradeValidationApprovalStrategy));
    }
}
