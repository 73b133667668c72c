namespace Midetia.Server.Upgrader.UpgradeValidation
{
    /// <summary>
    /// Interface for upgrade validation.
    /// </summary>
    public interface IUpgradeValidator
    {
        /// <summary>
        /// Validates upgrades. Upgrade validation enables you to ensure that the upgrades are being applied in correct order and as planed.
        /// </summary>
        /// <returns>True if upgrades are valid otherwise false.</returns>
        /// <exception cref="Midetia.Server.Upgrader.Contract.UpgradeException">If more than one upgrade has been registered to be installed in the newest version of component.</exception>
        /// <exception cref="Midetia.Server.Upgrader.Contract.UpgradeException">Ff more than one upgrade has been registered to be installed for the same version number.</exception>
        /// <exception cref="Midetia.Server.Upgrader.Contract.UpgradeException">If the version registered during previous upgrade does not match the version of the script that was installed.</exception>
        bool ValidateUpgrades();
    }
}
