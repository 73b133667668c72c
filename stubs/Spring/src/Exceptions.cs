// Stand-in for Spring.NET (not served by NuGet): the data-access exception hierarchy
// (Spring.Dao, Spring.Data) that the translators produce and the project's code catches.
using System;

namespace Spring.Dao
{
    /// <summary>Root of every translated data-access failure.</summary>
    public class DataAccessException : Exception
    {
        public DataAccessException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class DataAccessResourceFailureException : DataAccessException
    {
        public DataAccessResourceFailureException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class DataIntegrityViolationException : DataAccessException
    {
        public DataIntegrityViolationException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class CannotAcquireLockException : DataAccessException
    {
        public CannotAcquireLockException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class CannotSerializeTransactionException : DataAccessException
    {
        public CannotSerializeTransactionException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class DeadlockLoserDataAccessException : DataAccessException
    {
        public DeadlockLoserDataAccessException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class InvalidDataAccessResourceUsageException : DataAccessException
    {
        public InvalidDataAccessResourceUsageException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class UncategorizedDataAccessException : DataAccessException
    {
        public UncategorizedDataAccessException(string message, Exception innerException) : base(message, innerException) { }
    }
}

namespace Spring.Data
{
    using Spring.Dao;

    /// <summary>SQL the database could not parse or whose objects do not exist.</summary>
    public class BadSqlGrammarException : InvalidDataAccessResourceUsageException
    {
        public BadSqlGrammarException(string task, string sql, Exception innerException)
            : base(AdoMessages.Build(task, sql, null, innerException), innerException)
        {
        }
    }

    public class InvalidResultSetAccessException : InvalidDataAccessResourceUsageException
    {
        public InvalidResultSetAccessException(string task, string sql, Exception innerException)
            : base(AdoMessages.Build(task, sql, null, innerException), innerException)
        {
        }
    }

    /// <summary>An ADO.NET failure that no error-code category matched; carries the provider's code.</summary>
    public class UncategorizedAdoException : UncategorizedDataAccessException
    {
        public UncategorizedAdoException(string task, string sql, string errorCode, Exception innerException)
            : base(AdoMessages.Build(task, sql, errorCode, innerException), innerException)
        {
            ErrorCode = errorCode;
        }

        public string ErrorCode { get; private set; }
    }

    internal static class AdoMessages
    {
        /// <summary>Keeps the provider's own message, so handlers that look for "ORA-nnnnn" in it still match.</summary>
        public static string Build(string task, string sql, string errorCode, Exception ex)
        {
            return string.Format("{0}; SQL [{1}]{2}; {3}", task, sql,
                errorCode == null ? "" : "; ErrorCode [" + errorCode + "]",
                ex == null ? "" : ex.Message);
        }
    }
}
