/*
 * Plugs the documents service into the plugin host. The plugin gives the host one Autofac module.
 * That module maps POST requests on /documents/v1/document to DocumentsRestService. It also
 * registers the document dispatcher, the delivery-complaint processor and its REST client behind
 * their interfaces. The plugin declares three plugin dependencies and does nothing on activation
 * or deactivation.
 */
using System.Collections.Generic;
using Autofac;
using CentralaService.Documents.Contract.Config;
using CentralaService.DocumentsService.RestService;
using CentralaService.DocumentsService.Services;
using CentralaService.DocumentsService.SendDcDeliveryComplaints;
using CentralaService.DocumentsService.SendDcDeliveryComplaints.RestClient;
using CoreService.Bootstrap.Contract.Plugins;
using CoreService.RestServices;
using CoreService.Utils;
using Midetia.Server.Plugins;
using Midetia.Server.ServiceStack.Registrations;

namespace CentralaService.DocumentsService
{
	class DocumentsServiceModule : Module
	{
		protected override void Load(ContainerBuilder builder)
		{
			builder.RegisterServiceStackRestOperationsFor<DocumentsRestService>().Post<Dto.DocumentTransferDto>("/documents/v1/document");

			builder.RegisterType<Services.DocumentsService>()
				.As<IDocumentsService>();


			// Registered as IDocumentProcessor, so it reaches DocumentsService inside the
			// IEnumerable of processors; any further processor registered the same way joins the
			// dispatch.
			builder.RegisterType<DeliveryComplaintProcessor>()
				.As<IDocumentProcessor>();

			builder.RegisterType<DeliveryComplaintRestClient>()
				.As<IDeliveryComplaintRestClient>();
		}
	}

	[BusinessPlugin("DocumentsService")]
	[PluginDependency(typeof(CoreRestServicesPlugin))]
	[PluginDependency(typeof(CoreServicePlugin))]
	[PluginDependency(typeof(Documents.DocumentsPlugin))]
	public class DocumentsServicePlugin : IPlugin
	{
		public void Activate(ILifetimeScope scope)
		{
		}

		public void Deactivate(ILifetimeScope scope)
		{
		}

		public IEnumerable<Module> GetAutofacModules()
		{
			yield return new DocumentsServiceModule();
		}

		/// <summary>
		/// Returns true, so the host can activate this plugin whatever the configuration; each
		/// processor's Enabled flag decides whether it does any work.
		/// </summary>
		public bool CanActivate()
		{
			return true;
		}
	}
}
