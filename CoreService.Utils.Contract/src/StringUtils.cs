using System.Globalization;

namespace CoreService.Utils.Contract
{
    public static class StringUtils
    {
        /// <summary>
        /// Parses invariant-culture text ("12.5"); throws FormatException on anything else.
        /// </summary>
        public static double ParseDouble(string value)
        {
            return double.Parse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
        }
    }
}
