/*
 * Provides the periods together with their last import time, held in an app-wide cache for a
 * configured number of seconds. Each load reads the timestamp property at once but wraps the
 * period query in a Lazy. The list is therefore fetched only when a caller reads its Value, and
 * that result then stays with the cached entry.
 */
using System;
using System.Collections.Generic;
using CentralaService.Documents.Contract.Config;
using CentralaService.DcDeliveryComplaints.Entities;
using CentralaService.DcDeliveryComplaints.Db;
using log4net;
using LazyCache;
using CoreService.Utils.Contract.Extensions;
using CentralaService.DcDeliveryComplaints.SeasonalReturns.Dto;

namespace CentralaService.DcDeliveryComplaints.SeasonalReturns.Services
{
	internal class ProductPeriodsCache : IProductPeriodsCache
	{
		private static readonly ILog Logger = LogManager.GetLogger(typeof(ProductPeriodsCache));

		private readonly TimeSpan _expirationDuration;
		private readonly ISeasonalReturnPeriodDao _dao;
		private readonly ICsPropertyDao _propertyDao;
		private readonly IAppCache _appCache;

		public ProductPeriodsCache(DocumentsConfig config, ISeasonalReturnPeriodDao dao, ICsPropertyDao propertyDao, IAppCache appCache)
		{
			_expirationDuration = TimeSpan.FromSeconds(config.DcDeliveryComplaints.SeasonalReturnsCache.DurationInSeconds);
			_dao = dao;
			_propertyDao = propertyDao;
			_appCache = appCache;
		}

		public TimestampedPeriods GetTimestampedPeriods()
		{
			// A duration of zero or less turns caching off, so each call rereads the property.
			if (_expirationDuration <= TimeSpan.FromSeconds(0))
				return DoGetTimestampedProductPeriods();

			var cacheKey = typeof(ProductPeriodsCache).FullName;
			// Expiry is absolute from the moment the entry is added. With 300 seconds, an entry
			// added at 12:00 is dropped at 12:05 however often it is read.
			var expiration = DateTimeOffset.Now + _expirationDuration;
			var result = _appCache.GetOrAdd(cacheKey, DoGetTimestampedProductPeriods, expiration);
			return result;
		}

		private TimestampedPeriods DoGetTimestampedProductPeriods()
		{
			Logger.DebugFormat("Querying DB for seasonal return periods.");

			return new TimestampedPeriods
			{
				TimeStamp = GetLastUpdateTime(),
				ProductPeriods = new Lazy<IList<SeasonalReturnPeriod>>(() => _dao.GetProductPeriods())
			};
		}

		private DateTime GetLastUpdateTime()
		{
			var property = _propertyDao.GetProperty(CsProperties.LastImportTimeGuid);
			// With no value stored in the property yet, 2000-01-01 is used, so any later
			// If-Modified-Since date returns nothing.
			return property == null ? new DateTime(2000, 1, 1, 0, 0, 0) : property.ParseUsualDateTime();
		}
	}
}
