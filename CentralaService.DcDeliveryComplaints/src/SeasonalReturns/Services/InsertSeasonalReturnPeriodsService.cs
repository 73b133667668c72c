/*
 * Replaces the stored seasonal return periods with a new list inside one transaction. A request
 * whose products match the stored ones, ignoring order, changes nothing. Otherwise all rows are
 * deleted, the new list is saved, and the last import time property is set to the given date,
 * which the read cache reports as its timestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CentralaService.DcDeliveryComplaints.Db;
using CentralaService.DcDeliveryComplaints.Entities;
using CentralaService.DcDeliveryComplaints.SeasonalReturns.Dto;
using Midetia.Server.Database.Transactions;
using Spring.Transaction;
using CoreService.Database;
using CoreService.Utils.Contract.Extensions;

namespace CentralaService.DcDeliveryComplaints.SeasonalReturns.Services
{
	internal class InsertSeasonalReturnPeriodsService : TransactionalService, IInsertSeasonalReturnPeriodsService
	{
		private readonly ISeasonalReturnPeriodDao _periodDao;
		private readonly ICsPropertyDao _propertyDao;

		public InsertSeasonalReturnPeriodsService(ISeasonalReturnPeriodDao periodDao, ICsPropertyDao propertyDao, IPlatformTransactionManager platformTransactionManager)
			: base(platformTransactionManager)
		{
			_periodDao = periodDao;
			_propertyDao = propertyDao;
		}

		/// <summary>
		/// The property row is locked first (NOWAIT), so a concurrent PUT fails at once instead of
		/// running alongside, and the comparison is against committed periods.
		/// </summary>
		[Transaction]
		public virtual void InsertSeasonalReturnPeriods(DateTime date, SeasonalReturnPeriodsDto request)
		{
			_propertyDao.GetPropertyWithLock(CsProperties.LastImportTimeGuid);

			if (!HaveSeasonalReturnPeriodsChanged(request))
				return;

			// Delete then save is a full replace, not a merge, so an empty Products list leaves no
			// periods stored.
			_periodDao.DeleteAllProductPeriods();
			_periodDao.SaveProductPeriods(DtoToPeriods(request));
			// The date is written only when the data changed, so a repeated identical PUT gives
			// readers no newer timestamp.
			_propertyDao.UpdateProperty(CsProperties.LastImportTimeGuid, date.FormatUsualDateTime());
		}

		private bool HaveSeasonalReturnPeriodsChanged(SeasonalReturnPeriodsDto request)
		{
			// Both sides are sorted before SequenceEqual, so the order in the request does not
			// matter. This relies on ProductPeriodDto's own ordering and equality, and duplicates
			// count: a list of [A, A] differs from [A].
			return !_periodDao.GetProductPeriods()
				.Select(x => new ProductPeriodDto { SupplierArticleCode = x.SupplierArticleCode, Stand = x.Stand, BeginDate = x.BeginDate, EndDate = x.EndDate })
				.OrderBy(x => x).SequenceEqual(request.Products.OrderBy(x => x));
		}

		/// <summary>
		/// Copies each DTO field one to one into a new entity, in request order.
		/// </summary>
		private static IList<SeasonalReturnPeriod> DtoToPeriods(SeasonalReturnPeriodsDto dto)
		{
			return dto.Products
				.Select(pos => new SeasonalReturnPeriod
				{
					SupplierArticleCode = pos.SupplierArticleCode,
					Stand = pos.Stand,
					BeginDate = pos.BeginDate,
					EndDate = pos.EndDate
				}).ToList();
		}
	}
}
