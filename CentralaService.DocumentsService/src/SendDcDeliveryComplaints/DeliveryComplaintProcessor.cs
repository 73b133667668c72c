/*
 * Sends DC delivery complaints out over REST. DocumentsService keeps this processor only while the
 * config's Enabled flag is set. It asks CanProcess whether a transfer is a warehouse document with
 * the delivery-complaint base type. Process then validates the config, converts the transfer and
 * sends it.
 */
using System;
using CommonService.Documents.Contract;
using CentralaService.DocumentsService.Dto;
using CentralaService.DocumentsService.SendDcDeliveryComplaints.RestClient;
using CentralaService.Documents.Contract.Config;
using CentralaService.DocumentsService.Services;
using CoreService.Utils.Contract.Exceptions;
using CoreService.Utils.Contract.Extensions;
using FluentValidation;
using static CentralaService.DocumentsService.Exceptions.DocumentsServiceErrors;

namespace CentralaService.DocumentsService.SendDcDeliveryComplaints
{
	class DeliveryComplaintProcessor : IDocumentProcessor
	{
		private readonly SendDcDeliveryComplaintsConfig _config;
		/// <summary>
		/// Lazy, so the client is built on the first Process call, after ValidateConfig has passed.
		/// Its constructor reads the credentials and decrypts the password.
		/// </summary>
		private readonly Lazy<IDeliveryComplaintRestClient> _restClient;

		public DeliveryComplaintProcessor(DocumentsConfig config, Lazy<IDeliveryComplaintRestClient> restClient)
		{
			_config = config.DocumentsService.SendDcDeliveryComplaints;
			_restClient = restClient;
		}

		public bool IsEnabled { get { return _config.Enabled; } }

		public bool CanProcess(DocumentTransferDto transferDto)
		{
			DocumentTypeDto documentType = transferDto.Document.Header.DocumentType;
			return documentType.EntityType == EntityType.Warehouse &&
				documentType.Type == DocumentTypes.DcDeliveryComplaint.BaseType;
		}

		public void Process(DocumentTransferDto transferDto)
		{
			ValidateConfig();
			var complaintDto = DeliveryComplaintConverter.Convert(transferDto);
			_restClient.Value.Send(complaintDto);
		}

		private void ValidateConfig()
		{
			// An empty Url, username or encrypted password throws RuntimeException with
			// IncorrectConfig and the validation message, before any conversion takes place.
			new SendDcDeliveryComplaintsConfigValidator().ValidateAndThrowGivenException(_config, msg => new RuntimeException(IncorrectConfig, msg));
		}
	}

	public class SendDcDeliveryComplaintsConfigValidator : AbstractValidator<SendDcDeliveryComplaintsConfig>
	{
		public SendDcDeliveryComplaintsConfigValidator()
		{
			RuleFor(x => x.Url).NotEmpty();
			RuleFor(x => x.HttpBasicAuthentication.Username).NotEmpty();
			RuleFor(x => x.HttpBasicAuthentication.EncryptedPassword).NotEmpty();
		}
	}
}
