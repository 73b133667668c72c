/*
 * Registers the plugin's types in Autofac: the configuration section under the name
 * "CentralaService.PerspectivExport", the exporter, the job, the REST senders and their helpers.
 * The measure-unit converter, the PKWiU validator and the feature-class cache are single
 * instances, so the converter's dictionary and the cache are shared for the container's whole
 * lifetime. The other types use Autofac's default of a new instance for each resolution.
 */
using Autofac;
using CentralaService.ExtendedConfiguration.Registration;
using CentralaService.PerspectivExport.Configuration;
using CentralaService.PerspectivExport.Contract.Configuration;
using CentralaService.PerspectivExport.Contract.Export;
using CentralaService.PerspectivExport.Export;
using CentralaService.PerspectivExport.Export.DataByRestSenders;
using CentralaService.PerspectivExport.Export.Tools;
using CentralaService.PerspectivExport.Job;
using CoreService.Database;

namespace CentralaService.PerspectivExport
{
    public class PerspectivExportModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterConfigurationSection<IPerspectivExportConfigurationSection,
                PerspectivExportConfigurationSection>("CentralaService.PerspectivExport");

            // Registered under the interface so that it is included in the exporter collection the
            // job receives.
            builder.RegisterType<ProductDataToPerspectivExporter>().As<IDataToPerspectivExporter>(); 
            builder.RegisterType<ExportProductsToPerspectivJob>(); 

            //Dao
            builder.RegisterType<LastPerspectivExportDateHandler>();

            //Utils
            builder.RegisterType<ProductEntityToProductDtoConverter>();

            //senders
            builder.RegisterType<PerspectivRestProductModificationDataSender>();
            builder.RegisterType<PerspectivRestProductGroupsDataSender>();
            builder.RegisterType<PerspectivRestProductToGroupAssociationSender>();
            builder.RegisterType<PerspectivRestDeleteProductGroupDataSender>();

            //Dao
            builder.RegisterDao<CentralaMeasureUnitToPerspectivMeasureUnitConverter>()
                .As<ICentralaMeasureUnitToPerspectivMeasureUnitConverter>().SingleInstance();

            //API
            builder.RegisterType<RestPerspectiveClient>();

            builder.RegisterType<PkwiuValidator>().As<IPkwiuValidator>().SingleInstance();
            builder.RegisterType<ExportedProductFeatureClassesCache>().As<IExportedProductFeatureClassesCache>().SingleInstance();
        }
    }
}
