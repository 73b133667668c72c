/*
 * Registers the wrapper creator for any type pair, the dynamic module provider and the homestore
 * expander as single instances, so one module and one cached homestore lookup are shared.
 */
using Autofac;
using CentralaService.ExtendedConfiguration.Config;
using CentralaService.ExtendedConfiguration.Expanders;
using CoreService.Utils.Contract.Config;

namespace CentralaService.ExtendedConfiguration
{
    internal class ExtendedConfigurationModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterGeneric(typeof(ConfigWrapperCreator<,>)).SingleInstance();
            builder.RegisterType<DynamicModuleProvider>().SingleInstance();
            builder.RegisterType<HomestoreVariablesExpander>().As<IVariableTypeExpander>().SingleInstance();
        }
    }
}
