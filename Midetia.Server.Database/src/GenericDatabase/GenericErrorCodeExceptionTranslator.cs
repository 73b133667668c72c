/*
 * Spring.NET error-code translator that takes an error code the caller has already extracted,
 * instead of reading it from the exception.
 */
using System;
using Spring.Data;
using Spring.Data.Common;
using Spring.Data.Support;
using Spring.Dao;

namespace Midetia.Server.Database.GenericDatabase
{
    public class GenericErrorCodeExceptionTranslator : ErrorCodeExceptionTranslator
    {
        public GenericErrorCodeExceptionTranslator(IDbProvider provider)
            : base(provider)
        {
        }

        public GenericErrorCodeExceptionTranslator(IDbProvider provider, ErrorCodes ec)
            : base(provider, ec)
        {
        }

        /// <summary>
        /// It tries the base error-code mapping first. With no match it defers to the fallback
        /// translator, which gets no error code. When no fallback is set, it wraps the exception in
        /// UncategorizedAdoException together with the code.
        /// </summary>
        public virtual DataAccessException Translate(string task, string sql, string errorCode, Exception exception)
        {
            var result = DoTranslate(task, sql, errorCode, exception);
            if (result != null)
                return result;
            if (FallbackTranslator == null)
                return new UncategorizedAdoException(task, sql, errorCode, exception);
            return FallbackTranslator.Translate(task, sql, exception);
        }
    }
}
