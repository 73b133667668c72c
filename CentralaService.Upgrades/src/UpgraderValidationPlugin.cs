/*
 * Checks at startup that the database matches the application's upgrades and stops the process if
 * it does not. The plugin's module wires an upgrader database layer over the cs_upgrade_info and
 * cs_db_object tables, and a validator that reads upgrades from assemblies matching
 * CentralaService*.Upgrades.dll. Activate then resolves that validator from the scope and runs it.
 */
using System;
using System.Collections.Generic;
using Autofac;
using CoreService.Database;
using Midetia.Server.Plugins;
using Midetia.Server.Upgrader;
using Midetia.Server.Upgrader.UpgradeValidation;
using log4net;

namespace CentralaService.Upgrades
{
    public class UpgraderValidationPlugin : IPlugin
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(UpgraderValidationPlugin));

        public IEnumerable<Module> GetAutofacModules()
        {
            yield return new UpgraderValidationModule();
        }
        public bool CanActivate()
        {
            return true;
        }
        public void Activate(ILifetimeScope scope)
        {
            ValidateDatabaseUpgrades(scope);
        }
        public void Deactivate(ILifetimeScope scope)
        {
        }

        private static void ValidateDatabaseUpgrades(ILifetimeScope scope)
        {
            Logger.Debug("Database version validation started");
            var upgradeValidator = scope.Resolve<IUpgradeValidator>();
            bool validated = upgradeValidator.ValidateUpgrades();
            if (!validated)
            {
                Logger.Error("Database and application versions don't match. Application will exit now");
                // Exit code 1 ends the whole process here, so execution never reaches the success
                // log below.
                Environment.Exit(1);
            }

            Logger.Info("Database and application versions match");
        }
    }

    class UpgraderValidationModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterModule(new UpgraderDatabaseModule<CoreDatabasePropertiesProvider>("cs_upgrade_info", "cs_db_object"));
            builder.RegisterModule(new UpgradeValidationModule("CentralaService*.Upgrades.dll"));
        }
    }
}
