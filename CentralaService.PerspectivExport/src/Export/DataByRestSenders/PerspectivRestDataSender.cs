/*
 * Base class for every REST sender. A subclass builds one request from its input and names the
 * service error codes to ignore, and Send runs that request up to five times. A response with
 * status 200 or 204 counts as success. For any other status the parsed ResponseStatus decides the
 * outcome: the error is logged and ignored, thrown as ProductNotFoundException, or thrown as a
 * retryable invocation error.
 */
using System.Collections.Generic;
using System.Linq;
using log4net;
using RestSharp;
using System.Net;
using CentralaService.PerspectivExport.Contract.Dto;
using CentralaService.PerspectivExport.Exceptions;

namespace CentralaService.PerspectivExport.Export.DataByRestSenders
{
    public abstract class PerspectivRestDataSender<T>
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(PerspectivRestDataSender<T>));

        readonly RestPerspectiveClient Client;

        /// <summary>
        /// Counts all attempts, including the first one, not just the retries.
        /// </summary>
        const int numberOfretrying = 5;

        protected abstract RestRequest GetRequest(T data);

        protected abstract IEnumerable<string> GetNonSignificantErrorCodes();

        public PerspectivRestDataSender(RestPerspectiveClient client)
        {
            Client = client;
        }

        public void Send(T data)
        {
            // The request is built once and reused for every attempt.
            var request = GetRequest(data);
            for (var i = 1; i <= numberOfretrying; i++)
            {
                try
                {
                    var response = (RestResponse<Rootobject>)Client.Execute<Rootobject>(request);
                    HandleResponse(response);
                }
                catch (PerspectiveRestMethodInvocationException)
                {
                    // Only invocation errors reach this point, so ProductNotFoundException and any
                    // other exception leave the loop at once; with five attempts, failures 1 to 4
                    // log and continue, and the fifth rethrows.
                    Logger.ErrorFormat("{0}/{1} export attemp failed", i, numberOfretrying);
                    if (i == numberOfretrying)
                    {
                        throw;
                    }
                    continue;
                }
                // Reached whenever HandleResponse returns, which covers both a success and an
                // ignored error code.
                break;
            }
        }

        private void HandleResponse(RestResponse<Rootobject> response)
        {
            if (!IsResponseOk(response))
            {
                // With no body or no ResponseStatus the error code can't be checked, so the
                // failure becomes a retryable error that carries only the status.
                if (response.Data == null || response.Data.ResponseStatus == null)
                {
                    throw new PerspectiveRestMethodInvocationException(response.StatusCode);
                }

                if (GetNonSignificantErrorCodes().Contains(response.Data.ResponseStatus.ErrorCode))
                {
                    Logger.InfoFormat("StatusCode [{0}] Code [{1}] Message [{2}] - non significiant error"
                      , response.StatusCode, response.Data.ResponseStatus.ErrorCode, response.Data.ResponseStatus.Message);
                    return;
                }

                // Checked after the ignore list, so a subclass that lists this code swallows it
                // instead of throwing.
                if (response.Data.ResponseStatus.ErrorCode == "ProductNotFoundException")
                {
                    throw new ProductNotFoundException(response.StatusCode, response.Data.ResponseStatus.ErrorCode, response.Data.ResponseStatus.Message);
                }

                throw new PerspectiveRestMethodInvocationException(response.StatusCode, response.Data.ResponseStatus.ErrorCode, response.Data.ResponseStatus.Message);
            }

            Logger.DebugFormat("StatusCode [{0}] - OK", response.StatusCode);
        }

        private static bool IsResponseOk(RestResponse<Rootobject> response)
        {
            // Any other status, including other 2xx codes, counts as a failure.
            return response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.NoContent;
        }
    }
}
