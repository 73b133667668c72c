// Stand-in for Spring.NET (not served by NuGet): provider metadata, DB providers and the
// error-code based ADO.NET exception translation (Spring.Data.Common, Spring.Data.Support).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Spring.Dao;

namespace Spring.Data.Common
{
    /// <summary>Error codes of one database product, grouped by the exception they translate to.</summary>
    public class ErrorCodes
    {
        public string[] BadSqlGrammarCodes { get; set; } = new string[0];
        public string[] InvalidResultSetAccessCodes { get; set; } = new string[0];
        public string[] DataAccessResourceFailureCodes { get; set; } = new string[0];
        public string[] DataIntegrityViolationCodes { get; set; } = new string[0];
        public string[] CannotAcquireLockCodes { get; set; } = new string[0];
        public string[] DeadlockLoserCodes { get; set; } = new string[0];
        public string[] CannotSerializeTransactionCodes { get; set; } = new string[0];
    }

    /// <summary>What is known about an ADO.NET provider: how to read an error code from its exceptions.</summary>
    public interface IDbMetadata
    {
        Type ExceptionType { get; }
        /// <summary>Member path evaluated on an exception of ExceptionType, e.g. "Code.ToString()".</summary>
        string ErrorCodeExceptionExpression { get; }
        ErrorCodes ErrorCodes { get; }
    }

    public class DbMetadata : IDbMetadata
    {
        private static readonly object KnownLock = new object();
        private static readonly Dictionary<Type, IDbMetadata> KnownByExceptionType = new Dictionary<Type, IDbMetadata>();

        public DbMetadata(string productName, string assemblyName, Type connectionType, Type commandType,
            Type parameterType, Type dataAdapterType, Type commandBuilderType, string commandBuilderDeriveParametersMethod,
            Type parameterDbType, string parameterDbTypeProperty, string parameterIsNullableProperty,
            string parameterNamePrefix, Type exceptionType, bool useParameterNamePrefixInParameterCollection,
            bool useParameterPrefixInSql, bool bindByName, string errorCodeExceptionExpression)
        {
            ExceptionType = exceptionType;
            ErrorCodeExceptionExpression = errorCodeExceptionExpression;
            ErrorCodes = new ErrorCodes();
            if (exceptionType != null)
                lock (KnownLock) KnownByExceptionType[exceptionType] = this;
        }

        public Type ExceptionType { get; private set; }
        public string ErrorCodeExceptionExpression { get; private set; }
        public ErrorCodes ErrorCodes { get; set; }

        /// <summary>
        /// The most recently created metadata whose ExceptionType matches an exception in the chain;
        /// used to translate errors of a session factory that no transaction manager has yet told its
        /// provider.
        /// </summary>
        internal static IDbMetadata FindFor(Exception exception)
        {
            lock (KnownLock)
            {
                for (var e = exception; e != null; e = e.InnerException)
                    foreach (var pair in KnownByExceptionType)
                        if (pair.Key.IsInstanceOfType(e))
                            return pair.Value;
            }
            return null;
        }
    }

    public interface IDbProvider
    {
        IDbMetadata DbMetadata { get; }
    }

    public class DbProvider : IDbProvider
    {
        public DbProvider(IDbMetadata dbMetadata)
        {
            DbMetadata = dbMetadata;
        }

        public IDbMetadata DbMetadata { get; private set; }

        public string ConnectionString { get; set; }
    }
}

namespace Spring.Data.Support
{
    using Spring.Data.Common;

    public interface IAdoExceptionTranslator
    {
        DataAccessException Translate(string task, string sql, Exception exception);
    }

    /// <summary>
    /// Reads the provider's error code from the exception (DbMetadata.ExceptionType and
    /// ErrorCodeExceptionExpression) and maps it to an exception by the ErrorCodes lists;
    /// unmatched codes give an UncategorizedAdoException carrying the code.
    /// </summary>
    public class ErrorCodeExceptionTranslator : IAdoExceptionTranslator
    {
        private readonly IDbProvider dbProvider;
        private ErrorCodes errorCodes;

        public ErrorCodeExceptionTranslator(IDbProvider provider) : this(provider, null)
        {
        }

        public ErrorCodeExceptionTranslator(IDbProvider provider, ErrorCodes ec)
        {
            dbProvider = provider;
            errorCodes = ec;
        }

        /// <summary>Codes given to the constructor, else the provider metadata's current ones.</summary>
        public ErrorCodes ErrorCodes
        {
            get { return errorCodes ?? (dbProvider != null && dbProvider.DbMetadata != null ? dbProvider.DbMetadata.ErrorCodes : null) ?? new ErrorCodes(); }
            set { errorCodes = value; }
        }

        /// <summary>Consulted when no category matches; when null an UncategorizedAdoException is returned.</summary>
        public IAdoExceptionTranslator FallbackTranslator { get; set; }

        public virtual DataAccessException Translate(string task, string sql, Exception exception)
        {
            var errorCode = ExtractErrorCode(exception);
            var result = DoTranslate(task, sql, errorCode, exception);
            if (result != null)
                return result;
            if (FallbackTranslator != null)
                return FallbackTranslator.Translate(task, sql, exception);
            return new UncategorizedAdoException(task, sql, errorCode, exception);
        }

        /// <summary>The categorized exception for the code, or null when the code is in no list.</summary>
        protected virtual DataAccessException DoTranslate(string task, string sql, string errorCode, Exception exception)
        {
            if (errorCode == null)
                return null;
            var codes = ErrorCodes;
            if (Has(codes.BadSqlGrammarCodes, errorCode)) return new BadSqlGrammarException(task, sql, exception);
            if (Has(codes.InvalidResultSetAccessCodes, errorCode)) return new InvalidResultSetAccessException(task, sql, exception);
            var message = AdoMessages.Build(task, sql, errorCode, exception);
            if (Has(codes.DataAccessResourceFailureCodes, errorCode)) return new DataAccessResourceFailureException(message, exception);
            if (Has(codes.DataIntegrityViolationCodes, errorCode)) return new DataIntegrityViolationException(message, exception);
            if (Has(codes.CannotAcquireLockCodes, errorCode)) return new CannotAcquireLockException(message, exception);
            if (Has(codes.DeadlockLoserCodes, errorCode)) return new DeadlockLoserDataAccessException(message, exception);
            if (Has(codes.CannotSerializeTransactionCodes, errorCode)) return new CannotSerializeTransactionException(message, exception);
            return null;
        }

        /// <summary>
        /// Finds the first exception in the chain of the metadata's ExceptionType and evaluates
        /// ErrorCodeExceptionExpression on it; null when there is no such exception or metadata.
        /// </summary>
        protected virtual string ExtractErrorCode(Exception exception)
        {
            var metadata = dbProvider == null ? null : dbProvider.DbMetadata;
            if (metadata == null || metadata.ExceptionType == null || string.IsNullOrEmpty(metadata.ErrorCodeExceptionExpression))
                return null;
            for (var e = exception; e != null; e = e.InnerException)
            {
                if (!metadata.ExceptionType.IsInstanceOfType(e))
                    continue;
                var value = Evaluate(e, metadata.ErrorCodeExceptionExpression);
                return value == null ? null : value.ToString();
            }
            return null;
        }

        private static bool Has(string[] codes, string code)
        {
            return codes != null && codes.Contains(code);
        }

        /// <summary>Evaluates a dotted path of properties, fields and parameterless methods ("Code.ToString()").</summary>
        private static object Evaluate(object target, string expression)
        {
            foreach (var rawSegment in expression.Split('.'))
            {
                if (target == null)
                    return null;
                var segment = rawSegment.Trim();
                var type = target.GetType();
                const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
                if (segment.EndsWith("()"))
                {
                    var method = type.GetMethod(segment.Substring(0, segment.Length - 2).Trim(), flags, null, Type.EmptyTypes, null);
                    if (method == null) throw new ArgumentException("No method '" + segment + "' on " + type);
                    target = method.Invoke(target, null);
                    continue;
                }
                var property = type.GetProperty(segment, flags);
                if (property != null) { target = property.GetValue(target, null); continue; }
                var field = type.GetField(segment, flags);
                if (field == null) throw new ArgumentException("No member '" + segment + "' on " + type);
                target = field.GetValue(target);
            }
            return target;
        }
    }
}

namespace Spring.Data.Generic
{
    /// <summary>
    /// Namespace anchor: the OracleDatabaseModule of Midetia.Server.Database.Oracle imports
    /// Spring.Data.Generic but calls nothing in it (the ADO template lives there in Spring.NET).
    /// Nothing here is used.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
