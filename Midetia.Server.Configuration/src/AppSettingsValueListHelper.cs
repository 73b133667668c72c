using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Midetia.Server.Configuration
{
    public static class AppSettingsValueListHelper<T>
    {
        public const char DefaultSeparator = ',';

        /// <summary>
        /// Splits on the separator, trims each item and converts it; an empty value gives an empty list.
        /// </summary>
        public static IList<T> SplitToValueList(string value, char separator = DefaultSeparator)
        {
            return (value ?? string.Empty)
                .Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries)
                .Select(item => item.Trim())
                .Where(item => item.Length > 0)
                .Select(item => (T)Convert.ChangeType(item, typeof(T), CultureInfo.InvariantCulture))
                .ToList();
        }
    }
}
