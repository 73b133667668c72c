/*
 * Registers the Oracle data-access pieces in Autofac: Devart client compatibility is switched on
 * first, then OracleMetadata is registered as a singleton that tells Spring which Devart types to
 * use and how Oracle error codes map to Spring's exception categories, followed by the
 * configuration provider, a command type and the connection-loss handler. OracleExtendedDialect
 * also registers this module in a temporary container to resolve OracleMetadata for its exception
 * converter, so Load can run more than once per process.
 */
namespace Midetia.Server.Database.Oracle
{
    using Autofac;
    using Midetia.Server.Database.GenericDatabase;
    using Midetia.Server.Database.Oracle.ExceptionHandlers;
    using NHibernate;
    using Spring.Dao;
    using NH = NHibernate;
    using Spring.Data.Generic;
    using Spring.Data.Common;
    using Spring.Transaction.Interceptor;
    using Spring.Transaction;
    using System;
    using Midetia.Server.Database.Oracle.Config;
    using Midetia.Server.Database.Config;
    using NHibernate.Exceptions;
    using Midetia.Server.Database.Transactions;
    using Devart.Data.Oracle;
    using Module = Autofac.Module;

    /// <summary>
    ///     Moduł integrujący ORM Oracle z kontenerem Autofac.
    /// </summary>
    public class OracleDatabaseModule : Module
    {
        /// <summary>
        /// Registers Spring metadata and error-code mapping, the configuration provider and the
        /// connection-loss handler.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            // Set before anything is registered or any connection is created.
            SetOracleClientCompatibility();

            // Constructor arguments are matched by parameter name. The error code is read from
            // each OracleException through the expression "Code.ToString()", and that text is
            // looked up in the ErrorCodes lists. Code is a number, so the listed codes must be
            // written without leading zeros. Parameters carry the "?" prefix in SQL but not in the
            // parameter collection, and they are bound by name rather than by position.
            builder.RegisterType<OracleMetadata>()
                .PropertiesAutowired()
                .WithParameter("productName", "Devart.Data.Oracle, Version=9.1.121.0, Culture=neutral, publicKeyToken=09af7300eec23701")
                .WithParameter("assemblyName", "Devart.Data.Oracle, Version=9.1.121.0, Culture=neutral, PublicKeyToken=09af7300eec23701")
                .WithParameter("connectionType", typeof(OracleConnection))
                .WithParameter("commandType", typeof(OracleCommand))
                .WithParameter("parameterType", typeof(OracleParameter))
                .WithParameter("dataAdapterType", typeof(OracleDataAdapter))
                .WithParameter("commandBuilderType", typeof(OracleCommandBuilder))
                .WithParameter("commandBuilderDeriveParametersMethod", "DeriveParameters")
                .WithParameter("parameterDbType", typeof(OracleDbType))
                .WithParameter("parameterDbTypeProperty", "OracleDbType")
                .WithParameter("parameterIsNullableProperty", "IsNullable")
                .WithParameter("parameterNamePrefix", "?")
                .WithParameter("exceptionType", typeof(OracleException))
                .WithParameter("useParameterNamePrefixInParameterCollection", false)
                .WithParameter("useParameterPrefixInSql", true)
                .WithParameter("bindByName", true)
                .WithParameter("errorCodeExceptionExpression", "Code.ToString()")
                .WithProperty("ErrorCodes", new ErrorCodes
                {   // http://www.oracle.com/pls/db112/to_url?remark=ranged_doc_lookup&p_ranged_id=20384
                    BadSqlGrammarCodes = new[] { "900", "903", "904", "917", "936", "942", "17006" },
                    CannotAcquireLockCodes = new[] { "54" },
                    CannotSerializeTransactionCodes = new[] { "8177" },
                    DataAccessResourceFailureCodes = new[] { "17002", "17447" },
                    DataIntegrityViolationCodes = new[] { "1", "1400", "1722", "2291", "2292" },
                    DeadlockLoserCodes = new[] { "60" },
                    InvalidResultSetAccessCodes = new[] { "17003" }
                })
                .AsSelf()
                .SingleInstance();

            // Not a singleton; each resolve builds a new provider.
            builder.RegisterType<OracleConfigurationProvider>().AsSelf();
            // Registered without SingleInstance, so each resolve creates a new command object.
            builder.RegisterType<OracleCommand>().AsSelf();
            // Singleton; it holds no state, since clearing pools is static.
            builder.RegisterType<NotConnectedToOracleExceptionHandler>()
                .As<ITransactionExceptionHandler>()
                .SingleInstance();
        }

        /// <summary>
        /// This is a static Devart setting, so it applies to every Devart Oracle connection in the
        /// process. Later calls from other containers set the same value again.
        /// </summary>
        private void SetOracleClientCompatibility()
        {
            // This must be set before the first connection opens.
            OracleUtils.OracleClientCompatible = true;
        }
    }
}
