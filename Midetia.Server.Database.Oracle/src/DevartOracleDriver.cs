/*
 * Adapts NHibernate to the Devart Oracle provider. The driver creates Devart connections in
 * Direct, Unicode mode, sets each connection's session language when it opens, uses ":"-prefixed
 * named parameters and binds Guid values as 16-byte RAW. A trigger-based identity generator hands
 * out a delegate that returns Int64 identifiers as nullable ulong.
 */
namespace Midetia.Server.Database.Oracle
{
    using System;
    using System.Data;
    using Devart.Data.Oracle;
    using NHibernate.AdoNet;
    using NHibernate.Driver;
    using NHibernate.Engine;
    using NHibernate.Id;
    using NHibernate.Id.Insert;
    using NHibernate.SqlCommand;
    using NHibernate.SqlTypes;
    using NHibernate.Type;

    //issue: https://nhibernate.jira.com/browse/NH-1922 
    public class DevartOracleDriver : ReflectionBasedDriver, IEmbeddedBatcherFactoryProvider
    {
        /// <summary>
        /// Guids have no native Oracle type, so they are bound as 16-byte binary values to match a
        /// RAW(16) column.
        /// </summary>
        private static readonly SqlType GuidSqlType = new SqlType(DbType.Binary, 16);
        private const string DefaultOracleGlobalizationLanguage = "POLISH";

        /// <summary>
        /// The provider types are loaded by name through reflection, so the Devart assembly is only
        /// needed at run time.
        /// </summary>
        public DevartOracleDriver()
            : base("Devart.Data.Oracle",
                    "Devart.Data.Oracle.NHibernate.NHibernateOracleConnection",
                    "Devart.Data.Oracle.NHibernate.NHibernateOracleCommand")
        {

        }

        public override IDbConnection CreateConnection()
        {
            // Captured by the StateChange handler, so each connection keeps its own value; a
            // language returned by the provider stays in effect for later reopenings of that
            // connection.
            var language = DefaultOracleGlobalizationLanguage;
            var connection = ((OracleConnection)base.CreateConnection());
            connection.Direct = true;
            connection.Unicode = true;
            // Runs on every state change, but acts only on transitions to Open, so a reopened
            // pooled connection has its language checked again.
            connection.StateChange += (sender, args) =>
            {
                if (args.CurrentState == ConnectionState.Open)
                {
                    var globalizationSessionInfo = connection.GetSessionInfo();
                    // The static provider, when set, overrides the default and can choose a
                    // language per connection.
                    if (DefaultDatabaseLanguageProvider != null)
                    {
                        language = DefaultDatabaseLanguageProvider(connection);
                    }

                    // The session info is written back only when the language differs, which
                    // avoids an extra round trip on each open.
                    if (globalizationSessionInfo.Language != language)
                    {
                        globalizationSessionInfo.Language = language;
                        connection.SetSessionInfo(globalizationSessionInfo);
                    }
                }
            };

            return connection;
        }

        /// <summary>
        /// Together with NamedPrefix, parameters appear as ":name" both in the SQL text and in the
        /// parameter collection, the form Oracle expects.
        /// </summary>
        public override bool UseNamedPrefixInSql
        {
            get { return true; }
        }

        public override bool UseNamedPrefixInParameter
        {
            get { return true; }
        }

        public override string NamedPrefix
        {
            get { return ":"; }
        }

        /// <summary>
        /// Static and shared by every driver instance; it is read each time a connection opens, so
        /// a change applies to connections opened afterwards.
        /// </summary>
        public static Func<OracleConnection, string> DefaultDatabaseLanguageProvider { get; set; }

        /// <summary>
        /// Gives NHibernate its batching batcher factory when none is configured explicitly.
        /// </summary>
        Type IEmbeddedBatcherFactoryProvider.BatcherFactoryClass
        {
            get
            {
                return typeof(OracleDataClientBatchingBatcherFactory);
            }
        }

        /// <summary>
        /// Only Guid parameters are rewritten: they receive the 16-byte binary SqlType, and then
        /// the Devart type is forced to Raw. All other types pass through unchanged.
        /// </summary>
        protected override void InitializeParameter(IDbDataParameter dbParam, string name, SqlType sqlType)
        {
            if (sqlType.DbType == DbType.Guid)
            {
                base.InitializeParameter(dbParam, name, GuidSqlType);
                var oracleParam = (OracleParameter)dbParam;
                oracleParam.OracleDbType = OracleDbType.Raw;
            }
            else
            {
                base.InitializeParameter(dbParam, name, sqlType);
            }
        }
    }

    public class DevartOutputParamReturningDelegate : OutputParamReturningDelegate
    {
        private readonly ISessionFactoryImplementor factory;

        public DevartOutputParamReturningDelegate(IPostInsertIdentityPersister persister, ISessionFactoryImplementor factory) : base(persister, factory)
        {
            this.factory = factory;
        }

        public override object ExecuteAndExtract(IDbCommand insert, ISessionImplementor session)
        {
            var generatedId = base.ExecuteAndExtract(insert, session);
            // The identifier's first SQL column decides whether the value is converted.
            var idSqlType = Persister.IdentifierType.SqlTypes(factory)[0];
            if (idSqlType.DbType == DbType.Int64)
            {
                // For an Int64 id, an extracted value of 42 becomes (ulong?)42 and null stays
                // null; a negative value would make Convert.ToUInt64 throw OverflowException.
                return generatedId != null ? (ulong?)Convert.ToUInt64(generatedId) : null;
            }
            
            return generatedId;
        }
    }

    /// <summary>
    /// Serves as the dialect's native generator, so trigger-assigned ids are read through the
    /// Devart delegate.
    /// </summary>
    public class DevartTriggerIdentityGenerator : TriggerIdentityGenerator
    {
        public override IInsertGeneratedIdentifierDelegate GetInsertGeneratedIdentifierDelegate(IPostInsertIdentityPersister persister, ISessionFactoryImplementor factory, bool isGetGeneratedKeysEnabled)
        {
            return new DevartOutputParamReturningDelegate(persister, factory);
        }
    }
}
