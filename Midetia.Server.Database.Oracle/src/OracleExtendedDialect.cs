/*
 * Extends the Oracle 10g dialect with XMLType and Blob column types, XPath extraction and to_char
 * HQL functions, trigger-based native identifiers, and an exception converter that uses the Oracle
 * metadata.
 */
namespace Midetia.Server.Database.Oracle
{
    using System;
    using System.Data;
    using Autofac;
    using NHibernate;
    using NHibernate.Dialect;
    using NHibernate.Dialect.Function;
    using NHibernate.Exceptions;
    using Spring.Data.Common;

    public class OracleExtendedDialect : Oracle10gDialect
    {
        private IDbMetadata metadata;
        private readonly object syncObject = new object();

        public OracleExtendedDialect()
        {
            // Maps DbType.Xml to XMLType so the extract functions below have a native XML column
            // to work on.
            this.RegisterColumnType(DbType.Xml, "XMLType");
            this.RegisterColumnType(DbType.Object, "Blob");
            // In HQL the first argument is the XML column and the second the XPath, as in
            // Oracle's extract(xml, path).
            this.RegisterFunction("xPathGetStringValue", new SQLFunctionTemplate(NHibernateUtil.String, "extract(?1, ?2).getStringVal()"));
            // Same argument order as the string variant, but the extracted node is read as a
            // number and typed as decimal.
            this.RegisterFunction("xPathGetDecimalValue", new SQLFunctionTemplate(NHibernateUtil.Decimal, "extract(?1, ?2).getNumberVal()"));
            // Passes the value and the format mask straight to Oracle's to_char.
            this.RegisterFunction("to_char", new SQLFunctionTemplate(NHibernateUtil.String, "to_char(?1, ?2)"));
        }

        /// <summary>
        /// Makes the "native" id strategy use the Devart trigger generator, so trigger-assigned ids
        /// are returned through its delegate.
        /// </summary>
        public override Type NativeIdentifierGeneratorClass
        {
            get
            {
                return typeof(DevartTriggerIdentityGenerator);
            }
        }

        /// <summary>
        /// The metadata is resolved at most once per dialect instance, using double-checked
        /// locking. A temporary container built from OracleDatabaseModule supplies the
        /// OracleMetadata and is disposed right after the resolve. Every call returns a new
        /// converter over that shared metadata.
        /// </summary>
        public override ISQLExceptionConverter BuildSQLExceptionConverter()
        {
            if (metadata == null)
            {
                lock (syncObject)
                {
                    if (metadata == null)
                    {
                        var builder = new ContainerBuilder();
                        builder.RegisterModule<OracleDatabaseModule>();
                        using (var container = builder.Build())
                        {
                            metadata = container.Resolve<OracleMetadata>();
                        }
                    }
                }
            }

            return new HibernateSqlExceptionConverter(metadata);
        }
    }
}
