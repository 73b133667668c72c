using System;
using System.Collections.Generic;
using Autofac;
using Autofac.Builder;

namespace Midetia.Server.Configuration
{
    public static class ConfigurationExtensions
    {
        /// <summary>
        /// Uses the given configuration key when supplying a parameter. The type of parameter to supply will be the same as parameter we are trying to resolve
        /// <para>IMPORTANT:
        /// </para>
        /// <para>Before calling this method
        /// </para>
        /// <para>1. Create a class that implements IPluginConfiguration interface
        /// </para>
        /// <para>2. Implement parameterless constructor which comunicates with ConfigurationManager in order to get an appropriate section from config file
        /// </para>
        /// <para>
        /// 3.Register your implementation with container. For every configuration section in *.config file you should implement unique IPluginConfiguration
        ///interface.
        /// </para>
        /// </summary>
        public static IRegistrationBuilder<TService, TActivationData, TRegistrationStyle> WithParameterFromConfiguration<TService, TActivationData, TRegistrationStyle, TParamType>(
            this IRegistrationBuilder<TService, TActivationData, TRegistrationStyle> builder,
            TParamType defaultParameterType,
            string configurationKey) where TActivationData : ReflectionActivatorData
        {
            // The key is recorded with no plugin name. This must happen before the command line is
            // parsed, or the key gets no command-line option.
            ConfigurationParameterMetadataRepository.Add(null, configurationKey);
            // Matches on the parameter type alone, so every constructor parameter of type
            // TParamType gets this same key's value.
            return builder.WithParameter((info, context) => info.ParameterType == typeof(TParamType),
                (info, context) => context.Resolve<IConfiguration>().GetValue<TParamType>(configurationKey));
        }

        /// <summary>
        /// Uses the given configuration key and a parameter name when supplying a parameter. The type of parameter to supply will be the same as parameter we are trying to resolve
        /// <para>IMPORTANT:
        /// </para>
        /// <para>Before calling this method
        /// </para>
        /// <para>1. Create a class that implements IPluginConfiguration interface
        /// </para>
        /// <para>2. Implement parameterless constructor which comunicates with ConfigurationManager in order to get an appropriate section from config file
        /// </para>
        /// <para>
        /// 3.Register your implementation with container. For every configuration section in *.config file you should implement unique IPluginConfiguration
        ///interface.
        /// </para>
        /// </summary>
        public static IRegistrationBuilder<TService, TActivationData, TRegistrationStyle> WithParameterFromConfiguration<TService, TActivationData, TRegistrationStyle, TParamType>(
            this IRegistrationBuilder<TService, TActivationData, TRegistrationStyle> builder,
            TParamType defaultParameterType,
            string configurationKey,
            string parameterName) where TActivationData : ReflectionActivatorData
        {
            ConfigurationParameterMetadataRepository.Add(null, configurationKey);
            // Matches on the parameter name alone; a matching parameter of another type is still
            // given a TParamType value.
            return builder.WithParameter((info, context) => info.Name == parameterName,
                (info, context) => context.Resolve<IConfiguration>().GetValue<TParamType>(configurationKey));
        }

        /// <summary>
        /// Uses the given configuration key and a parameter name when supplying a parameter. The type of parameter to supply will be the same as parameter we are trying to resolve
        /// converter function will be used transform retrieved value.
        /// <para>IMPORTANT:
        /// </para>
        /// <para>Before calling this method
        /// </para>
        /// <para>1. Create a class that implements IPluginConfiguration interface
        /// </para>
        /// <para>2. Implement parameterless constructor which comunicates with ConfigurationManager in order to get an appropriate section from config file
        /// </para>
        /// <para>
        /// 3.Register your implementation with container. For every configuration section in *.config file you should implement unique IPluginConfiguration
        ///interface.
        /// </para>
        /// </summary>
        public static IRegistrationBuilder<TService, TActivationData, TRegistrationStyle> WithParameterFromConfiguration<TService, TActivationData, TRegistrationStyle, TParamType, TConfigValueType>(
            this IRegistrationBuilder<TService, TActivationData, TRegistrationStyle> builder,
            TParamType defaultParameterType,
            string configurationKey,
            string parameterName,
            Func<TConfigValueType, TParamType> valueFromConfigurationConverter) where TActivationData : ReflectionActivatorData
        {
            ConfigurationParameterMetadataRepository.Add(null, configurationKey);
            // The stored value is read as TConfigValueType and then passed through the converter,
            // so the converter sees the value only after that type conversion.
            return builder.WithParameter((info, context) => info.Name == parameterName,
                (info, context) => valueFromConfigurationConverter(context.Resolve<IConfiguration>().GetValue<TConfigValueType>(configurationKey)));
        }

        /// <summary>
        /// Supplies an IList of TParamType to every constructor parameter of that list type.
        /// </summary>
        public static IRegistrationBuilder<TService, TActivationData, TRegistrationStyle> WithListOfParametersFromConfiguration<TService, TActivationData, TRegistrationStyle, TParamType>(
            this IRegistrationBuilder<TService, TActivationData, TRegistrationStyle> builder,
            TParamType defaultParameterType,
            string configurationKey) where TActivationData : ReflectionActivatorData
        {
            // The value is looked up only when the component is resolved, while the key is
            // recorded now, at registration.
            ConfigurationParameterMetadataRepository.Add(null, configurationKey);
            return builder.WithParameter((info, context) => info.ParameterType == typeof(IList<TParamType>),
                (info, context) => context.Resolve<IConfiguration>().GetValueList<TParamType>(configurationKey));
        }

        public static IRegistrationBuilder<TService, TActivationData, TRegistrationStyle> WithListOfParametersFromConfiguration<TService, TActivationData, TRegistrationStyle, TParamType>(
            this IRegistrationBuilder<TService, TActivationData, TRegistrationStyle> builder,
            TParamType defaultParameterType,
            string configurationKey,
            string parameterName) where TActivationData : ReflectionActivatorData
        {
            ConfigurationParameterMetadataRepository.Add(null, configurationKey);
            return builder.WithParameter((info, context) => info.Name == parameterName,
                (info, context) => context.Resolve<IConfiguration>().GetValueList<TParamType>(configurationKey));
        }
    }
}
