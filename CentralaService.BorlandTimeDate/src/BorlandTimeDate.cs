/*
 * Reads the database's current time as a Borland-style double and exposes it, plus a DateTime
 * form, through a DAO resolved from Autofac. The plugin only supplies the module that registers
 * the DAO; its activation and deactivation do nothing.
 */
using System;
using System.Collections.Generic;
using Autofac;
using CentralaService.BorlandTimeDate.Contract;
using CentralaService.Database.Oracle;
using CoreService.Database;
using Midetia.Server.Plugins;
using NHibernate;
using Spring.Data.NHibernate.Generic;
using Spring.Data.NHibernate.Generic.Support;

namespace CentralaService.BorlandTimeDate
{
    public class BorlandTimeDateModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // Single instance, so every resolve of IBorlandDateTimeDao shares one DAO and its
            // HibernateTemplate.
            builder.RegisterDao<BorlandDateTimeDao>()
                .As<IBorlandDateTimeDao>()
                .SingleInstance();
        }
    }

    /// <summary>
    /// The DAO's query selects from dual, so it needs the Oracle database plugin loaded first.
    /// </summary>
    [PluginDependency(typeof(OracleDatabasePlugin))]
    public class BorlandTimeDatePlugin : IPlugin
    {
        public IEnumerable<Module> GetAutofacModules()
        {
            yield return new BorlandTimeDateModule();
        }

        public bool CanActivate()
        {
            return true;
        }

        public void Deactivate(ILifetimeScope scope)
        {
        }

        public void Activate(ILifetimeScope scope)
        {
        }
    }

    internal class BorlandDateTimeDao : HibernateDaoSupport, IBorlandDateTimeDao
    {
        public BorlandDateTimeDao(HibernateTemplate hibernateTemplate)
        {
            HibernateTemplate = hibernateTemplate;
        }

        public double GetCurrentBorlandDateTime()
        {
            // The SQL query should yield one value, which arrives as object and is converted to
            // double.
            return Convert.ToDouble(HibernateTemplate.Execute<object>(session =>
                session.CreateSQLQuery("SELECT borlandsysdate FROM dual").UniqueResult()));
        }

        public DateTime GetCurrentDateTime()
        {
            // Builds on the raw query result, so each call makes one database round trip.
            return BorlandTimeDateConversions.FromBorlandDateTime(GetCurrentBorlandDateTime());
        }
    }
}
