/*
 * Wraps one NHibernate session factory behind ISessionFactoryImplementor so that it can be rebuilt
 * while callers keep the same reference. Each build reads a fresh Configuration, overrides the
 * connection string and optional factory name, and adds Fluent mappings gathered from every
 * mappings provider. A SchemaChangedEvent from the event aggregator, or a direct RefreshInstance
 * call, swaps in a newly built factory. Every other member forwards to whichever factory is
 * current at call time; implementor-only members cast it. The session-opening overloads also link
 * a session-aware interceptor to the session they open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Midetia.Server.Database.Config;
using Midetia.Server.Database.Mappings;
using Midetia.Server.EventsAggregation;
using FluentNHibernate.Cfg;
using FluentNHibernate.Conventions;
using NHibernate;
using NHibernate.Cache;
using NHibernate.Cfg;
using NHibernate.Connection;
using NHibernate.Dialect;
using NHibernate.Dialect.Function;
using NHibernate.Engine;
using NHibernate.Engine.Query;
using NHibernate.Exceptions;
using NHibernate.Id;
using NHibernate.Metadata;
using NHibernate.Persister.Collection;
using NHibernate.Persister.Entity;
using NHibernate.Proxy;
using NHibernate.Stat;
using NHibernate.Transaction;
using NHibernate.Type;
using NHibernate.Context;

namespace Midetia.Server.Database
{
    /// <summary>
    /// A proxy class for nhibernate's ISessionFactoryImplementor, this class shouldn't be injected elsewhere - it's only purpose
    /// is to let changes to the underlying ISessionFactory. It registers to the event aggregator for midetia schema changes, and
    /// refreshes the ISessionFactory when it gets them.
    /// </summary>
    public class MidetiaSessionFactory : ISessionFactoryImplementor
    {
        /// <summary>
        /// Called once per build, so each rebuild starts from whatever configuration this provider
        /// returns at that moment.
        /// </summary>
        private readonly IConfigurationProvider configurationProvider;
        /// <summary>
        /// Read on every build, so a changed connection string takes effect only at the next
        /// refresh.
        /// </summary>
        private readonly IConnectionStringProvider connectionStringProvider;
        /// <summary>
        /// Enumerated afresh on every build, so a lazily produced sequence is evaluated again each
        /// time.
        /// </summary>
        private readonly IEnumerable<IMappingsProvider> mappingsProviders;
        /// <summary>
        /// Optional. When null, OpenSession() and OpenSession(IDbConnection) open sessions without
        /// a per-session interceptor from this class.
        /// </summary>
        private readonly Func<ISessionAwareInterceptor> interceptorProvider;
        /// <summary>
        /// Optional. When null, no Fluent conventions are added to the mappings.
        /// </summary>
        private readonly IEnumerable<IConvention> conventions;
        /// <summary>
        /// Replaced wholesale on refresh. Every member delegates to whichever instance is current
        /// at call time, so sessions opened earlier keep the factory they came from.
        /// </summary>
        private ISessionFactory instance;

        /// <summary>
        /// The event aggregator is used only to subscribe and is not kept.
        /// </summary>
        public MidetiaSessionFactory(
            IEventAggregator eventAggregator,
            IConfigurationProvider configurationProvider,
            IConnectionStringProvider connectionStringProvider,
            IEnumerable<IMappingsProvider> mappingsProviders,
            Func<ISessionAwareInterceptor> interceptorProvider = null,
            IEnumerable<IConvention> conventions = null
        )
        {
            // Fields are assigned before the subscription and the first build because
            // CreateSessionFactory reads them; building first would dereference a null
            // configurationProvider.
            this.configurationProvider = configurationProvider;
            this.connectionStringProvider = connectionStringProvider;
            this.mappingsProviders = mappingsProviders;
            this.interceptorProvider = interceptorProvider;
            this.conventions = conventions;

            // Each SchemaChangedEvent rebuilds the factory from scratch, re-reading configuration,
            // connection string and mappings.
            eventAggregator.Subscribe<SchemaChangedEvent>(_ => RefreshInstance());

            // Built eagerly, so bad configuration or mappings fail in the constructor.
            RefreshInstance();
        }

        /// <summary>
        /// Re-creates the underlying session factory instance using the given configuration. This is used by
        /// the event aggregator whenever a midetia schema change takes place.
        /// </summary>
        public void RefreshInstance()
        {
            // The previous instance is overwritten here without being closed or disposed.
            instance = CreateSessionFactory();
        }        

        public void Dispose()
        {
            // Only the current instance is disposed, not ones replaced by earlier refreshes.
            instance.Dispose();
        }

        public ISession OpenSession(IDbConnection conn)
        {
            // This check alone picks between the interceptor path and a plain session.
            if (interceptorProvider != null)
            {
                // A new interceptor per session. It receives the session only after opening,
                // because the session does not exist before that.
                var interceptor = interceptorProvider();
                var session = instance.OpenSession(conn, interceptor);
                interceptor.Session = session;
                return session;
            }

            // No per-session interceptor is supplied here.
            return instance.OpenSession(conn);
        }

        /// <summary>
        /// Uses the caller's interceptor instead of interceptorProvider, and links the session back
        /// only when the interceptor is session-aware.
        /// </summary>
        public ISession OpenSession(IInterceptor sessionLocalInterceptor)
        {
            var session = instance.OpenSession(sessionLocalInterceptor);
            // The as-cast yields null for an ordinary IInterceptor, which is then used as is
            // without being given the session.
            var sessionAwareInterceptor = sessionLocalInterceptor as ISessionAwareInterceptor;
            if (sessionAwareInterceptor != null) sessionAwareInterceptor.Session = session;
            return session;
        }

        /// <summary>
        /// Same flow as OpenSession(IDbConnection), except the current factory's connection
        /// provider supplies the connection.
        /// </summary>
        public ISession OpenSession()
        {
            if (interceptorProvider != null)
            {
                // The provider is called once per session, so each session gets its own
                // interceptor whose Session points back to it.
                var interceptor = interceptorProvider();
                var session = instance.OpenSession(interceptor);
                interceptor.Session = session;
                return session;
            }

            return instance.OpenSession();
        }

        /// <summary>
        /// Read only during a build, so setting it affects the next refresh, not the current
        /// instance.
        /// </summary>
        public string SessionFactoryName { get; protected set; }       

        /// <summary>
        /// Builds a complete new factory in this order: load the configuration, override the
        /// connection string, set the name if one is given, add conventions and mappings, then
        /// build. For example, if one provider returns types A and B and another returns B and C,
        /// Distinct yields A, B and C and three Add calls follow.
        /// </summary>
        private ISessionFactory CreateSessionFactory()
        {
            var databaseConfiguration = configurationProvider.GetConfiguration();

            var connectionString = connectionStringProvider.GetConnectionString();
            // The provider's connection string overrides any value in the loaded configuration.
            databaseConfiguration.SetProperty(NHibernate.Cfg.Environment.ConnectionString, connectionString);
            // A null or empty name leaves any factory name that the loaded configuration already
            // has.
            if (!string.IsNullOrEmpty(SessionFactoryName))
            {
                databaseConfiguration.SetProperty(NHibernate.Cfg.Environment.SessionFactoryName, SessionFactoryName);
            }

            // Passing the existing Configuration keeps its file settings and the overrides above.
            // If BuildSessionFactory throws, the exception leaves RefreshInstance before the
            // assignment, so the previous instance stays current.
            return Fluently.Configure(databaseConfiguration)
            .Mappings(m =>
            {
                // An empty collection still passes this check and adds an empty array, which
                // changes nothing.
                if (conventions != null)
                {
                    // Conventions are added before the mapping types so they apply to all of them.
                    m.FluentMappings.Conventions.Add(conventions.ToArray());
                }
                // Distinct keeps a type offered by several providers from being added twice.
                foreach (var type in mappingsProviders.SelectMany(p => p.GetMappings()).Distinct())
                {
                    // Distinct compares Type objects with default equality, so one type appears
                    // once however many providers return it.
                    m.FluentMappings.Add(type);
                }
            })
            .BuildSessionFactory();
        }

        /// <summary>
        /// Returns the instance current at call time; a reference held by the caller will not
        /// follow later refreshes.
        /// </summary>
        public ISessionFactory CurrentInstance
        {
            get { return instance; }
        }

        /// <summary>
        /// The forwarding members read the instance field on each call, so after a refresh
        /// metadata, evictions and lookups act on the new factory.
        /// </summary>
        public IClassMetadata GetClassMetadata(string entityName)
        {
            return instance.GetClassMetadata(entityName);
        }

        public ICollectionMetadata GetCollectionMetadata(string roleName)
        {
            return instance.GetCollectionMetadata(roleName);
        }

        public IDictionary<string, IClassMetadata> GetAllClassMetadata()
        {
            return instance.GetAllClassMetadata();
        }

        public IDictionary<string, ICollectionMetadata> GetAllCollectionMetadata()
        {
            return instance.GetAllCollectionMetadata();
        }

        /// <summary>
        /// Closes only the current instance; a later refresh installs a new, open factory, after
        /// which IsClosed reports that factory's state.
        /// </summary>
        public void Close()
        {
            instance.Close();
        }

        /// <summary>
        /// Evictions reach only the current factory's second-level cache; caches of replaced
        /// factories are untouched.
        /// </summary>
        public void EvictEntity(string entityName)
        {
            instance.EvictEntity(entityName);
        }

        public void EvictEntity(string entityName, object id)
        {
            instance.EvictEntity(entityName, id);
        }

        public void EvictCollection(string roleName)
        {
            instance.EvictCollection(roleName);
        }

        public void EvictCollection(string roleName, object id)
        {
            instance.EvictCollection(roleName, id);
        }

        public void EvictQueries()
        {
            instance.EvictQueries();
        }

        public void EvictQueries(string cacheRegion)
        {
            instance.EvictQueries(cacheRegion);
        }

        /// <summary>
        /// Stateless sessions get no interceptor from this class.
        /// </summary>
        public IStatelessSession OpenStatelessSession()
        {
            return instance.OpenStatelessSession();
        }

        public FilterDefinition GetFilterDefinition(string filterName)
        {
            return instance.GetFilterDefinition(filterName);
        }

        /// <summary>
        /// Returns whatever the current instance's session context holds; the interceptor handling
        /// of the OpenSession overloads does not take part.
        /// </summary>
        public ISession GetCurrentSession()
        {
            return instance.GetCurrentSession();
        }

        public IStatistics Statistics
        {
            // Statistics belong to the current instance, so figures gathered by a replaced factory
            // are not included.
            get { return instance.Statistics; }
        }

        public bool IsClosed
        {
            get { return instance.IsClosed; }
        }

        public ICollection<string> DefinedFilterNames
        {
            get { return instance.DefinedFilterNames; }
        }

        public IStatelessSession OpenStatelessSession(IDbConnection connection)
        {
            // The connection comes from the caller, and no interceptor is attached.
            return instance.OpenStatelessSession(connection);
        }

        public void Evict(Type persistentClass, object id)
        {
            // Like EvictEntity, this touches only the current factory's cache.
            instance.Evict(persistentClass, id);
        }

        public void Evict(Type persistentClass)
        {
            instance.Evict(persistentClass);
        }

        public IClassMetadata GetClassMetadata(Type persistentClass)
        {
            return instance.GetClassMetadata(persistentClass);
        }

        /// <summary>
        /// The interceptor is passed straight through and, unlike OpenSession(IInterceptor), is not
        /// given the session.
        /// </summary>
        public ISession OpenSession(IDbConnection conn, IInterceptor sessionLocalInterceptor)
        {
            // Use OpenSession(IInterceptor) instead when the interceptor needs to know its
            // session.
            return instance.OpenSession(conn, sessionLocalInterceptor);
        }

        public IType GetIdentifierType(string className)
        {
            // Implementor members cast the current instance, relying on the built factory
            // implementing ISessionFactoryImplementor.
            return ((ISessionFactoryImplementor)instance).GetIdentifierType(className);
        }

        public string GetIdentifierPropertyName(string className)
        {
            return ((ISessionFactoryImplementor)instance).GetIdentifierPropertyName(className);
        }

        public IType GetReferencedPropertyType(string className, string propertyName)
        {
            return ((ISessionFactoryImplementor)instance).GetReferencedPropertyType(className, propertyName);
        }

        public bool HasNonIdentifierPropertyNamedId(string className)
        {
            return ((ISessionFactoryImplementor)instance).HasNonIdentifierPropertyNamedId(className);
        }

        public IDictionary<string, ICache> GetAllSecondLevelCacheRegions()
        {
            return ((ISessionFactoryImplementor)instance).GetAllSecondLevelCacheRegions();
        }

        public IEntityPersister GetEntityPersister(string entityName)
        {
            // A persister returned here belongs to the factory current at the time of the call;
            // one held across a refresh still refers to the replaced factory.
            return ((ISessionFactoryImplementor)instance).GetEntityPersister(entityName);
        }

        public ICollectionPersister GetCollectionPersister(string role)
        {
            return ((ISessionFactoryImplementor)instance).GetCollectionPersister(role);
        }

        public IType[] GetReturnTypes(string queryString)
        {
            // Query plans are resolved against the current factory's mappings, so a query over an
            // entity added by the latest refresh works only after that refresh.
            return ((ISessionFactoryImplementor)instance).GetReturnTypes(queryString);
        }

        public string[] GetReturnAliases(string queryString)
        {
            return ((ISessionFactoryImplementor)instance).GetReturnAliases(queryString);
        }

        public string[] GetImplementors(string className)
        {
            return ((ISessionFactoryImplementor)instance).GetImplementors(className);
        }

        public string GetImportedClassName(string name)
        {
            return ((ISessionFactoryImplementor)instance).GetImportedClassName(name);
        }

        public IQueryCache GetQueryCache(string regionName)
        {
            return ((ISessionFactoryImplementor)instance).GetQueryCache(regionName);
        }

        public NamedQueryDefinition GetNamedQuery(string queryName)
        {
            return ((ISessionFactoryImplementor)instance).GetNamedQuery(queryName);
        }

        public NamedSQLQueryDefinition GetNamedSQLQuery(string queryName)
        {
            return ((ISessionFactoryImplementor)instance).GetNamedSQLQuery(queryName);
        }

        public ResultSetMappingDefinition GetResultSetMapping(string resultSetRef)
        {
            return ((ISessionFactoryImplementor)instance).GetResultSetMapping(resultSetRef);
        }

        public IIdentifierGenerator GetIdentifierGenerator(string rootEntityName)
        {
            return ((ISessionFactoryImplementor)instance).GetIdentifierGenerator(rootEntityName);
        }

        public ICache GetSecondLevelCacheRegion(string regionName)
        {
            return ((ISessionFactoryImplementor)instance).GetSecondLevelCacheRegion(regionName);
        }

        public ISession OpenSession(IDbConnection connection, bool flushBeforeCompletionEnabled, bool autoCloseSessionEnabled, ConnectionReleaseMode connectionReleaseMode)
        {
            // This overload also skips the interceptor handling and goes straight to the current
            // implementor.
            return ((ISessionFactoryImplementor)instance).OpenSession(connection, flushBeforeCompletionEnabled, autoCloseSessionEnabled, connectionReleaseMode);
        }

        public Iesi.Collections.Generic.ISet<string> GetCollectionRolesByEntityParticipant(string entityName)
        {
            return ((ISessionFactoryImplementor)instance).GetCollectionRolesByEntityParticipant(entityName);
        }

        public IEntityPersister TryGetEntityPersister(string entityName)
        {
            return ((ISessionFactoryImplementor)instance).TryGetEntityPersister(entityName);
        }

        public string TryGetGuessEntityName(Type implementor)
        {
            return ((ISessionFactoryImplementor)instance).TryGetGuessEntityName(implementor);
        }

        public Dialect Dialect
        {
            // Re-read on each access, so a refresh that loads a configuration with a different
            // dialect changes the value returned here.
            get { return ((ISessionFactoryImplementor)instance).Dialect; }
        }

        public IInterceptor Interceptor
        {
            // This is the factory-level interceptor from the built configuration, not one created
            // by interceptorProvider for a session.
            get { return ((ISessionFactoryImplementor)instance).Interceptor; }
        }

        public QueryPlanCache QueryPlanCache
        {
            get { return ((ISessionFactoryImplementor)instance).QueryPlanCache; }
        }

        public IConnectionProvider ConnectionProvider
        {
            // Sessions opened without a caller-supplied connection get theirs from this provider,
            // which is replaced with each rebuilt factory.
            get { return ((ISessionFactoryImplementor)instance).ConnectionProvider; }
        }

        public ITransactionFactory TransactionFactory
        {
            get { return ((ISessionFactoryImplementor)instance).TransactionFactory; }
        }

        public UpdateTimestampsCache UpdateTimestampsCache
        {
            get { return ((ISessionFactoryImplementor)instance).UpdateTimestampsCache; }
        }

        public IStatisticsImplementor StatisticsImplementor
        {
            get { return ((ISessionFactoryImplementor)instance).StatisticsImplementor; }
        }

        public ISQLExceptionConverter SQLExceptionConverter
        {
            get { return ((ISessionFactoryImplementor)instance).SQLExceptionConverter; }
        }

        public Settings Settings
        {
            // Settings reflect the configuration of the latest build, including the overridden
            // connection string and factory name.
            get { return ((ISessionFactoryImplementor)instance).Settings; }
        }

        public IEntityNotFoundDelegate EntityNotFoundDelegate
        {
            get { return ((ISessionFactoryImplementor)instance).EntityNotFoundDelegate; }
        }

        public SQLFunctionRegistry SQLFunctionRegistry
        {
            get { return ((ISessionFactoryImplementor)instance).SQLFunctionRegistry; }
        }

        public IQueryCache QueryCache
        {
            get { return ((ISessionFactoryImplementor)instance).QueryCache; }
        }

        public ICurrentSessionContext CurrentSessionContext
        {
            // Taken from the current instance like the other implementor members, so it changes
            // with each refresh.
            get { return ((ISessionFactoryImplementor)instance).CurrentSessionContext; }
        }
    }
}
