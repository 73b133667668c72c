/*
 * Reads typed settings for IConfiguration. GetValue throws ConfigurationErrorsException when no
 * source has the key, the list getters split the string value, and GetSection casts a
 * configuration section to T.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;

namespace Midetia.Server.Configuration
{
    /// <summary>
    /// IConfiguration over the program's own config file (appSettings and sections). A value given
    /// on the command line wins over the file; %VARIABLE% environment references are expanded.
    /// </summary>
    public class AppConfiguration : IConfiguration
    {
        public T GetValue<T>(string key)
        {
            T value;
            if (!TryGetValue(key, out value))
                throw new ConfigurationErrorsException("Configuration has no value for key: " + key);
            return value;
        }

        public IList<T> GetValueList<T>(string key, char separator)
        {
            return AppSettingsValueListHelper<T>.SplitToValueList(GetValue<string>(key), separator);
        }

        public IList<T> GetValueList<T>(string key)
        {
            return AppSettingsValueListHelper<T>.SplitToValueList(GetValue<string>(key));
        }

        public T GetSection<T>(string key)
        {
            return (T)ConfigurationManager.GetSection(key);
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            if (CommandLineConfigParametersRepository.TryGetValue(key, null, out value))
                return true;

            // A key that is absent gives null and false; an empty value counts as present.
            var text = ConfigurationManager.AppSettings[key];
            if (text == null)
                return false;
            // Unknown %NAME% references are left as written. Conversion uses invariant culture, so
            // "1.5" reads as 1.5 everywhere, and text that does not convert throws instead of
            // returning false.
            value = (T)Convert.ChangeType(Environment.ExpandEnvironmentVariables(text), typeof(T), CultureInfo.InvariantCulture);
            return true;
        }
    }
}
