using System;
using System.Globalization;

namespace CoreService.Utils.Contract.Extensions
{
    /// <summary>
    /// The "usual" text form of a date and time: invariant "yyyy-MM-dd HH:mm:ss" (seconds
    /// precision); the two methods round-trip.
    /// </summary>
    public static class DateTimeExtensions
    {
        private const string UsualFormat = "yyyy-MM-dd HH:mm:ss";

        public static string FormatUsualDateTime(this DateTime value)
        {
            return value.ToString(UsualFormat, CultureInfo.InvariantCulture);
        }

        public static DateTime ParseUsualDateTime(this string value)
        {
            return DateTime.ParseExact(value, UsualFormat, CultureInfo.InvariantCulture);
        }
    }
}
