/*
 * Lets NHibernate turn ADO exceptions into Spring.NET DataAccessException types, using a
 * translator built from the database metadata. When the metadata can pull a vendor error code out
 * of the exception, that code drives the translation. Otherwise the translator works from the
 * exception alone.
 */
using Midetia.Server.Database.GenericDatabase;
using NHibernate.Exceptions;
using Spring.Data.Common;
using System;

namespace Midetia.Server.Database
{
    public class HibernateSqlExceptionConverter : ISQLExceptionConverter
    {
        private readonly IDbMetadata dbMetadata;
        private readonly GenericErrorCodeExceptionTranslator translator;

        public HibernateSqlExceptionConverter(IDbMetadata dbMetadata)
        {
            this.dbMetadata = dbMetadata;
            var dbProvider = new DbProvider(dbMetadata);
            translator = new GenericErrorCodeExceptionTranslator(dbProvider);
        }
        
        #region ISQLExceptionConverter Members

        public Exception Convert(AdoExceptionContextInfo adoExceptionContextInfo)
        {
            // The metadata need not implement IDbErrorCodeExtractor. A null code from the
            // extractor also falls through to the plain translation below.
            var dbErrorCodeExtractor = dbMetadata as IDbErrorCodeExtractor;
            if (dbErrorCodeExtractor != null)
            {
                var dbErrorCode = dbErrorCodeExtractor.ExtractErrorCode(adoExceptionContextInfo.SqlException);
                if (dbErrorCode != null)
                    return translator.Translate(adoExceptionContextInfo.Message, adoExceptionContextInfo.Sql, dbErrorCode, adoExceptionContextInfo.SqlException);
            }
            return translator.Translate(adoExceptionContextInfo.Message, adoExceptionContextInfo.Sql, adoExceptionContextInfo.SqlException);
        }

        #endregion        
    }
}
