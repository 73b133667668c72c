/*
 * Maps a document type to the complaint type number and reason code sent to the receiving system;
 * for hidden defects the delivery type is also used. The checks run in order and the first match
 * wins. A type that none of them match throws HttpRuntimeException with UnknownDocumentType.
 */
using CommonService.Documents.Contract;
using CoreService.Utils.Contract.Exceptions;
using static CentralaService.DocumentsService.Exceptions.DocumentsServiceErrors;

namespace CentralaService.DocumentsService.SendDcDeliveryComplaints
{
	/// <summary>
	/// Holds two values for the outgoing message: Type goes into the header's ComplaintType and
	/// Reason into every position's ComplaintReason.
	/// </summary>
	struct ComplaintType
	{
		public int Type { get; set; }
		public string Reason { get; set; }
	}

	static class ComplaintTypeUtils
	{
		public static ComplaintType GetComplaintType(DocumentType documentType, DeliveryType deliveryType)
		{
			if(documentType.Equals(DocumentTypes.DcDeliveryComplaint_LackOfProducts))
				return new ComplaintType { Type = 1, Reason = "700" };

			if(documentType.Equals(DocumentTypes.DcDeliveryComplaint_SurplusInvoicing))
				return new ComplaintType { Type = 3, Reason = "603" };

			if(documentType.Equals(DocumentTypes.DcDeliveryComplaint_SurplusReturn))
				return new ComplaintType { Type = 3, Reason = "3C" };

			if(documentType.Equals(DocumentTypes.DcDeliveryComplaint_UnorderedProducts))
				return new ComplaintType { Type = 1, Reason = "6010" };

			if(documentType.Equals(DocumentTypes.DcDeliveryComplaint_ShortExpirationDateReturn))
				return new ComplaintType { Type = 1, Reason = "101" };

			if(documentType.Equals(DocumentTypes.DcDeliveryComplaint_DamageProducts))
				return new ComplaintType { Type = 1, Reason = "503" };

			if(documentType.Equals(DocumentTypes.DcDeliveryComplaint_SeasonalReturn))
				return new ComplaintType { Type = 1, Reason = "206" };

			// Only hidden defects depend on delivery type: Dry gives "A25" and any other
			// DeliveryType value gives "A14". The converter also passes Dry when the document
			// carries no single delivery-type info.
			if(documentType.Equals(DocumentTypes.DcDeliveryComplaint_HiddenDefect))
			{
				if(deliveryType == DeliveryType.Dry)
					return new ComplaintType { Type = 1, Reason = "A25" };
				else
					return new ComplaintType { Type = 1, Reason = "A14" };
			}

			if(documentType.Equals(DocumentTypes.DcDeliveryComplaint_WithdrawnProducts))
				return new ComplaintType { Type = 1, Reason = "A15" };

			if(documentType.Equals(DocumentTypes.DcDeliveryComplaint_ExpiredProducts))
				return new ComplaintType { Type = 1, Reason = "A23" };

			if(documentType.Equals(DocumentTypes.DcDeliveryComplaint_UnapprovedOrder))
				return new ComplaintType { Type = 1, Reason = "6028" };

			if(documentType.Equals(DocumentTypes.DcDeliveryComplaint_Other))
				return new ComplaintType { Type = 1, Reason = "A19" };

			// CanProcess checks only the base type, so a complaint with an unlisted subtype ends
			// up here and fails the whole Process call before anything is sent.
			throw new HttpRuntimeException(UnknownDocumentType, documentType);
		}
	}
}
