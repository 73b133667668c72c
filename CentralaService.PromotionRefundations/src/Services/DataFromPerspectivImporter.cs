/*
 * Imports promotion refunds from a REST service into the database as a producer-consumer pipeline.
 * One request is built for each store of the home headquarters. It starts from the store's newest
 * stored refund time or, failing that, its first financial record date. Stores with neither are
 * skipped. Stores are queried in parallel up to the configured degree, and each response goes into
 * a blocking collection. A single consumer task drains that collection and saves one store at a
 * time. Marking the collection complete after every query has finished is what ends the consumer's
 * loop.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CentralaService.Companies.Contract.Dao;
using CentralaService.Companies.Contract.Entities;
using CentralaService.Companies.Contract.Enum;
using CentralaService.PromotionRefundations.Dao;
using CommonService.PromotionRefundations.Contract.Rest;
using CoreService.Utils.Contract.Quartz;
using log4net;
using NHibernate;

namespace CentralaService.PromotionRefundations.Services
{
    public class DataFromPerspectivImporter : ICoreTask
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DataFromPerspectivImporter));

        /// <summary>
        /// Created once per instance. After CompleteAdding it accepts no more items, so each Run
        /// needs a fresh instance.
        /// </summary>
        private readonly BlockingCollection<RefundsResponse> _refunds;
        private readonly IPromotionRefundationDao _promotionRefundationDao;
        private readonly IStoreFinancialRecordDao _saleDao;
        private readonly ICompaniesDao _companyDao;
        private readonly Func<IRefundationRestClient> _createRefundRestClient;
        private readonly int _parallelismDegree;

        public DataFromPerspectivImporter(
            IPromotionRefundationDao promotionRefundationDao,
            IStoreFinancialRecordDao saleDao,
            ICompaniesDao companyDao,
            IPromotionRefundationConfig refundConfig,
            Func<IRefundationRestClient> createRefundRestClient)
        {
            _parallelismDegree = refundConfig.DegreeOfParallelism;
            _promotionRefundationDao = promotionRefundationDao;
            _saleDao = saleDao;
            _companyDao = companyDao;
            _createRefundRestClient = createRefundRestClient;
            _refunds = new BlockingCollection<RefundsResponse>();
        }

        public void Run()
        {
            var storesWithRefundsSince = GetStoresToQuery();

            var queryStoresTask = QueryStores(storesWithRefundsSince);
            var saveRefundsTask = Task.Run(() => SaveRefunds());

            // Errors for a single store are caught and logged during querying, so this wait
            // throws, as an AggregateException, mainly for failures while saving or while
            // preparing the requests.
            Task.WaitAll(queryStoresTask, saveRefundsTask);
        }

        private IList<RefundsRequest> GetStoresToQuery()
        {
            var lastRefunds = _promotionRefundationDao.GetLastPromotionRefundationTimePerStore();
            var hqId = _companyDao.GetHomeHq().Id.Value;
            // A store found in the dictionary starts from its newest stored modification time. A
            // store not found falls back to its first financial record date. A store with neither
            // gets null and is dropped by the Where below.
            return _companyDao.GetCompanies(c => c.Headquarter.Id == hqId && c.Type == CompanyType.Store)
                .Select(x =>
                    new
                    {
                        Store = x,
                        RefundsSince = DetermineLastModificationTime(x, GetIfExists(lastRefunds, x.Id.Value))
                    })
                .Where(x => x.RefundsSince != null)
                .Select(x => new RefundsRequest {Store = x.Store, RefundsSince = x.RefundsSince.Value})
                .ToList();
        }

        private DateTime? GetIfExists(IDictionary<ulong, DateTime> dates, ulong key)
        {
            if (dates.TryGetValue(key, out var val))
            {
                return val;
            }

            return null;
        }

        private async Task QueryStores(IList<RefundsRequest> requests)
        {
            try
            {
                await Task.Run(()=>QueryStoresParallel(requests));
            }
            finally
            {
                // Running this in finally ensures the consumer's GetConsumingEnumerable ends even
                // if the parallel loop throws; without it the consumer would block forever.
                _refunds.CompleteAdding();
            }
        }

        private void QueryStoresParallel(IList<RefundsRequest> requests)
        {
            var options = new ParallelOptions {MaxDegreeOfParallelism = _parallelismDegree};
            // A degree of -1 means no limit, while 0 makes ParallelOptions throw
            // ArgumentOutOfRangeException.
            Parallel.ForEach(requests, options, GetRefundsForStore);
        }

        private void GetRefundsForStore(RefundsRequest request)
        {
            try
            {
                // Each store gets its own client, created inside the try. A store whose query
                // fails adds nothing, so its newest stored time does not advance and the next run
                // asks again from the same point.
                var refundClient = _createRefundRestClient();
                var refunds = refundClient.QueryRefunds(request.RefundsSince, request.Store.CompanyNumber.ToString());
                _refunds.Add(new RefundsResponse {Refunds = refunds.Refunds, StoreId = request.Store.Id.Value});
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }
        
        private DateTime? DetermineLastModificationTime(Company store, DateTime? lastRefundTime)
        {
            // Only stores without stored refunds cost an extra query against the financial table.
            var lastDate = lastRefundTime ?? _saleDao.GetFirstRecordDate(store.CompanyNumber.Value);
            if (lastDate == null)
                Logger.Warn($"Store {store.CompanyNumber} has no records in tables promotion_refundation"
                            + " and daneFinSklep. Skipped REST query for refundations.");
            return lastDate;
        }

        private void SaveRefunds()
        {
            Logger.Debug("Starting saving refunds");
            // Blocks until an item arrives or adding is complete, and saves run on this single
            // thread one after another.
            foreach (var refundations in _refunds.GetConsumingEnumerable())
            {
                SaveRefundsForStore(refundations);
            }

            Logger.Debug("Finished saving refunds");
        }

        private void SaveRefundsForStore(RefundsResponse response)
        {
            Logger.Debug($"Saving refunds for store ID {response.StoreId}");
            // Saves a store's refunds in the order of the DTO's ModificationTime values.
            foreach (var refund in response.Refunds.OrderBy(r => r.ModificationTime))
            {
                _promotionRefundationDao.SavePromotionRefundations(refund.ToDatabaseEntityMap(response.StoreId));
            }
        }

        /// <summary>
        /// Both structs only carry data between the query and save stages.
        /// </summary>
        private struct RefundsRequest
        {
            public Company Store { get; set; }
            public DateTime RefundsSince { get; set; }
        }

        private struct RefundsResponse
        {
            public IList<RefundDto> Refunds { get; set; }
            public ulong StoreId { get; set; }
        }
    }
}
