/*
 * Contract for listing removed product groups, each identified by a hierarchy index, recorded
 * after a given time.
 */
using CentralaService.Products.Contract.Entities;
using System;
using System.Collections.Generic;

namespace CentralaService.Products.Contract.Dao
{
    public interface IRemovedGroupDao
    {
        IEnumerable<RemovedGroup> GetRemovedGroupsAfterTime(DateTime borlandTime);

    }
}
