/*
 * Type converter that produces a Decimal4. Decimal inputs are cast directly, and other inputs go
 * through the base DecimalConverter first, so the explicit cast always rounds the result to four
 * places.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DecimalType = System.Decimal;

namespace Midetia.Types
{
	public class Decimal4Converter : DecimalConverter
	{
		public override object ConvertFrom( ITypeDescriptorContext context, CultureInfo culture, object value ) 
		{
			DecimalType decimalValue;

			if( value.GetType() == typeof( decimal ) )
				decimalValue = (decimal) value;
			else
				decimalValue = (decimal) base.ConvertFrom( context, culture, value );

			return (Decimal4) decimalValue;
		}

		public override bool CanConvertFrom( ITypeDescriptorContext context, Type sourceType )
		{
			return sourceType==typeof( decimal ) || base.CanConvertFrom( context, sourceType );
		}
	}
}
