/*
 * Service-level access to measure units by id and as a cached list of all units.
 */
using Midetia.Server.Database;
using System.Collections.Generic;

namespace Market2Service.Database.Market2.Contract.MeasureUnits
{
    public interface IMeasureUnitService
    {
        MeasureUnit GetMeasureUnitById(ulong measureUnitId);

        IList<MeasureUnit> GetAllCachedMeasureUnit();
    }
}
