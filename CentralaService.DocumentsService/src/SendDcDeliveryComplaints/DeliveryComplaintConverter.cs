/*
 * Builds the outgoing complaint message from a received document transfer. Convert reads the
 * document type and the delivery type and picks the complaint type from them. It then fills one
 * header from the document header and the transfer source, and one position per document position.
 * Most values come from keyed info entries on the document and its positions. A missing or
 * duplicated required entry, or a value that cannot be parsed, throws HttpRuntimeException, which
 * stops the send.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using CentralaService.DocumentsService.Dto;
using CentralaService.DocumentsService.Utils;
using CommonService.Documents.Contract;
using CentralaService.DocumentsService.SendDcDeliveryComplaints.Dto;
using CoreService.Utils.Contract.Exceptions;
using static CentralaService.DocumentsService.Exceptions.DocumentsServiceErrors;

namespace CentralaService.DocumentsService.SendDcDeliveryComplaints
{
	static class DeliveryComplaintConverter
	{
		public static DeliveryComplaintDto Convert(DocumentTransferDto transferDto)
		{
			var doc = transferDto.Document;
			var referenceDocs = DocumentDtoUtils.GetReferenceDocumentsDict(doc);
			var docType = GetDocumentType(doc);
			var deliveryType = GetDeliveryType(doc);
			var complaintType = ComplaintTypeUtils.GetComplaintType(docType, deliveryType);

			// The sender id and the sales organization are fixed literals; Receiver is the short
			// name of the transfer's source.
			var dto = new DeliveryComplaintDto
			{
				ControlRecord = new ControlRecordDto { SenderId = "FR" },
				Header = new DeliveryComplaintHeaderDto
				{
					ComplaintNumber = doc.Header.Number,
					SalesOrganization = "DC",
					DocumentDate = doc.Header.DocumentDate,
					Receiver = transferDto.Header.Source.ShortName,
					ComplaintType = complaintType.Type,
					Positions = GetPositions(doc, referenceDocs, complaintType)
				}
			};

			return dto;
		}

		private static DocumentType GetDocumentType(DocumentDto dto)
		{
			var docType = dto.Header.DocumentType;
			return new DocumentType
			{
				BaseType = docType.Type,
				SubType = docType.Subtype
			};
		}

		/// <summary>
		/// With zero or several delivery-type infos this falls back to Dry. Exactly one info is
		/// parsed case-insensitively as a DeliveryType name, so "dry" works. A null value becomes
		/// "", fails the parse and throws IncorrectDeliveryType.
		/// </summary>
		private static DeliveryType GetDeliveryType(DocumentDto dto)
		{
			var deliveryTypeInfos = dto.Infos
					.Where(i => i.Guid == DocumentInfoTypes.DeliveryType)
					.ToList();

			if(deliveryTypeInfos.Count != 1)
				return DeliveryType.Dry;

			var deliveryTypeString = deliveryTypeInfos.Single().Value ?? "";

			DeliveryType deliveryType;
			if(Enum.TryParse(deliveryTypeString, true, out deliveryType))
				return deliveryType;

			throw new HttpRuntimeException(IncorrectDeliveryType, deliveryTypeString);
		}

		private static List<DeliveryComplaintPositionDto> GetPositions(DocumentDto dto, IDictionary<string, DocumentHeaderDto> referenceDocs, ComplaintType complaintType)
		{
			// Read once for the whole document, so every position carries the same invoice number.
			// A missing source reference throws before any position is built.
			string invoiceNumber = GetSourceReferenceNumber(dto);
			return dto.Positions.Select(p =>
			{
				int? invoicePosNumber = GetInvoicePosNumber(p);
				return new DeliveryComplaintPositionDto
				{
					LineNumber = p.No,
					ArticleCode = GetSupplierProductIndex(p),
					Quantity = p.Quantity,
					ComplaintReason = complaintType.Reason,
					InvoiceNumber = invoiceNumber,
					InvoicePosition = invoicePosNumber,
					Remarks = GetUserRemarks(p)
				};
			}).ToList();
		}

		/// <summary>
		/// The first matching info wins. With no info the result is null, and
		/// ShouldSerializeInvoicePosition then leaves the element out. A value such as "1a" throws
		/// IncorrectInvoicePosNumber.
		/// </summary>
		private static int? GetInvoicePosNumber(PositionDto posDto)
		{
			var invoicePositionString = posDto.Infos.Where(i => i.Guid == DocumentPosInfoTypes.DeliveryImportExternalLineNumber).Select(i => i.Value).FirstOrDefault();
			if(invoicePositionString == null)
				return null;
			
			int result;
			if(!int.TryParse(invoicePositionString, out result))
				throw new HttpRuntimeException(IncorrectInvoicePosNumber, invoicePositionString);

			return result;
		}

		/// <summary>
		/// Each position needs exactly one SapIndex info; zero or two throw
		/// MissingSupplierProductIndex with the position number.
		/// </summary>
		private static string GetSupplierProductIndex(PositionDto posDto)
		{
			var supplierProductIndexes = posDto.Infos.Where(i => i.Guid == DocumentPosInfoTypes.SapIndex).ToList();
			if(supplierProductIndexes.Count != 1)
				throw new HttpRuntimeException(MissingSupplierProductIndex, posDto.No);

			return supplierProductIndexes.Single().Value;
		}

		/// <summary>
		/// Takes the first remarks info, or null when there is none.
		/// </summary>
		private static string GetUserRemarks(PositionDto posDto)
		{
			return posDto.Infos.Where(i => i.Guid == DocumentPosInfoTypes.DcDeliveryComplaintUserRemarks).Select(i => i.Value).FirstOrDefault();
		}

		/// <summary>
		/// The document header needs exactly one reference of type Source; that reference's number
		/// becomes every position's InvoiceNumber.
		/// </summary>
		private static string GetSourceReferenceNumber(DocumentDto docDto)
		{
			var sourceDocs = docDto.Header.ReferenceDocuments.Where(r => r.ReferenceType == ReferenceDocumentType.Source).ToList();

			if(sourceDocs.Count != 1)
				throw new HttpRuntimeException(MissingDocHeaderSourceReference);

			return sourceDocs.Single().ReferenceDocumentHeader.Number;
		}
	}
}
