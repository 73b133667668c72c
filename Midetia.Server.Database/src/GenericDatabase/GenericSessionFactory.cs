/*
 * Tags MidetiaSessionFactory with a target database type and passes every dependency to the base
 * unchanged. The optional interceptorProvider and conventions are handed on as null when omitted.
 */
using System;
using System.Collections.Generic;
using Midetia.Server.Database.Config;
using Midetia.Server.Database.Mappings;
using Midetia.Server.EventsAggregation;
using FluentNHibernate.Conventions;

namespace Midetia.Server.Database.GenericDatabase
{
    public class GenericSessionFactory<TTargetDatabase> : MidetiaSessionFactory
    {
        public GenericSessionFactory(
            IEventAggregator eventAggregator,
            IConfigurationProvider configurationProvider,
            IConnectionStringProvider connectionStringProvider,
            IEnumerable<IMappingsProvider> mappingsProviders,
            Func<ISessionAwareInterceptor> interceptorProvider = null,
            IEnumerable<IConvention> conventions = null)
            : base(eventAggregator, configurationProvider, connectionStringProvider, mappingsProviders, interceptorProvider, conventions)
        {
            // The factory name is the simple type name, e.g. marker type ReportingDb gives
            // "ReportingDb". Two target types with the same name in different namespaces therefore
            // get the same name.
            SessionFactoryName = typeof(TTargetDatabase).Name;
        }
    }

}
