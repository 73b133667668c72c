/*
 * Type converter that produces a Decimal2 from a decimal, an int or anything the base
 * DecimalConverter accepts, such as a culture-parsed string. Decimal2 inputs come back unchanged,
 * and every other input goes through the explicit decimal-to-Decimal2 cast.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DecimalType = System.Decimal;

namespace Midetia.Types
{
	public class Decimal2Converter : DecimalConverter
	{
		public override object ConvertFrom( ITypeDescriptorContext context, CultureInfo culture, object value ) 
		{
			DecimalType decimalValue;

			// The value must not be null, because GetType is called on it before any branch.
			var t = value.GetType();
			if( t == typeof( Decimal2 ) ) return value;
			else if( t == typeof( decimal ) ) decimalValue = (decimal) value; 
			else if( t == typeof( int ) ) decimalValue = (int) value; 
			else
				decimalValue = (decimal) base.ConvertFrom( context, culture, value );

			return (Decimal2) decimalValue;
		}

		public override bool CanConvertFrom( ITypeDescriptorContext context, Type sourceType )
		{
			return sourceType == typeof( decimal ) || sourceType == typeof( int ) || base.CanConvertFrom( context, sourceType );
		}
	}

}
