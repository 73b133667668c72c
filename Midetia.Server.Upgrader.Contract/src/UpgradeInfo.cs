using System;
using Midetia.Server.Database;

namespace Midetia.Server.Upgrader.Contract
{
    /// <summary>
    /// Model danych przechowujący o wykonanym upgradzie. Używany jako <see cref="T:Midetia.Server.Database.DatabaseEntity" /> dlatego właściwości muszą być wirtualne.
    /// </summary>
    public class UpgradeInfo : DatabaseEntity
    {
        /// <summary>
        /// Nazwa komponentu do upgradowania. Używana w celu ustalenia unikalnej (wraz z UpgradeNumber) wartości, jeżeli się zmieni to kolejność wykonywania upgradów może się zmienić.
        /// </summary>
        public virtual string ComponentName
        {
            // Together with UpgradeNumber, this identifies an upgrade. Renaming a component can
            // change the order in which upgrades run.
            get;
            set;
        }

        /// <summary>
        /// Priorytet komponentu.
        /// </summary>
        public virtual uint ComponentPriority
        {
            // Properties are virtual so NHibernate can create proxies for this entity.
            get;
            set;
        }

        /// <summary>
        /// Czy upgrade wymusza nową wersję.
        /// </summary>
        public virtual bool ForceNewVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Czas wykonania upgradu. Używane w celu sortowania wykonanych zmian w bazie danych.
        /// </summary>
        public virtual DateTime ExecutionTime
        {
            get;
            set;
        }

        /// <summary>
        /// Wartość używana do ustalenia kolejności upgradowa podczas gdy pozostałe właściwośći są takie same.
        /// </summary>
        public virtual uint UpgradeNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Wersja wykonana w ramach upgradu.
        /// </summary>
        public virtual uint Version
        {
            get;
            set;
        }

        /// <summary>
        /// Zwraca tekstową reprezentację upgradu w tym komponent, numer i wersję.
        /// </summary>
        /// <returns>Tekstowa reprezentacja obiektu UpgradeInfo w postaci: Module: {ComponentName}, number: {UpgradeNumber}, version: {Version}.</returns>
        public override string ToString()
        {
            // Example: component "Core", number 3, version 1 gives "Module: Core, number: 3,
            // version: 1".
            return string.Format("Module: {0}, number: {1}, version: {2}", this.ComponentName, this.UpgradeNumber, this.Version);
        }
    }
}
