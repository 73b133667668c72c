/*
 * Registers PropertiesDao in the Autofac container under the IPropertiesDao interface, so code
 * that resolves that interface receives this DAO; PropertiesPlugin supplies this module.
 */
using Autofac;

using CentralaService.Properties.Contract.Dao;
using CentralaService.Properties.Dao;
using CoreService.Database;


namespace CentralaService.Properties
{

    /// <summary>
    /// Moduł Autofac zarejestrowanej wtyczki <see cref="PropertiesPlugin"/>.
    /// </summary>
    internal class PropertiesModule : Module
    {

        #region Overrides

        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterDao<PropertiesDao>().As<IPropertiesDao>();
        }

        #endregion Overrides
    }
}
