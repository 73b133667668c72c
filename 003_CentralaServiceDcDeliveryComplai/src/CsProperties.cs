using CentralaService.Documents;
using CentralaService.Upgrades;
using CoreService.RestServices;
using CentralaService.Database.Oracle;
using Autofac;
using CoreService.Bootstrap.Contract.Plugins;
using Midetia.Server.Plugins;
using CentralaService.DcDeliveryComplaints.Statuses;
using CentralaService.DcDeliveryComplaints.SeasonalReturns;

namespace CentralaService.DcDeliveryComplaints
{
    public class CsProperties
    {
        public const string LastImportTimeGuid = "{D31B7FCA-D7EB-4ACB-BEFA-4671AF90974C}";
    }
}
