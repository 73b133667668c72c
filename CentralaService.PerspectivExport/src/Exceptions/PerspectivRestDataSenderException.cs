/*
 * Exceptions raised while exporting: a wrapper for export failures, errors built from an HTTP
 * status plus the service's error code and message, and failures for an unknown configured feature
 * name or a missing product. Of these, only PerspectiveRestMethodInvocationException is retried by
 * the REST sender base class.
 */
using System;
using System.Net;

namespace CentralaService.PerspectivExport.Exceptions
{
    [Serializable]
    class DataToPerspectivExportException : Exception
    {
        public DataToPerspectivExportException(Exception e) : base("Error occurred while exporting data to Perspectiv", e)
        {
        }
    }

    [Serializable]
    public class PerspectiveRestMethodInvocationException : Exception
    {
        public PerspectiveRestMethodInvocationException(HttpStatusCode code, string errorCode, string message)
            : base($"StatusCode [{code}] Code [{errorCode}] Message [{message}]")
        { }

        /// <summary>
        /// Used when the response has no parsed body or status, so only the HTTP code is known.
        /// </summary>
        public PerspectiveRestMethodInvocationException(HttpStatusCode code)
            : base($"StatusCode [{code}], Null response status from Perspectiv")
        { }
    }

    public class UnknownFeatureNameException : Exception
    {
        public UnknownFeatureNameException(string featureName)
            : base($"Feature class with name [{featureName}] doesn't exist. Check CentralaService configuration.")
        { }
    }

    /// <summary>
    /// Thrown by the sender when the service reports the code ProductNotFoundException; the sender
    /// does not retry it.
    /// </summary>
    public class ProductNotFoundException : Exception
    {
        public ProductNotFoundException(HttpStatusCode code, string errorCode, string message)
            : base($"StatusCode [{code}] Code [{errorCode}] Message [{message}]")
        { }
    }
}
