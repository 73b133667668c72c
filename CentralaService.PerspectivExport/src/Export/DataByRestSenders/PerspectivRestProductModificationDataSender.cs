/*
 * Sends a full product record. The product is converted by ProductEntityToProductDtoConverter,
 * serialized with Json.NET, and sent with PUT to the product URL keyed by product index. No error
 * code is ignored, so every failure is either retried or, for ProductNotFoundException, thrown.
 */
using System.Collections.Generic;
using System.Linq;
using CentralaService.PerspectivExport.Contract.Configuration;
using log4net;
using Newtonsoft.Json;
using RestSharp;
using CentralaService.Products.Contract.Entities;

namespace CentralaService.PerspectivExport.Export.DataByRestSenders
{
    public class PerspectivRestProductModificationDataSender : PerspectivRestDataSender<Product>
    {
        readonly ProductEntityToProductDtoConverter Converter;

        public PerspectivRestProductModificationDataSender(
            RestPerspectiveClient client,
            ProductEntityToProductDtoConverter converter) : base(client)
        {
            Converter = converter;
        }

        protected override RestRequest GetRequest(Product data)
        {
            var request = new RestRequest(PerspectivRestServiceRelativeUrls.ProductModification, Method.PUT);

            request.AddUrlSegment("index", data.ProductIndex);
            var dto = Converter.Convert(data);
            // The body is serialized here and added raw instead of through AddBody; RestSharp's
            // serializer supplies only the content type.
            var body = JsonConvert.SerializeObject(dto);

            // Logs the dto object, not the serialized body, so the message shows whatever its
            // ToString returns.
            Logger.DebugFormat("Request dto (body: {0})", dto);

            request.AddParameter(request.JsonSerializer.ContentType, body, ParameterType.RequestBody);
            return request;
        }

        protected override IEnumerable<string> GetNonSignificantErrorCodes()
        {
            return Enumerable.Empty<string>();
        }

        private static readonly ILog Logger = LogManager.GetLogger(typeof(PerspectivRestProductModificationDataSender));
    }
}
