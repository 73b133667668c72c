/*
 * Installs global ServiceStack.Text serializers for DateTime, for the Decimal2, Decimal3 and
 * Decimal4 types, and for the nullable form of each. These affect every JSON response in the
 * process.
 */
using System;
using System.Globalization;
using Midetia.Types;
using ServiceStack.Text;

namespace CoreService.RestServices
{
    public static class JsonSerializationConfigurator
    {
        public static void Configure()
        {
            // Dates are written as their own wall-clock text, unconverted, with millisecond
            // precision and no offset, e.g. 2020-01-02T03:04:05.678, so the DateTime kind is lost.
            JsConfig<DateTime>.SerializeFn = DateTimeInMillisecondFormat;
            // A null nullable date returns null instead of the formatted text.
            JsConfig<DateTime?>.SerializeFn = d => d == null ? null : DateTimeInMillisecondFormat(d.Value);

            // RawSerializeFn writes the string without quotes, so these values appear as JSON
            // numbers at full precision. Nulls return null.
            JsConfig<Decimal2>.RawSerializeFn = d => d.ToFullPrecisionInvariantString();
            JsConfig<Decimal2?>.RawSerializeFn = d => d == null ? null : d.Value.ToFullPrecisionInvariantString();

            JsConfig<Decimal3>.RawSerializeFn = d => d.ToFullPrecisionInvariantString();
            JsConfig<Decimal3?>.RawSerializeFn = d => d == null ? null : d.Value.ToFullPrecisionInvariantString();

            JsConfig<Decimal4>.RawSerializeFn = d => d.ToFullPrecisionInvariantString();
            JsConfig<Decimal4?>.RawSerializeFn = d => d == null ? null : d.Value.ToFullPrecisionInvariantString();
        }

        private static String DateTimeInMillisecondFormat(DateTime dateTime)
        {
            // The invariant culture keeps the separators fixed whatever the thread's culture is.
            // HH gives a 24-hour clock.
            return dateTime.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
        }
    }
}
