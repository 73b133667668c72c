using System;
using System.Configuration;

namespace CoreService.Utils.Contract
{
    public static class AppSettings
    {
        /// <summary>
        /// Reads an appSettings value; a missing or blank value gives defaultValue, anything else
        /// goes through converter (which may throw on bad text).
        /// </summary>
        public static T Get<T>(string key, T defaultValue, Func<string, T> converter)
        {
            var value = ConfigurationManager.AppSettings[key];
            return string.IsNullOrWhiteSpace(value) ? defaultValue : converter(value);
        }
    }
}
