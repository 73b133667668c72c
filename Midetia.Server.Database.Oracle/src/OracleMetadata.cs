/*
 * Holds Spring's provider metadata for the Devart Oracle client and extracts error codes from its
 * exceptions. The constructor forwards every setting unchanged to DbMetadata. ExtractErrorCode
 * turns the numeric code of an OracleException into text, so callers can match errors by code.
 */
namespace Midetia.Server.Database.Oracle
{
    using System;
    using Devart.Data.Oracle;
    using Midetia.Server.Database.GenericDatabase;
    using Spring.Data.Common;

    public class OracleMetadata : DbMetadata, IDbErrorCodeExtractor
    {
        /// <summary>
        /// All arguments are passed straight to DbMetadata in the same order; this class adds no
        /// state of its own.
        /// </summary>
        public OracleMetadata(string productName, 
            string assemblyName,
            Type connectionType,
            Type commandType,
            Type parameterType,
            Type dataAdapterType, 
            Type commandBuilderType,
            string commandBuilderDeriveParametersMethod,
            Type parameterDbType, 
            string parameterDbTypeProperty,
            string parameterIsNullableProperty, 
            string parameterNamePrefix,
            Type exceptionType,
            bool useParameterNamePrefixInParameterCollection,
            bool useParameterPrefixInSql,
            bool bindByName,
            String errorCodeExceptionExpression):base(productName, 
                                                assemblyName, 
                                                connectionType, 
                                                commandType, 
                                                parameterType, 
                                                dataAdapterType, 
                                                commandBuilderType, 
                                                commandBuilderDeriveParametersMethod, 
                                                parameterDbType, 
                                                parameterDbTypeProperty, 
                                                parameterIsNullableProperty, 
                                                parameterNamePrefix, 
                                                exceptionType, 
                                                useParameterNamePrefixInParameterCollection, 
                                                useParameterPrefixInSql, 
                                                bindByName, 
                                                errorCodeExceptionExpression)
        {
            
        }

        /// <summary>
        /// Returns the code as a string, for example "3114" for a code of 3114. Any other exception
        /// type, or a null argument since the as-cast yields null, gives null, so callers must
        /// treat null as "no Oracle code".
        /// </summary>
        public string ExtractErrorCode(Exception ex)
        {
            var oracleEx = ex as OracleException;
            if (oracleEx != null)
            {
                return oracleEx.Code.ToString();
            }

            return null;
        }
    }
}
