using System;

namespace Midetia.Server.Upgrader.Contract
{
    /// <summary>
    /// Atrybut używany do oznaczenia klasy implementującej upgrade.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class UpgradeClassAttribute : Attribute
    {
        /// <summary>
        /// Version defaults to 1 and Enabled defaults to true, so an attribute with no arguments
        /// means an enabled upgrade at version 1.
        /// </summary>
        private uint version = 1;
        private bool enabled = true;
        
        /// <summary>
        /// Tworzy instancję atrybutu UpgradeClassAttribute.
        /// </summary>
        public UpgradeClassAttribute()
        {
        }

        /// <summary>
        /// Nazwa komponentu do upgradowania.
        /// </summary>
        public string ComponentName
        {
            get;
            set;
        }

        /// <summary>
        /// Priorytet komponentu do upgradowania.
        /// </summary>
        public uint ComponentPriority
        {
            get;
            set;
        }

        /// <summary>
        /// Czy upgrade jest włączony. Domyślna wartość: <i>true</i>.
        /// </summary>
        public bool Enabled
        {
            // Enabled has an explicit backing field, not an auto-property, so that it can start as
            // true.
            get
            {
                return enabled;
            }

            set
            {
                enabled = value;
            }
        }


        /// <summary>
        /// Czy upgrade wymusza nową wersję.
        /// </summary>
        public bool ForceNewVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Wersja upgradu. Domyślna wartość: <i>1</i>.
        /// </summary>
        public uint Version
        {
            get
            {
                return version; 
            }

            set
            {
                version = value;
            }
        }
        
        /// <summary>
        /// Wartość używana do ustalenia kolejności upgradowa podczas gdy pozostałe właściwośći są takie same.
        /// </summary>
        public uint UpgradeNumber
        {
            // Used to order upgrades when all the other values are equal. If left unset it is 0.
            get;
            set;
        }
    }
}
