/*
 * Caches the full list of delivery complaints for a calendar day. The list is loaded from the DAO
 * on the first request and kept until a fixed absolute expiry.
 */
using System;
using System.Collections.Generic;

using CentralaService.DcDeliveryComplaints.Db;
using CentralaService.DcDeliveryComplaints.Entities;
using CentralaService.Documents.Contract.Config;

using log4net;

using LazyCache;

namespace CentralaService.DcDeliveryComplaints.Statuses.Services
{
    internal class DeliveryComplaintsCache : IDeliveryComplaintsCache
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DeliveryComplaintsCache));

        private readonly TimeSpan _expirationDuration;
        private readonly IDeliveryComplaintDao _dao;
        private readonly IAppCache _appCache;

        public DeliveryComplaintsCache(DocumentsConfig config,
                                       IDeliveryComplaintDao dao,
                                       IAppCache appCache)
        {
            _expirationDuration = TimeSpan.FromSeconds(config.DcDeliveryComplaints.StatusesCache.DurationInSeconds);
            _dao = dao;
            _appCache = appCache;
        }

        public IList<DeliveryComplaint> GetComplaintsForDate(DateTime date)
        {
            // The key keeps only year, month and day, so two requests on the same day with
            // different times share one entry.
            var cacheKey = $"{typeof(DeliveryComplaintsCache).FullName}-{date:yyyy_MM_dd}";
            // Expiry is computed on every call but only takes effect when GetOrAdd creates a new
            // entry. With 300 seconds, a list loaded at 10:00 is dropped at 10:05, regardless of
            // later reads.
            var absoluteExpiration = DateTimeOffset.Now + _expirationDuration;

            return _appCache.GetOrAdd(cacheKey, () => DoGetComplaintsForDate(date), absoluteExpiration);
        }

        private IList<DeliveryComplaint> DoGetComplaintsForDate(DateTime date)
        {
            Logger.DebugFormat("Getting delivery complaints for date {0:yyyy-MM-dd}", date);
            return _dao.GetForDate(date);
        }
    }
}
