using System;

namespace Midetia.Server.Upgrader.Contract
{
    /// <summary>
    /// Abstrakcyjna implementacja <see cref="T:Midetia.Server.Upgrader.Contract.IUpgrade" />.
    /// </summary>
    public abstract class Upgrade : IUpgrade
    {
        private readonly Lazy<UpgradeInfo> lazyUpgradeInfo;

        /// <summary>
        /// Tworzy instancję Upgrade.
        /// </summary>
        protected Upgrade()
        {
            // The metadata is read on first access, not in the constructor. At that point
            // GetType() returns the concrete derived class.
            lazyUpgradeInfo = new Lazy<UpgradeInfo>(() => 
                {
                    // FromUpgradeClass returns null when the attribute is missing or disabled, so
                    // UpgradeInfo can be null.
                    return UpgradeInfoProvider.FromUpgradeClass(this.GetType());
                });
        }

        /// <summary>
        /// Informacje o upgradzie.
        /// </summary>
        /// <remarks>Dostarczane jako <see cref="T:System.Lazy" /> opierając się o wartości z atrybutu UpgradeClassAttribute.</remarks>
        public UpgradeInfo UpgradeInfo
        {
            get
            {
                return this.lazyUpgradeInfo.Value;
            }
        }

        /// <summary>
        /// Numer upgradu wymagającego potwierdzenia instalacji pluginów.
        /// </summary>
        public virtual uint? UpgradeNumberThatRequiresPluginInstallationConfirmation
        {
            get
            {
                // By default no confirmation is required. Derived upgrades override this to ask
                // for one.
                return null;
            }
        }

        /// <summary>
        /// Wykonuje upgrade.
        /// </summary>
        public abstract void Execute();
    }
}
