/*
 * Sends a complaint as an XML body to a fixed path under the configured URL, using HTTP basic
 * authentication. The constructor decrypts the configured password once and keeps one RestSharp
 * client. Send serializes the message, posts it and passes the response through a chain of parse
 * steps. A reply that lists errors is turned into an exception.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using CentralaService.DocumentsService.SendDcDeliveryComplaints.Dto;
using CentralaService.Documents.Contract.Config;
using CoreService.Utils.Contract.Exceptions;
using CoreService.Utils.Contract.Extensions;
using CoreService.Utils.Contract.RestClient;
using Midetia.Cryptography;
using RestSharp;
using RestSharp.Authenticators;
using static CoreService.Utils.Contract.RestClient.ParserUtils;
using static CentralaService.DocumentsService.Exceptions.DocumentsServiceErrors;

namespace CentralaService.DocumentsService.SendDcDeliveryComplaints.RestClient
{
	class DeliveryComplaintRestClient : IDeliveryComplaintRestClient
	{
		private readonly IRestResponseDtoParser _responseDtoParser;
		private readonly RestSharp.RestClient _restClient;

		public DeliveryComplaintRestClient(DocumentsConfig config,
			IRestResponseDtoParser responseDtoParser)
		{
			_responseDtoParser = responseDtoParser;

			var restServiceConfig = config.DocumentsService.SendDcDeliveryComplaints;
			var username = restServiceConfig.HttpBasicAuthentication.Username;
			var encryptedPassword = restServiceConfig.HttpBasicAuthentication.EncryptedPassword;
			// Decrypted at construction, so a bad encrypted password shows up when the Lazy is
			// first resolved, that is, on the first Process call.
			var password = new RijndaelSymetricEncryption().Decrypt(encryptedPassword);

			_restClient = new RestSharp.RestClient(restServiceConfig.Url)
			{
				Authenticator = new HttpBasicAuthenticator(username, password),
			};
		}

		public void Send(DeliveryComplaintDto dto)
		{
			var request = new RestRequest("/example/xml/complaints/in", Method.POST);
			request.AddHeader("Accept", "application/xml");
			request.AddParameter("application/xml", DtoToString(dto), ParameterType.RequestBody);
			var response = _restClient.ExecuteWithLogging(request);

			ParseResponse(response);
		}

		/// <summary>
		/// The UTF-8 writer makes the XML declaration say utf-8 rather than the utf-16 that
		/// StringWriter reports by default. The empty namespace list keeps the xsi and xsd
		/// declarations off the root.
		/// </summary>
		private static string DtoToString(DeliveryComplaintDto dto)
		{
			using(var stringWriter = new Utf8StringWriter())
			using(var xmlWriter = XmlWriter.Create(stringWriter))
			{
				var deliveryComplaintDtoSerializer = new XmlSerializer(typeof(DeliveryComplaintDto));
				deliveryComplaintDtoSerializer.Serialize(xmlWriter, dto, new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty }));
				return stringWriter.ToString();
			}
		}

		private void ParseResponse(IRestResponse response)
		{
			// The steps run in the order added: connection, HTTP success with content, XML content
			// type, then deserialization into DeliveryComplaintResponseDto.
			var responseDto = _responseDtoParser
				.StartParsingResponse<DeliveryComplaintResponseDto>("DcDeliveryComplaint", ModuleInfo.CS.DocumentsService)
				.AddStep(new CheckConnectedStep())
				.AddStep(new CheckHttpErrorStep(IsSuccessCodeWithContent))
				.AddStep(new CheckContentTypeStep(IsXmlContentType))
				.AddStep(new ParseByXmlSerializerStep<DeliveryComplaintResponseDto>())
				.ParseResponse(response);

			// A reply that parses but lists errors still fails. Each error becomes a "[code]
			// description" line, so two errors give two lines in the RestClientException.
			if(responseDto.Header.Errors.Any())
			{
				var errors = responseDto.Header.Errors.Select(x => $"[{x.Code}] {x.Description}");
				throw new RestClientException(DeliveryComplaintErrors, string.Join("\n", errors));
			}
		}
	}

	class Utf8StringWriter : StringWriter
	{
		public override Encoding Encoding => Encoding.UTF8;
	}
}
