namespace Midetia.Server.Upgrader.Contract
{
    /// <summary>
    /// Interfejs dla klasy zawierającej upgrade do bazy danych.
    /// </summary>
    public interface IUpgrade
    {
        /// <summary>
        /// Wykonuje upgrade.
        /// </summary>
        void Execute();

        /// <summary>
        /// Informacje o upgradzie.
        /// </summary>
        UpgradeInfo UpgradeInfo
        {
            // Metadata describing this upgrade, taken from its UpgradeClassAttribute.
            get;
        }

        /// <summary>
        /// Numer upgradu wymagającego potwierdzenia instalacji pluginów.
        /// </summary>
        uint? UpgradeNumberThatRequiresPluginInstallationConfirmation
        {
            // Null means no plugin installation confirmation is required.
            get;
        }
    }
}
