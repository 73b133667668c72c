/*
 * Runs the REST response parser from the DI container through a four-step chain: a connection
 * check, an HTTP status check, a content-type check, then deserialisation into ItemDto. A good XML
 * or JSON body yields the DTO, and each failing case is expected to surface as
 * RestClientException.
 */
using System;
using System.Net;
using Autofac;
using CentralaService.Bootstrap;
using CoreService.Utils;
using CoreService.Utils.Contract.RestClient;
using RestSharp;
using Xunit;
using static CoreService.Utils.Contract.RestClient.ParserUtils;

namespace CoreService.Tests
{
    public class RestResponseParserTests
    {
        public class ItemDto
        {
            public string Name { get; set; }
        }

        private static IRestResponseDtoParser Parser()
        {
            // Each call builds a fresh container, so each parse starts with its own parser.
            var builder = new ContainerBuilder();
            builder.RegisterModule(new CoreServiceModule());
            builder.RegisterModule(new BootstrapModule());
            return builder.Build().Resolve<IRestResponseDtoParser>();
        }

        private static ItemDto Parse(IRestResponse response, Func<IRestResponse, bool> isExpectedContent, IParserStep<ItemDto> parseStep)
        {
            return Parser().StartParsingResponse<ItemDto>("Test", ModuleInfo.CS.DocumentsService)
                .AddStep(new CheckConnectedStep())
                .AddStep(new CheckHttpErrorStep(IsSuccessCodeWithContent))
                .AddStep(new CheckContentTypeStep(isExpectedContent))
                .AddStep(parseStep)
                .ParseResponse(response);
        }

        private static RestResponse Response(HttpStatusCode status, string contentType, string content)
        {
            // Null content becomes an empty byte array, so RawBytes is never null.
            return new RestResponse
            {
                ResponseStatus = ResponseStatus.Completed, StatusCode = status, ContentType = contentType, Content = content,
                RawBytes = System.Text.Encoding.UTF8.GetBytes(content ?? string.Empty)
            };
        }

        [Fact]
        public void Xml_and_json_bodies_are_parsed_into_the_dto()
        {
            // The charset parameter after the media type still passes IsXmlContentType.
            var xml = Response(HttpStatusCode.OK, "application/xml; charset=utf-8", "<ItemDto><Name>a</Name></ItemDto>");
            var json = Response(HttpStatusCode.OK, "application/json", "{\"Name\":\"b\"}");

            Assert.Equal("a", Parse(xml, IsXmlContentType, new ParseByXmlSerializerStep<ItemDto>()).Name);
            Assert.Equal("b", Parse(json, IsJsonContentType, new ParseByNewtonsoftJsonStep<ItemDto>()).Name);
        }

        [Fact]
        public void Failed_connection_http_error_and_wrong_content_type_are_refused()
        {
            // A transport failure has no status code or content, only ResponseStatus.Error.
            var notConnected = new RestResponse { ResponseStatus = ResponseStatus.Error, ErrorException = new WebException("refused") };
            // A 500 fails IsSuccessCodeWithContent even though it carries an XML body.
            var httpError = Response(HttpStatusCode.InternalServerError, "application/xml", "<Error/>");
            // text/html fails IsXmlContentType.
            var wrongType = Response(HttpStatusCode.OK, "text/html", "<html/>");
            // Truncated XML has a good status and content type, so it can only fail in the XML
            // serializer step.
            var badXml = Response(HttpStatusCode.OK, "application/xml", "<ItemDto><Name>");

            foreach (var response in new IRestResponse[] { notConnected, httpError, wrongType, badXml })
                Assert.Throws<RestClientException>(() => Parse(response, IsXmlContentType, new ParseByXmlSerializerStep<ItemDto>()));
        }
    }
}
