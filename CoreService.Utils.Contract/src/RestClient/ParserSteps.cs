/*
 * Building blocks of a response parser. Three checking steps throw RestClientException with the
 * ParserContext when a response is unusable, each taking its rule as a delegate such as a
 * ParserUtils predicate. Two reading steps turn the body into a DTO from XML or JSON and wrap any
 * failure in the same exception. The reading steps never look at status or content type, so the
 * checks must run before them for an error to name its real cause.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Newtonsoft.Json;
using RestSharp;

namespace CoreService.Utils.Contract.RestClient
{
    /// <summary>
    /// Fails when no complete HTTP response arrived (connection error, timeout, abort).
    /// </summary>
    public class CheckConnectedStep : IParserStep
    {
        public void Handle(IRestResponse response, ParserContext context)
        {
            // A Completed status alone is not enough; any ErrorException set on the response also
            // fails this step.
            if (response.ResponseStatus != ResponseStatus.Completed || response.ErrorException != null)
            {
                throw new RestClientException(context, response,
                    $"No response from the service ({response.ResponseStatus}): {response.ErrorMessage}");
            }
        }
    }

    /// <summary>
    /// Fails with the status and body when isSuccess rejects the response.
    /// </summary>
    public class CheckHttpErrorStep : IParserStep
    {
        private readonly Func<IRestResponse, bool> _isSuccess;

        public CheckHttpErrorStep(Func<IRestResponse, bool> isSuccess)
        {
            _isSuccess = isSuccess;
        }

        public void Handle(IRestResponse response, ParserContext context)
        {
            // With ParserUtils.IsSuccessCodeWithContent as the rule, a 204 or an empty 200 also
            // fails here. The body quoted in the message is cut to 1000 characters.
            if (!_isSuccess(response))
            {
                throw new RestClientException(context, response,
                    $"HTTP error {(int)response.StatusCode} {response.StatusDescription}: {Extensions.RestClientExtensions.Truncate(response.Content, 1000)}");
            }
        }
    }

    /// <summary>
    /// Fails when isExpected rejects the response's content type.
    /// </summary>
    public class CheckContentTypeStep : IParserStep
    {
        private readonly Func<IRestResponse, bool> _isExpected;

        public CheckContentTypeStep(Func<IRestResponse, bool> isExpected)
        {
            _isExpected = isExpected;
        }

        public void Handle(IRestResponse response, ParserContext context)
        {
            if (!_isExpected(response))
            {
                // The brackets make a null or empty content type show as [].
                throw new RestClientException(context, response, $"Unexpected content type [{response.ContentType}]");
            }
        }
    }

    /// <summary>
    /// Reads the body with System.Xml.Serialization (encoding from the bytes and XML declaration).
    /// </summary>
    public class ParseByXmlSerializerStep<TDto> : IParserStep<TDto> where TDto : class
    {
        public TDto Handle(IRestResponse response, ParserContext context)
        {
            try
            {
                // A new XmlSerializer is built for each call.
                var serializer = new XmlSerializer(typeof(TDto));
                // Raw bytes come first, so XmlSerializer takes the encoding from the bytes and the
                // XML declaration. The already decoded Content string is used only when RawBytes
                // is null.
                if (response.RawBytes != null)
                {
                    using (var stream = new MemoryStream(response.RawBytes))
                    {
                        return (TDto)serializer.Deserialize(stream);
                    }
                }

                // A null Content makes StringReader throw, and the catch below turns that into a
                // RestClientException.
                using (var reader = new StringReader(response.Content))
                {
                    return (TDto)serializer.Deserialize(reader);
                }
            }
            catch (Exception e)
            {
                throw new RestClientException(context, response, $"Cannot read {typeof(TDto).Name} from XML: {Describe(e)}");
            }
        }

        private static string Describe(Exception e)
        {
            // XmlSerializer usually wraps the real cause, so the inner message is added. Only one
            // level is unwrapped.
            return e.InnerException == null ? e.Message : e.Message + " " + e.InnerException.Message;
        }
    }

    /// <summary>
    /// Reads the body with Newtonsoft.Json.
    /// </summary>
    public class ParseByNewtonsoftJsonStep<TDto> : IParserStep<TDto> where TDto : class
    {
        public TDto Handle(IRestResponse response, ParserContext context)
        {
            try
            {
                // Any exception becomes a RestClientException naming the DTO type. A body of JSON
                // null returns null instead of throwing, so callers must allow for it.
                return JsonConvert.DeserializeObject<TDto>(response.Content);
            }
            catch (Exception e)
            {
                throw new RestClientException(context, response, $"Cannot read {typeof(TDto).Name} from JSON: {e.Message}");
            }
        }
    }
}
