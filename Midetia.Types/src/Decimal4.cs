/*
 * Value type that wraps a decimal and rounds it half away from zero to four places when built by
 * explicit casts from decimal or double, by parsing, or by addition and subtraction.
 * Decimal4Converter handles TypeDescriptor conversions. As IConvertible, only decimal, string and
 * ToType conversions succeed. It also serves as an NHibernate user type that stores the raw
 * decimal in a decimal column. A separate long encoding scaled by 10000 allows integer storage,
 * and the implicit conversions from int and to decimal let it mix with ordinary decimal
 * arithmetic.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using DecimalType = System.Decimal;

using NHibernate;
using SqlType = NHibernate.SqlTypes.SqlType;
using UserType = NHibernate.UserTypes.IUserType;

namespace Midetia.Types
{
	/// <summary>
	/// The TypeConverter attribute routes TypeDescriptor-based conversions, such as from strings or
	/// decimals, through Decimal4Converter.
	/// </summary>
	[TypeConverter( typeof( Decimal4Converter )) ]
	[Serializable()]
	public struct Decimal4 : 
		IFormattable,
		UserType,
		IConvertible,
		IComparable<Decimal4>,
		IConvertibleToDecimal
	{
		/// <summary>
		/// This field is the only state, so equality, hashing, comparison and formatting all read
		/// it directly.
		/// </summary>
		DecimalType decimalValue;

		/// <summary>
		/// The constructor stores the value as given without rounding, so callers that need four
		/// places call Normalize afterwards.
		/// </summary>
		Decimal4( DecimalType d )
		{
			decimalValue = d;
		}

		/// <summary>
		/// Rounds half away from zero to four places. For example, 1.23455 becomes floor(12345.5 +
		/// 0.5) = 12346, giving 1.2346, and -1.23455 becomes ceiling(-12345.5 - 0.5) = -12346,
		/// giving -1.2346. Magnitudes above roughly 7.9e24 overflow when multiplied by 10000 and
		/// throw OverflowException.
		/// </summary>
		void Normalize()
		{
			if( decimalValue < 0 )
				decimalValue = decimal.Ceiling( decimalValue * decimal_10000 - decimal_0_5 ) * decimal_0_0001;
			else
				decimalValue = decimal.Floor( decimalValue * decimal_10000 + decimal_0_5 ) * decimal_0_0001;
		}

		public int CompareTo( Decimal4 other )      { return decimalValue.CompareTo( other.decimalValue ); }

		public string ToString( string format, IFormatProvider format_provider ) { return decimalValue.ToString( format, format_provider ); }
		public override string ToString()                                         { return ToString( null, null ); }


		public string ToFullPrecisionString() {
			return String.Format( "{0:F4}", decimalValue );
		}

		public string ToShortestString() {
			return DecimalToStringTools.DecimalToShortestString( decimalValue, "{0:F4}" );
		}

		public string ToInvariantString() {
			return DecimalToStringTools.FastInvariantDecimalToString( decimalValue );
		}

		public string ToFullPrecisionInvariantString() {
			return DecimalToStringTools.FastDecimalToString( decimalValue, '.', 4 );
		}
		


		public static implicit operator Decimal4( int i )         { return new Decimal4( i ); }
		
		/// <summary>
		/// The double is converted to decimal first, and the decimal is then rounded to four
		/// places.
		/// </summary>
		public static explicit operator Decimal4( double d )    { var result = new Decimal4( ( decimal ) d ); result.Normalize(); return result; }
		public static explicit operator Decimal4( decimal d )     { var result = new Decimal4( d ); result.Normalize(); return result; }

		/// <summary>
		/// Decimal2 and Decimal3 values pass through their decimal conversion without Normalize.
		/// </summary>
		public static explicit operator Decimal4( Decimal2 d )    { return new Decimal4( (decimal)d ); }
		public static explicit operator Decimal4( Decimal3 d )    { return new Decimal4( (decimal)d ); }
		public static implicit operator decimal ( Decimal4 d ) { return d.decimalValue; }

		/// <summary>
		/// Addition and subtraction go through the explicit decimal cast, so each result is rounded
		/// again, while negation keeps the exact magnitude.
		/// </summary>
		public static Decimal4 operator +( Decimal4 d1, Decimal4 d2 ) { return ( Decimal4 ) ( d1.decimalValue + d2.decimalValue ); }
		public static Decimal4 operator -( Decimal4 d1, Decimal4 d2 ) { return ( Decimal4 ) ( d1.decimalValue - d2.decimalValue ); }
		public static Decimal4 operator -( Decimal4 d )               { return new Decimal4( -d.decimalValue ); }

		/// <summary>
		/// Equality uses decimal equality, which ignores trailing zeros, so 1.5 and 1.5000 compare
		/// equal and hash alike.
		/// </summary>
		public static bool operator ==( Decimal4 d1, Decimal4 d2 ) { return d1.decimalValue == d2.decimalValue; }
		public static bool operator !=( Decimal4 d1, Decimal4 d2 ) { return d1.decimalValue != d2.decimalValue; }

		

		public override int GetHashCode()         { return decimalValue.GetHashCode(); }
		public override bool Equals ( object obj )
		{
			if( !(obj is Decimal4) ) return false;
			return decimalValue == ((Decimal4)obj).decimalValue;
		}

		/// <summary>
		/// Scales the value to a whole count of ten-thousandths, for example 1.2345 becomes 12345.
		/// The added 0.0001 keeps a value whose double conversion lands just below the whole number
		/// from flooring one step too low.
		/// </summary>
		public long ToDBStorageType()                   { return (long)Math.Floor( (double)( this * 10000m + 0.0001m ) ); }

		/// <summary>
		/// Inverse of ToDBStorageType, for example 12345 becomes 1.2345. The product already has at
		/// most four places, so no rounding step follows.
		/// </summary>
		public static Decimal4 FromDBStorageType( long storage )  { return new Decimal4( storage * 0.0001m ); }

		/// <summary>
		/// Only a leading sign and a decimal point are accepted, using invariant culture, so group
		/// separators, white space and exponents make Parse throw.
		/// </summary>
		public static Decimal4 ParseInvariant( string text )
		{
			var result = new Decimal4( DecimalType.Parse( text, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign,
					CultureInfo.InvariantCulture ) );
			result.Normalize();
			return result;
		}

		/// <summary>
		/// Rounds toward positive infinity at four places, for example 1.23451 becomes 1.2346 and
		/// -1.23459 becomes -1.2345.
		/// </summary>
		public static Decimal4 ConvertWithRoundingUp( decimal value ) 
		{
			return new Decimal4( decimal_0_0001 * DecimalTools.Ceiling( decimal_10000 * value ) );
		}

		/// <summary>
		/// Rounds toward negative infinity at four places, for example 1.23459 becomes 1.2345 and
		/// -1.23451 becomes -1.2346.
		/// </summary>
		public static Decimal4 ConvertWithRoundingDown( decimal value ) 
		{
			return new Decimal4( decimal_0_0001 * decimal.Floor( decimal_10000 * value ) );
		}

		public static int Compare( Decimal4 x, Decimal4 y ) 
		{
			return x.CompareTo( y );
		}

		/// <summary>
		/// This single shared array is what the SqlTypes property returns.
		/// </summary>
		static readonly SqlType[] SQL_TYPES = new[] { NHibernateUtil.Decimal.SqlType };

		public static readonly Decimal4 Zero = new Decimal4( 0 );
		public static readonly Decimal4 One = new Decimal4( 1 );
        static readonly decimal decimal_10000 = 10000;
		static readonly decimal decimal_0_5 = (decimal)0.5;
		static readonly decimal decimal_0_0001 = (decimal)0.0001;
		public static readonly Decimal4 Const_0_0001 = new Decimal4( 0.0001m );
		public static readonly Decimal4 Const_10000 = new Decimal4( 10000 );

		public TypeCode GetTypeCode() { return TypeCode.Decimal; }

		/// <summary>
		/// Only ToDecimal, ToString and ToType return values. Every other IConvertible target
		/// throws InvalidCastException.
		/// </summary>
		public bool ToBoolean(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public byte ToByte(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public char ToChar(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public DateTime ToDateTime(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public decimal ToDecimal(IFormatProvider provider)
		{
			return decimalValue;
		}

		public double ToDouble(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public short ToInt16(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public int ToInt32(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public long ToInt64(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public sbyte ToSByte(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public float ToSingle(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public string ToString(IFormatProvider provider)
		{
			return ToString( null, provider );
		}

		/// <summary>
		/// Delegates to a new DecimalConverter, so the supported targets are the ones that
		/// converter can produce from a decimal.
		/// </summary>
		public object ToType(Type conversionType, IFormatProvider provider)
		{
			return new DecimalConverter().ConvertTo( decimalValue, conversionType );
		}

		public ushort ToUInt16(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public uint ToUInt32(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public ulong ToUInt64(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}


		#region NHibernate IUserType implementation
		/// <summary>
		/// Because the struct holds one value and reports IsMutable as false, copying, caching and
		/// merging all return the argument unchanged.
		/// </summary>
		object UserType.Assemble( object cached, object owner ) { return cached; }
		object UserType.DeepCopy( object valueToCopy ) { return valueToCopy; }
		object UserType.Disassemble( object valueToDisassemble ) { return valueToDisassemble; }
		/// <summary>
		/// A null x equals only a null y. Otherwise the boxed struct's Equals decides.
		/// </summary>
		bool UserType.Equals( object x, object y ) { if( x == null ) { return y == null; } else { return x.Equals( y ); } }
		int UserType.GetHashCode( object x ) { return x.GetHashCode(); }
		bool UserType.IsMutable { get { return false; } }
		object UserType.NullSafeGet( IDataReader rs, string[] names, object owner )
		{
			// Reads the first mapped column as a decimal and wraps it without Normalize, so
			// database values keep their stored scale.
			object result = NHibernateUtil.Decimal.NullSafeGet( rs, names[0] );
			if( result == null )
				return null;
			return new Decimal4( (decimal)result );
		}
		void UserType.NullSafeSet( IDbCommand cmd, object val, int index )
		{
			if( val == null )
				NHibernateUtil.Decimal.NullSafeSet( cmd, null, index );
			else
				NHibernateUtil.Decimal.NullSafeSet( cmd, ((Decimal4)val).decimalValue, index );
		}
		object UserType.Replace( object original, object target, object owner ) { return original; }
		Type UserType.ReturnedType { get { return typeof( Decimal4 ); } }
		SqlType[] UserType.SqlTypes { get { return SQL_TYPES; } }
		#endregion


		/// <summary>
		/// Parses with the current culture. On failure, result stays Zero and false is returned.
		/// The catch also turns an OverflowException from the rounding cast on huge inputs into
		/// false.
		/// </summary>
		public static bool TryParse( string s, out Decimal4 result )
		{
			bool Result = false;
			result = Zero;
			try 
			{
				decimal d;
				if( decimal.TryParse( s, out d ) ) 
				{
					result = ( Decimal4 ) d;
					Result = true;
				}
			}
			catch
			{
			}
			return Result;
		}

		/// <summary>
		/// Uses the current culture and NumberStyles.Number (group separators and surrounding white
		/// space allowed), unlike ParseInvariant; both round to four places.
		/// </summary>
		public static Decimal4 Parse( string arg )
		{
			return (Decimal4) decimal.Parse( arg );
		}

	}
}
