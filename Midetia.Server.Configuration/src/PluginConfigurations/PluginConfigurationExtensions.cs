/*
 * Extension methods that add Autofac constructor parameters whose values come from a plugin's
 * configuration. Each method builds two delegates and passes both to WithParameter: a predicate
 * that picks the target parameter, by name or by exact type, and a getter that resolves
 * IPluginConfiguration<TPlugin> from the component context and reads a key, a list or a section.
 * The key-based methods also record the plugin name and key in
 * ConfigurationParameterMetadataRepository while the registration is being built; the
 * section-based ones do not. Configuration is read only when the component is activated, so
 * IPluginConfiguration<TPlugin> must be registered by then.
 */
namespace Midetia.Server.Configuration.PluginConfigurations
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Linq;
    using System.Reflection;
    using Autofac;
    using Autofac.Builder;
    using Midetia.Server.Plugins;

    public static class PluginConfigurationExtensions
    {
        #region PluginConfigParameterFromKey
        /// <summary>
        /// Supplies the parameter named parameterName with the single value under configurationKey,
        /// read through GetValue&lt;TParamType&gt;. The plugin and defaultValue arguments are not
        /// read in the body; their types let the compiler infer TPlugin and TParamType.
        /// </summary>
        public static IRegistrationBuilder<TService, TActivationData, TRegistrationStyle>
            WithParameterFromPluginConfiguration<TService, TActivationData, TRegistrationStyle, TParamType, TPlugin>(
            this IRegistrationBuilder<TService, TActivationData, TRegistrationStyle> builder,
            TPlugin plugin,
            TParamType defaultValue,
            string configurationKey,
            string parameterName)
            where TActivationData : ReflectionActivatorData
            where TPlugin : IPlugin
        {
            // Type.Name has no namespace, so a plugin class Plugins.MailPlugin is recorded as
            // MailPlugin.
            string pluginName = typeof(TPlugin).Name;
            // Runs when this extension is called during registration, before any resolve, whether
            // or not the component is ever built.
            ConfigurationParameterMetadataRepository.Add(pluginName, configurationKey);

            // String equality is ordinal and case-sensitive, so a misspelt parameter name matches
            // nothing.
            Func<ParameterInfo, IComponentContext, bool> predicate = (info, context) => info.Name == parameterName;
            // Runs on each activation of the component, so every new instance rereads the key from
            // the plugin configuration.
            Func<ParameterInfo, IComponentContext, object> getter = (info, context) =>
                context.Resolve<IPluginConfiguration<TPlugin>>().GetValue<TParamType>(configurationKey);

            return builder.WithParameter(predicate, getter);
        }

        /// <summary>
        /// Reads the key as TConfigValueType and maps it to TParamType. For example, a key holding
        /// 30 as an int, with the converter s =&gt; TimeSpan.FromSeconds(s), yields a 30-second
        /// TimeSpan.
        /// </summary>
        public static IRegistrationBuilder<TService, TActivationData, TRegistrationStyle>
            WithParameterFromPluginConfiguration<TService, TActivationData, TRegistrationStyle, TParamType, TPlugin, TConfigValueType>(
            this IRegistrationBuilder<TService, TActivationData, TRegistrationStyle> builder,
            TPlugin plugin,
            TParamType defaultValue,
            string configurationKey,
            string parameterName,
            Func<TConfigValueType, TParamType> valueFromConfigurationConverter)
            where TActivationData : ReflectionActivatorData
            where TPlugin : IPlugin
        {
            string pluginName = typeof(TPlugin).Name;
            ConfigurationParameterMetadataRepository.Add(pluginName, configurationKey);

            Func<ParameterInfo, IComponentContext, bool> predicate = (info, context) => info.Name == parameterName;
            // The converter is called unconditionally, so passing null makes activation throw
            // NullReferenceException.
            Func<ParameterInfo, IComponentContext, object> getter = (info, context) =>
                valueFromConfigurationConverter(context.Resolve<IPluginConfiguration<TPlugin>>().GetValue<TConfigValueType>(configurationKey));

            return builder.WithParameter(predicate, getter);
        }

        /// <summary>
        /// Matches by parameter type instead of name, so no parameter name is given. The optional
        /// converter post-processes a value of the same type, for example trimming a string.
        /// </summary>
        public static IRegistrationBuilder<TService, TActivationData, TRegistrationStyle>
            WithParameterFromPluginConfiguration<TService, TActivationData, TRegistrationStyle, TParamType, TPlugin>(
            this IRegistrationBuilder<TService, TActivationData, TRegistrationStyle> builder,
            TPlugin plugin,
            TParamType defaultValue,
            string configurationKey,
            Func<TParamType, TParamType> valueFromConfigurationConverter = null)
            where TActivationData : ReflectionActivatorData
            where TPlugin : IPlugin
        {
            string pluginName = typeof(TPlugin).Name;
            ConfigurationParameterMetadataRepository.Add(pluginName, configurationKey);

            // Type equality is exact: a parameter declared as a base type or interface of
            // TParamType is not matched, and every parameter of exactly this type receives the
            // same configured value.
            Func<ParameterInfo, IComponentContext, bool> predicate = (info, context) => info.ParameterType == typeof(TParamType);
            // The configured value goes through the converter when one is given.
            Func<ParameterInfo, IComponentContext, object> getter = (info, context) =>
            {
                var value = context.Resolve<IPluginConfiguration<TPlugin>>().GetValue<TParamType>(configurationKey);
                return valueFromConfigurationConverter == null ? value : valueFromConfigurationConverter(value);
            };

            return builder.WithParameter(predicate, getter);
        }

        /// <summary>
        /// List form of the name-matched overload. The named parameter receives the
        /// GetValueList&lt;TParamType&gt; result without any conversion.
        /// </summary>
        public static IRegistrationBuilder<TService, TActivationData, TRegistrationStyle>
            WithListOfParametersFromPluginConfiguration<TService, TActivationData, TRegistrationStyle, TParamType, TPlugin>(
            this IRegistrationBuilder<TService, TActivationData, TRegistrationStyle> builder,
            TPlugin plugin,
            TParamType defaultValue,
            string configurationKey,
            string parameterName)
            where TActivationData : ReflectionActivatorData
            where TPlugin : IPlugin
        {
            string pluginName = typeof(TPlugin).Name;
            ConfigurationParameterMetadataRepository.Add(pluginName, configurationKey);

            Func<ParameterInfo, IComponentContext, bool> predicate = (info, context) => info.Name == parameterName;
            Func<ParameterInfo, IComponentContext, object> getter = (info, context) =>
                context.Resolve<IPluginConfiguration<TPlugin>>().GetValueList<TParamType>(configurationKey);

            return builder.WithParameter(predicate, getter);
        }

        /// <summary>
        /// List form of the type-matched overload, with an optional per-item converter.
        /// </summary>
        public static IRegistrationBuilder<TService, TActivationData, TRegistrationStyle>
            WithListOfParametersFromPluginConfiguration<TService, TActivationData, TRegistrationStyle, TParamType, TPlugin>(
            this IRegistrationBuilder<TService, TActivationData, TRegistrationStyle> builder,
            TPlugin plugin,
            TParamType defaultValue,
            string configurationKey,
            Func<TParamType, TParamType> valueFromConfigurationConverter = null)
            where TActivationData : ReflectionActivatorData
            where TPlugin : IPlugin
        {
            string pluginName = typeof(TPlugin).Name;
            ConfigurationParameterMetadataRepository.Add(pluginName, configurationKey);

            // Matches any parameter whose type is exactly the list of TParamType that is given;
            // each configured value goes through the converter when one is given.
            Func<ParameterInfo, IComponentContext, bool> predicate = (info, context) => info.ParameterType == typeof(IList<TParamType>);
            Func<ParameterInfo, IComponentContext, object> getter = (info, context) =>
            {
                var values = context.Resolve<IPluginConfiguration<TPlugin>>().GetValueList<TParamType>(configurationKey);
                // With a converter, Select plus ToList builds a new List<TParamType>; for example,
                // [" a ", "b "] through s => s.Trim() gives ["a", "b"]. Without one, the list
                // returned by GetValueList is passed through unchanged.
                return valueFromConfigurationConverter == null ? values : values.Select(valueFromConfigurationConverter).ToList();
            };

            return builder.WithParameter(predicate, getter);
        }

        #endregion

        /// <summary>
        /// Supplies the named parameter with a string taken from a typed section. The section named
        /// configurationSectionName is fetched as TParamType, and configurationSectionProperty
        /// selects the string, for example s =&gt; s.Host. The configurationSection argument is not
        /// read; its type fixes TParamType.
        /// </summary>
        public static IRegistrationBuilder<TService, TActivationData, TRegistrationStyle>
            WithParameterFromPluginSectionConfiguration<TService, TActivationData, TRegistrationStyle, TParamType, TPlugin>(
            this IRegistrationBuilder<TService, TActivationData, TRegistrationStyle> builder,
            TPlugin plugin,
            TParamType configurationSection,
            string parameterName,
            string configurationSectionName,
            Func<TParamType, string> configurationSectionProperty)
            where TActivationData : ReflectionActivatorData
            where TParamType : ConfigurationSection
            where TPlugin : IPlugin
        {
            // Unlike the key-based methods, nothing is recorded in
            // ConfigurationParameterMetadataRepository here.
            Func<ParameterInfo, IComponentContext, bool> predicate = (info, context) => info.Name == parameterName;
            Func<ParameterInfo, IComponentContext, object> getter = (info, context) =>
                {
                    IPluginConfiguration<TPlugin> pluginConfiguration = context.Resolve<IPluginConfiguration<TPlugin>>();
                    var section = pluginConfiguration.GetSection<TParamType>(configurationSectionName);
                    return configurationSectionProperty(section);
                };

            return builder.WithParameter(predicate, getter);
        }

         /// <summary>
         /// Same as the string overload, except the selector may return any TParamResultType.
         /// resultType is not read and only fixes that type argument; passing 0, for example, makes
         /// the selector return int.
         /// </summary>
         public static IRegistrationBuilder<TService, TActivationData, TRegistrationStyle>
            WithParameterFromPluginSectionConfiguration<TService, TActivationData, TRegistrationStyle, TParamType, TPlugin, TParamResultType>(
            this IRegistrationBuilder<TService, TActivationData, TRegistrationStyle> builder,
            TPlugin plugin,
            TParamType configurationSection,
            TParamResultType resultType,
            string parameterName,
            string configurationSectionName,
            Func<TParamType, TParamResultType> configurationSectionPropertyGetter)
            where TActivationData : ReflectionActivatorData
            where TParamType : ConfigurationSection
            where TPlugin : IPlugin
        {
            Func<ParameterInfo, IComponentContext, bool> predicate = (info, context) => info.Name == parameterName;
            Func<ParameterInfo, IComponentContext, object> getter = (info, context) =>
                {
                    IPluginConfiguration<TPlugin> pluginConfiguration = context.Resolve<IPluginConfiguration<TPlugin>>();
                    var section = pluginConfiguration.GetSection<TParamType>(configurationSectionName);
                    return configurationSectionPropertyGetter(section);
                };

            return builder.WithParameter(predicate, getter);
        }
    }
}
