/*
 * Adds a container extension that binds a configuration section to an interface through a
 * generated wrapper.
 */
using Autofac;
using Autofac.Builder;
using CentralaService.ExtendedConfiguration.Config;
using CoreService.Utils.Contract.Config;

namespace CentralaService.ExtendedConfiguration.Registration
{
    public static class ConfigurationSectionRegistration
    {
        public static IRegistrationBuilder<TConfigurationSectionInterface, SimpleActivatorData, SingleRegistrationStyle>
            RegisterConfigurationSection<TConfigurationSectionInterface, TConfigurationSection>(this ContainerBuilder builder, string sectionName)
            where TConfigurationSection : class
        {
            // The section is read while registering, so a missing section fails when the container
            // is built.
            builder.RegisterInstance<TConfigurationSection>(CentralaServiceConfiguratioSection<TConfigurationSection>.GetConfig(sectionName))
                .As<TConfigurationSection>()
                .SingleInstance();

            // The wrapper is built on the first resolve of the interface and then shared, so its
            // variables are expanded once.
            return builder.Register(c => c.Resolve<ConfigWrapperCreator<TConfigurationSectionInterface, TConfigurationSection>>().GetWrapper())
                .As<TConfigurationSectionInterface>()
                .SingleInstance();
        }
    }
}
