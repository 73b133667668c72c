/*
 * Looks up one delivery complaint by store, number and date and turns it into the read response.
 * When the configured cache duration is positive, it filters the cached list for the requested
 * day. Otherwise it asks the DAO by store and number and discards a match whose date differs. A
 * missing complaint still yields a response, carrying the store name and a null document.
 */
using System.Linq;

using CentralaService.DcDeliveryComplaints.Db;
using CentralaService.DcDeliveryComplaints.Entities;
using CentralaService.DcDeliveryComplaints.Statuses.Dto;
using CentralaService.DcDeliveryComplaints.Statuses.RestService;
using CentralaService.Documents.Contract.Config;

using log4net;

namespace CentralaService.DcDeliveryComplaints.Statuses.Services
{
    internal class GetStatusesService : IGetStatusesService
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(GetStatusesService));

        private readonly bool _cachingEnabled;
        private readonly IDeliveryComplaintDao _dao;
        private readonly IDeliveryComplaintsCache _cache;

        public GetStatusesService(DocumentsConfig config,
                                  IDeliveryComplaintDao dao,
                                  IDeliveryComplaintsCache cache)
        {
            // A DurationInSeconds of zero or less switches the cache path off entirely, so the DAO
            // is queried on every request.
            _cachingEnabled = config.DcDeliveryComplaints.StatusesCache.DurationInSeconds > 0;
            _dao = dao;
            _cache = cache;
        }

        public GetStatusesResponseDto GetStatuses(GetStatusesRequest request)
        {
            var complaint = _cachingEnabled ? GetComplaintWithCache(request) : GetComplaintWithoutCache(request);

            return new GetStatusesResponseDto
                       {
                           StoreShortName = request.StoreShortName,
                           Document = ComplaintToDto(complaint)
                       };
        }

        private DeliveryComplaint GetComplaintWithCache(GetStatusesRequest request)
        {
            var complaintsForDate = _cache.GetComplaintsForDate(request.DocumentDate);

            // SingleOrDefault returns null when nothing matches, and throws if the day's list
            // holds two complaints with the same store and number.
            return complaintsForDate.SingleOrDefault(
                complaint => complaint.StoreShortName == request.StoreShortName
                             && complaint.DocumentNumber == request.DocumentNumber);
        }

        private DeliveryComplaint GetComplaintWithoutCache(GetStatusesRequest request)
        {
            var complaint = _dao.Get(request.StoreShortName, request.DocumentNumber);
            if (complaint == null)
            {
                return null;
            }

            // Get receives no date, so a complaint found under another date is rejected here and
            // treated as not found.
            if (complaint.DocumentDate != request.DocumentDate)
            {
                Logger.WarnFormat("Delivery complaint number {0} for store {1} has document date {2} " +
                            "which is different than request date {3}; document will not be returned",
                            complaint.DocumentNumber, complaint.StoreShortName, complaint.DocumentDate, request.DocumentDate);

                return null;
            }

            return complaint;
        }

        private static GetStatusesDocumentDto ComplaintToDto(DeliveryComplaint complaint)
        {
            if (complaint == null)
            {
                return null;
            }

            // Positions are mapped one to one in stored order; a complaint with no positions gives
            // an empty list.
            return new GetStatusesDocumentDto
                       {
                           Number = complaint.DocumentNumber,
                           Status = complaint.Status,
                           Positions = complaint.Positions.Select(pos => new GetStatusesPositionDto
                                           {
                                               No = pos.PositionNumber,
                                               SupplierArticleCode = pos.SupplierArticleCode,
                                               Status = pos.Status,
                                               Info = pos.Info
                                           }).ToList()
                       };
        }
    }
}
