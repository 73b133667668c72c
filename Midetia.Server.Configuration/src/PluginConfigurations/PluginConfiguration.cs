/*
 * Reads settings for one plugin type from a .config file whose path comes from the path provider,
 * opened once in the constructor. Each value getter first asks the injected command-line
 * parameters, then the static CommandLineConfigParametersRepository, using the key and the
 * plugin's short type name. Only when both miss does it read appSettings. The typed and list
 * getters expand environment variables in the stored text before converting. The static Instance
 * is built without command-line parameters, so it sees command-line values only through the
 * repository.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Midetia.Server.CommandLine;
using Midetia.Server.Plugins;

namespace Midetia.Server.Configuration.PluginConfigurations
{
    public class PluginConfiguration<TPlugin> : IPluginConfiguration<TPlugin> where TPlugin : IPlugin
    {
        /// <summary>
        /// Built on first access to the closed generic type, once per TPlugin; an error while
        /// opening the file then surfaces as a TypeInitializationException.
        /// </summary>
        private static readonly PluginConfiguration<TPlugin> instance =
            new PluginConfiguration<TPlugin>(new PluginConfigurationPathProvider<TPlugin>());

        private readonly ICommandLineParameters commandLineParameters;

        public PluginConfiguration(IPluginConfigurationPathProvider<TPlugin> pathProvider, ICommandLineParameters commandLineParameters = null)
        {
            this.commandLineParameters = commandLineParameters;
            var thisExeFileMap = new ExeConfigurationFileMap
            {
                ExeConfigFilename = pathProvider.GetConfigurationFile()
            };
            // The file is loaded once; later edits on disk are not seen unless Config is replaced
            // through its setter.
            Config = ConfigurationManager.OpenMappedExeConfiguration(thisExeFileMap, ConfigurationUserLevel.None);
        }

        public static PluginConfiguration<TPlugin> Instance
        {
            get { return instance; }
        }

        #region IPluginConfiguration Members

        public string GetValue(string key)
        {
            string valueFromCommandLine;
            if (GetValueFromCommandLineParameter(key, out valueFromCommandLine))
                return valueFromCommandLine;

            // A missing key and an empty value both give string.Empty with no exception and no
            // environment expansion, unlike the typed getter.
            if (Config.AppSettings.Settings[key] == null || string.IsNullOrEmpty(Config.AppSettings.Settings[key].Value))
                return string.Empty;
            return Config.AppSettings.Settings[key].Value;
        }

        public IList<T> GetValueList<T>(string key)
        {
            string valueFromCommandLine;
            if (GetValueFromCommandLineParameter(key, out valueFromCommandLine))
                return AppSettingsValueListHelper<T>.SplitToValueList(valueFromCommandLine);

            // A missing key throws, but a key that is present with an empty value still goes to
            // the split helper.
            if (Config.AppSettings.Settings[key] == null)
            {
                throw new ArgumentNullException("Configuration has no value for key:" + key +
                                                " Configuration must be complete in order to run application.");
            }

            string valueNoEnvironmentVariable = Config.AppSettings.Settings[key].Value;
            valueNoEnvironmentVariable = Environment.ExpandEnvironmentVariables(valueNoEnvironmentVariable);
            return AppSettingsValueListHelper<T>.SplitToValueList(valueNoEnvironmentVariable);
        }

        /// <summary>
        /// Writes only to the file, so a key also given on the command line keeps returning the
        /// command-line value; a null value leaves both the setting and the file untouched.
        /// </summary>
        public void SetValue(string key, object value)
        {
            var data = Config.AppSettings.Settings[key];
            if (value != null)
            {
                data.Value = value.ToString();
                Config.Save();
            }
        }

        public T GetValue<T>(string key)
        {
            T valueFromCommandLine;
            if (GetValueFromCommandLineParameter(key, out valueFromCommandLine))
                return valueFromCommandLine;

            if (Config.AppSettings.Settings[key] == null)
            {
                throw new ArgumentNullException("Configuration has no value for key:" + key +
                                                " Configuration must be complete in order to run application.");
            }
            string valueNoEnvironmentVariable = Config.AppSettings.Settings[key].Value;
            valueNoEnvironmentVariable = Environment.ExpandEnvironmentVariables(valueNoEnvironmentVariable);
            // Convert.ChangeType uses the current culture, so whether "1.5" becomes a double
            // depends on it; text such as "%TEMP%\x" has already been expanded.
            return (T)Convert.ChangeType(valueNoEnvironmentVariable, typeof(T));
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            if (GetValueFromCommandLineParameter(key, out value))
                return true;

            if (Config.AppSettings.Settings[key] == null)
            {
                value = default(T);
                return false;
            }
            string valueNoEnvironmentVariable = Config.AppSettings.Settings[key].Value;
            valueNoEnvironmentVariable = Environment.ExpandEnvironmentVariables(valueNoEnvironmentVariable);
            try
            {
                // Only format, cast and overflow errors become false; any other exception from the
                // conversion still propagates.
                value = (T)Convert.ChangeType(valueNoEnvironmentVariable, typeof(T));
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                // A value that cannot be converted gives false and the default, as the interface says.
                value = default(T);
                return false;
            }
            return true;
        }

        public bool TryGetValueList<T>(string key, out IList<T> value)
        {
            string valueFromCommandLine;
            if (GetValueFromCommandLineParameter(key, out valueFromCommandLine))
            {
                value = AppSettingsValueListHelper<T>.SplitToValueList(valueFromCommandLine);
                return true;
            }

            if (Config.AppSettings.Settings[key] == null)
            {
                // A missing key yields an empty list, not null, so callers can enumerate it
                // without a check.
                value = new List<T>();
                return false;
            }
            string valueNoEnvironmentVariable = Config.AppSettings.Settings[key].Value;
            valueNoEnvironmentVariable = Environment.ExpandEnvironmentVariables(valueNoEnvironmentVariable);
            value = AppSettingsValueListHelper<T>.SplitToValueList(valueNoEnvironmentVariable);
            return true;
        }

        public T GetSection<T>(string sectionKey) where T : ConfigurationSection
        {
            // Returns null when the section is absent or is not of type T.
            return Config.Sections[sectionKey] as T;
        }

        public System.Configuration.Configuration Config { get; set; }

        #endregion

        /// <summary>
        /// The injected parameters are asked before the repository, so they win when both hold the
        /// key; converting to T is left to those two sources.
        /// </summary>
        private bool GetValueFromCommandLineParameter<T>(string key, out T valueFromCommandLine)
        {
            if (commandLineParameters != null &&
                commandLineParameters.TryGetConfigValue(key, typeof(TPlugin).Name, out valueFromCommandLine))
                return true;

            if (CommandLineConfigParametersRepository.TryGetValue(key, typeof(TPlugin).Name, out valueFromCommandLine))
                return true;

            return false;
        }
    }
}
