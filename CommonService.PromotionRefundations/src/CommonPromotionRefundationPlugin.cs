/*
 * Registers the refund REST client with Autofac through a plugin whose working member is the
 * module it yields. That module maps RefundationRestClient to IRefundationRestClient, so consumers
 * resolving the interface get this client.
 */
using System.Collections.Generic;
using Autofac;
using CommonService.PromotionRefundations.Contract;
using CommonService.PromotionRefundations.Contract.Rest;
using CommonService.PromotionRefundations.Rest;
using CoreService.Utils.Contract.RestClient;
using Midetia.Server.Plugins;

namespace CommonService.PromotionRefundations
{
	internal class CommonPromotionRefundationsModule : Module
	{
		protected override void Load(ContainerBuilder builder)
		{
			// With Autofac's default lifetime, each resolve of IRefundationRestClient gets its own
			// instance.
			builder.RegisterType<RefundationRestClient>()
				.As<IRefundationRestClient>();
		}
	}

	public class CommonPromotionRefundationPlugin : IPlugin
	{
		/// <summary>
		/// Activation and deactivation do nothing; CanActivate returns true, so the plugin only
		/// contributes its module.
		/// </summary>
		public void Activate(ILifetimeScope scope)
		{

		}

		public void Deactivate(ILifetimeScope scope)
		{

		}

		public IEnumerable<Module> GetAutofacModules()
		{
			yield return new CommonPromotionRefundationsModule();
		}

		public bool CanActivate()
		{
			return true;
		}
	}
}
