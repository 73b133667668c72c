using System;
using System.Globalization;

namespace Midetia.Types
{
	/// <summary>
	/// Text forms of the fixed-point types (Decimal2, Decimal3, Decimal4).
	/// </summary>
	public static class DecimalToStringTools
	{
		/// <summary>
		/// Formats with the current culture and the given full-precision format (e.g. "{0:F4}"),
		/// then drops trailing zeros and a trailing decimal separator: 1.5000 gives "1.5", 2.0000 gives "2".
		/// </summary>
		public static string DecimalToShortestString( decimal value, string fullFormat )
		{
			var text = String.Format( fullFormat, value );
			var separator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
			if( text.IndexOf( separator, StringComparison.Ordinal ) < 0 )
				return text;
			text = text.TrimEnd( '0' );
			return text.EndsWith( separator, StringComparison.Ordinal ) ? text.Substring( 0, text.Length - separator.Length ) : text;
		}

		/// <summary>
		/// The value as stored (its own scale), '.' as separator, no group separators: 1.5000m gives "1.5000".
		/// </summary>
		public static string FastInvariantDecimalToString( decimal value )
		{
			return value.ToString( CultureInfo.InvariantCulture );
		}

		/// <summary>
		/// Exactly decimalPlaces digits after the given separator, rounded half away from zero, no
		/// group separators: (1.5m, '.', 2) gives "1.50", (-0.125m, ',', 2) gives "-0,13".
		/// </summary>
		public static string FastDecimalToString( decimal value, char decimalSeparator, int decimalPlaces )
		{
			var text = Math.Round( value, decimalPlaces, MidpointRounding.AwayFromZero ).ToString( "F" + decimalPlaces, CultureInfo.InvariantCulture );
			return decimalSeparator == '.' ? text : text.Replace( '.', decimalSeparator );
		}
	}
}
