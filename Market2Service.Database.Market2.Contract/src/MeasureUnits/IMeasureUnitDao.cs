/*
 * Data access for measure units: fetch one by id, all of them, or the first match of a filter.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Market2Service.Database.Market2.Contract.MeasureUnits
{
    public interface IMeasureUnitDao
    {
        MeasureUnit GetMeasureUnitById(ulong id);

        IEnumerable<MeasureUnit> GetAllMeasureUnits();

        MeasureUnit QueryFirstOrDefault(Expression<Func<MeasureUnit, bool>> filter);
    }
}
