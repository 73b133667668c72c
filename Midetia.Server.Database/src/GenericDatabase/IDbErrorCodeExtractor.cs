using System;

namespace Midetia.Server.Database.GenericDatabase
{
    /// <summary>
    /// Maps a database exception to a provider-specific error code, so callers can branch on the
    /// code instead of the exception type.
    /// </summary>
    public interface IDbErrorCodeExtractor
    {
        /// <summary>
        /// Extracts error code from exception
        /// </summary>
        /// <param name="ex">Exception to extract the code from</param>
        /// <returns>Extracted error code</returns>
        string ExtractErrorCode(Exception ex);
    }
}
