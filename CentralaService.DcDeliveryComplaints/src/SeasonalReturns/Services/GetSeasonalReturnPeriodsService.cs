/*
 * Serves the periods read from the cache. It returns null when the given date is at or after the
 * stored timestamp, and otherwise maps each entity to a ProductPeriodDto and returns that list
 * with the timestamp as LastModified.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CentralaService.DcDeliveryComplaints.Entities;
using CentralaService.DcDeliveryComplaints.SeasonalReturns.Dto;

namespace CentralaService.DcDeliveryComplaints.SeasonalReturns.Services
{
	internal class GetSeasonalReturnPeriodsService : IGetSeasonalReturnPeriodsService
	{
		private readonly IProductPeriodsCache _cache;

		public GetSeasonalReturnPeriodsService(IProductPeriodsCache cache)
		{
			_cache = cache;
		}

		public GetSeasonalReturnPeriodsResult GetSeasonalReturnPeriods(DateTime? ifModifiedSince)
		{
			var timestampedPeriods = _cache.GetTimestampedPeriods();

			// Equal counts as unchanged: with a timestamp of 10:00 and ifModifiedSince of 10:00,
			// the result is null. A null ifModifiedSince always returns data.
			if (ifModifiedSince != null && timestampedPeriods.TimeStamp <= ifModifiedSince)
				return null;

			// Reading Value is what runs the lazy DAO query, so the early return above skips
			// loading the list.
			var dto = PeriodsToDto(timestampedPeriods.ProductPeriods.Value);

			return new GetSeasonalReturnPeriodsResult
			{
				Dto = dto,
				LastModified = timestampedPeriods.TimeStamp,
			};
		}

		private static SeasonalReturnPeriodsDto PeriodsToDto(IList<SeasonalReturnPeriod> periods)
		{
			return new SeasonalReturnPeriodsDto
			{
				Products = periods
					.Select(pos => new ProductPeriodDto
					{
						SupplierArticleCode = pos.SupplierArticleCode,
						Stand = pos.Stand,
						BeginDate = pos.BeginDate,
						EndDate = pos.EndDate
					}).ToList()
			};
		}
	}
}
