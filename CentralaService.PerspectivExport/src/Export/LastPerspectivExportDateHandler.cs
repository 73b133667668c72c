/*
 * Keeps three export progress timestamps (products, product groups, removed groups) as market
 * properties, each under a fixed sid. Reading parses the property text as a double and converts it
 * from Borland date-time form to DateTime. Writing does the reverse, then saves the same property
 * object. Each kind has its own getter and updater, so the progress of one kind never moves
 * another.
 */
using System;
using System.Globalization;
using CentralaService.BorlandTimeDate.Contract;
using CentralaService.Properties.Contract.Dao;
using CoreService.Utils.Contract;

namespace CentralaService.PerspectivExport.Export
{
    public class LastPerspectivExportDateHandler
    {
        private const string LastProductsExportDatePropertyGuid = "{A2678BF6-04A3-4A94-9DBF-C8C3651C155E}";
        private const string LastProductGroupsExportDatePropertyGuid = "{0E6C9912-0FD8-455E-A9F8-BC3393D657E3}";
        private const string LastRemovedGroupsExportDatePropertyGuid = "{32C80A52-8490-45AB-B716-31E225E814F7}";

        /// <summary>
        /// Each getter and the updater use the fetched property directly, so a row must exist for
        /// each sid, or a NullReferenceException follows.
        /// </summary>
        private readonly IPropertiesDao _propertiesDao;

        public LastPerspectivExportDateHandler(IPropertiesDao propertiesDao)
        {
            _propertiesDao = propertiesDao;
        }

        public DateTime GetLastProductsExportTime()
        {
            return BorlandTimeDateConversions.FromBorlandDateTime(
                StringUtils.ParseDouble(_propertiesDao.GetMarketPropertyBySid(LastProductsExportDatePropertyGuid)
                    .Value));
        }

        public DateTime GetLastProductGroupsExportTime()
        {
            return BorlandTimeDateConversions.FromBorlandDateTime(
                StringUtils.ParseDouble(_propertiesDao.GetMarketPropertyBySid(LastProductGroupsExportDatePropertyGuid)
                    .Value));
        }

        public DateTime GetLastRemovedGroupsExportTime()
        {
            return BorlandTimeDateConversions.FromBorlandDateTime(
                StringUtils.ParseDouble(_propertiesDao.GetMarketPropertyBySid(LastRemovedGroupsExportDatePropertyGuid)
                    .Value));
        }


        public void UpdateProductsExportTime(DateTime dateTime)
        {
            UpdateExportTime(dateTime, LastProductsExportDatePropertyGuid);
        }

        public void UpdateProductGroupsExportTime(DateTime dateTime)
        {
            UpdateExportTime(dateTime, LastProductGroupsExportDatePropertyGuid);
        }

        public void UpdateRemovedGroupsExportTime(DateTime dateTime)
        {
            UpdateExportTime(dateTime, LastRemovedGroupsExportDatePropertyGuid);
        }

        private void UpdateExportTime(DateTime dateTime, string propertyGuid)
        {
            var property = _propertiesDao.GetMarketPropertyBySid(propertyGuid);
            // The invariant culture makes the decimal separator always '.', which the Contains
            // check below relies on.
            var value = BorlandTimeDateConversions.ToBorlandDateTime(dateTime)
                .ToString(CultureInfo.InvariantCulture);
            // Zeros are trimmed only after a decimal point: "43830.50" becomes "43830.5", while
            // "43830" is kept as it is and does not lose its integer zero.
            property.Value = value.Contains(".") ? value.TrimEnd('0') : value;
            _propertiesDao.SaveOrUpdate(property);
        }
    }
}
