/*
 * Fetches a site's refunds changed since a given time from a REST service and turns the reply into
 * RefundsDto. QueryRefunds builds a GET request, sends it with logging to the configured address,
 * and hands the response to a parser chain that checks connectivity, HTTP success with content and
 * JSON content type before deserializing.
 */
using System;
using CommonService.PromotionRefundations.Contract;
using CommonService.PromotionRefundations.Contract.Rest;
using CoreService.Utils.Contract.Exceptions;
using CoreService.Utils.Contract.Extensions;
using CoreService.Utils.Contract.RestClient;
using RestSharp;
using Midetia.Server.Logging;

namespace CommonService.PromotionRefundations.Rest
{
   internal class RefundationRestClient : IRefundationRestClient
   {
      private readonly IRestResponseDtoParser _parser;
      private readonly IPromotionRefundRestAddress _configuration;

      public RefundationRestClient(IPromotionRefundRestAddress configuration, IRestResponseDtoParser parser)
      {
         _configuration = configuration;
         _parser = parser;
      }

      public RefundsDto QueryRefunds(DateTime lastModificationTime, string storeNumber)
      {
         IRestRequest request = new RestRequest("/v1/site/{SiteNumber}/refunds", Method.GET);
         // The time is converted to UTC first so the trailing Z is accurate; a local 14:05:09 at
         // UTC+2 is sent as T12:05:09Z.
         var lastModificationTimeValue = lastModificationTime.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ");
         request.AddParameter("LastModificationTimeFrom", lastModificationTimeValue);
         request.AddUrlSegment("SiteNumber", storeNumber);

         // A new RestClient is built on each call, reading the configured address every time.
         IRestClient client = new RestClient(_configuration.Address);

         var response = client.ExecuteWithLogging(request);

         return ParseRefundationResponse(response);
      }

      private RefundsDto ParseRefundationResponse(IRestResponse response)
      {
         // The steps are added so that the connection, status and content type checks come before
         // deserialization.
         return _parser.StartParsingResponse<RefundsDto>("PromotionRefundation", ModuleInfo.Core.PromotionRefundation)
            .AddStep(new CheckConnectedStep())
            .AddStep(new CheckHttpErrorStep(ParserUtils.IsSuccessCodeWithContent))
            .AddStep(new CheckContentTypeStep(ParserUtils.IsJsonContentType))
            .AddStep(new ParseByNewtonsoftJsonStep<RefundsDto>())
            .ParseResponse(response);
      }
   }
}
