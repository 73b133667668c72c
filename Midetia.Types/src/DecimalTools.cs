/*
 * Static helpers over decimal and the Decimal2, Decimal3 and Decimal4 types. They cover ceiling,
 * clamping, minimum and maximum across argument lists, and rounding a Decimal2 half away from zero
 * to a whole number. Each helper converts to decimal, computes, and casts back.
 */
using System;

namespace Midetia.Types
{
	public class DecimalTools
	{
		static readonly decimal decimal_0_5 = 0.5m;
		public static decimal Ceiling( decimal value )
		{
			// Ceiling is taken as the negated floor of the negation, for example 1.2 gives
			// -floor(-1.2) = 2.
			return -decimal.Floor( -value );
		}

		/// <summary>
		/// Throws ArgumentException when min exceeds max. Otherwise the value is capped at max and
		/// then raised to min.
		/// </summary>
		public static Decimal2 Clamp( Decimal2 valueToClamp, Decimal2 min, Decimal2 max )
		{
			if( min > max )
				throw new ArgumentException( "min can't be greater than max for Clamp method" );
			else
				return (Decimal2)Math.Max( Math.Min( (decimal)valueToClamp, (decimal)max ), (decimal)min );
		}

		public static Decimal3 Clamp( Decimal3 valueToClamp, Decimal3 min, Decimal3 max )
		{
			if( min > max )
				throw new ArgumentException( "min can't be greater than max for Clamp method" );
			else
				return (Decimal3)Math.Max( Math.Min( (decimal)valueToClamp, (decimal)max ), (decimal)min );
		}
		public static Decimal4 Clamp( Decimal4 valueToClamp, Decimal4 min, Decimal4 max )
		{
			if( min > max )
				throw new ArgumentException( "min can't be greater than max for Clamp method" );
			else
				return (Decimal4)Math.Max( Math.Min( (decimal)valueToClamp, (decimal)max ), (decimal)min );
		}

		/// <summary>
		/// With no extra values, value1 is returned, and each further value can only lower the
		/// result.
		/// </summary>
		public static Decimal2 Min( Decimal2 value1, params Decimal2[] values )
		{
			decimal Result = value1;
			foreach(var v in values) 
				Result = Math.Min( Result, v );
			return (Decimal2)Result;
		}

		public static Decimal3 Min( Decimal3 value1, params Decimal3[] values )
		{
			decimal Result = value1;
			foreach( var v in values ) 
				Result = Math.Min( Result, v );
			return ( Decimal3 ) Result;
		}

		public static Decimal2 Max( Decimal2 value1, params Decimal2[] values )
		{
			decimal Result = value1;
			foreach( var v in values )
				Result = Math.Max( Result, v );
			return (Decimal2)Result;
		}

		public static Decimal3 Max( Decimal3 value1, params Decimal3[] values )
		{
			decimal Result = value1;
			foreach( var v in values )
				Result = Math.Max( Result, v );
			return (Decimal3)Result;
		}

		public static bool IsWholeNumber( Decimal3 value )
		{
			return ( (decimal) value - (int) value == Decimal3.Zero );
		}

		/// <summary>
		/// Rounds half away from zero to a whole number, for example 2.5 gives 3, -2.5 gives -3,
		/// and 2.49 gives 2.
		/// </summary>
		public static Decimal2 RoundCommon( Decimal2 value )
		{
			if( value < Decimal2.Zero )
				return (Decimal2)(-decimal.Floor( -(decimal)value + decimal_0_5 ) );
			else
				return (Decimal2)decimal.Floor( (decimal)value + decimal_0_5 );
		}
	}
}
