/*
 * Maps a measure-unit id to the unit name used by Perspectiv. On the first call it loads every
 * MeasureUnit row through the NHibernate session into a dictionary, and later calls reuse that
 * dictionary. A null id, an id not in the table, and a unit with no Perspectiv name each raise
 * ConfigurationErrorsException.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using CentralaService.Products.Contract.Entities;
using NHibernate.Linq;
using Spring.Data.NHibernate.Generic;
using Spring.Data.NHibernate.Generic.Support;

namespace CentralaService.PerspectivExport.Export
{
    public class CentralaMeasureUnitToPerspectivMeasureUnitConverter : HibernateDaoSupport,
        ICentralaMeasureUnitToPerspectivMeasureUnitConverter
    {
        /// <summary>
        /// Null until the first Convert call, and never reloaded after that, so units added or
        /// renamed later are not seen by this instance.
        /// </summary>
        private Dictionary<ulong?, string> _perspectivMeasureUnitDictionary;

        public CentralaMeasureUnitToPerspectivMeasureUnitConverter(HibernateTemplate hibernateTemplate)
        {
            HibernateTemplate = hibernateTemplate;
        }

        public string Convert(ulong? hqMeasureUnitId)
        {
            // The table is loaded before the argument is checked, so even a call with a null id
            // queries the database once.
            if (_perspectivMeasureUnitDictionary == null)
            {
                _perspectivMeasureUnitDictionary = GetMeasureUnitDictionary();
            }

            if (!hqMeasureUnitId.HasValue)
            {
                throw new ConfigurationErrorsException("Jednostka miary nie została przekazana");
            }

            if (!_perspectivMeasureUnitDictionary.ContainsKey(hqMeasureUnitId))
            {
                throw new ConfigurationErrorsException(
                    $"Jednostka miary '{hqMeasureUnitId}' nie istnieje w słowniku");
            }

            // A unit that exists in the table but has a null or empty PerspectivName counts as
            // unmapped.
            if (string.IsNullOrEmpty(_perspectivMeasureUnitDictionary[hqMeasureUnitId]))
            {
                throw new ConfigurationErrorsException(
                    $"Jednostka miary '{hqMeasureUnitId}' nie posiada zdefiniowanego mapowania na odpowiadającą jej jednostkę w systemie Perspectiv");
            }

            return _perspectivMeasureUnitDictionary[hqMeasureUnitId];
        }

        private Dictionary<ulong?, string> GetMeasureUnitDictionary()
        {
            return Session.Query<MeasureUnit>().ToDictionary(unit => unit.Id, unit => unit.PerspectivName);
        }
    }
}
