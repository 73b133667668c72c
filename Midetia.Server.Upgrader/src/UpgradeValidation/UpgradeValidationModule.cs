/*
 * Autofac module that registers the upgrade validator and a file-based upgrade info provider, both
 * as single instances, plus a fallback approval strategy. The provider scans the assemblies
 * matched by the mask passed to the constructor.
 */
using Autofac;
using log4net;

namespace Midetia.Server.Upgrader.UpgradeValidation
{
    public class UpgradeValidationModule : Module
    {
        private readonly string upgradeFileMask;
        
        public UpgradeValidationModule(string upgradeFileMask)
        {
            this.upgradeFileMask = upgradeFileMask;
        }

        #region Overrides of Module

        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<UpgradeValidator>()
                .WithParameter(new TypedParameter(typeof(ILog), LogManager.GetLogger(typeof(UpgradeValidator))))
                .SingleInstance()
                .As<IUpgradeValidator>();

            builder.RegisterType<FileUpgradeInfoProvider>()
                .WithParameter("upgradeFileMask", upgradeFileMask)
                .SingleInstance()
                .As<IOrderedUpgradeInfoProvider>();

            // PreserveExistingDefaults keeps any approval strategy registered earlier as the one
            // that resolves. This always-approving strategy is used only when no other is
            // registered.
            builder.RegisterType<AlwaysApprovingValidationApprovalStrategy>()
                   .PreserveExistingDefaults()
                   .As<IUpgradeValidationApprovalStrategy>();
        }

        #endregion
    }
}
