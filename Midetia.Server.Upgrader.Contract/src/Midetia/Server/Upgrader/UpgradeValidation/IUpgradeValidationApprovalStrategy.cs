/*
 * Answers whether the upgrade component with a given name may be validated.
 */
using Midetia.Server.Database;

namespace Midetia.Server.Upgrader.UpgradeValidation
{
    public interface IUpgradeValidationApprovalStrategy
    {
        bool CanUpgradeComponentBeValidated(string upgradeComponentName);
    }
}
