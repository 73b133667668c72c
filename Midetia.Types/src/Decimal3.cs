/*
 * Holds a decimal rounded half away from zero to thousandths by Normalize, which runs on the
 * decimal cast and so also on ParseInvariant. The private constructor, Zero and values read from
 * the database skip it. Comparison, equality, hashing and formatting all work on the wrapped
 * decimal, and the implicit cast back hands it out unchanged. Persistence goes through one decimal
 * column, with null references standing for database nulls in both directions.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;

using NHibernate;
using SqlType = NHibernate.SqlTypes.SqlType;
using UserType = NHibernate.UserTypes.IUserType;

namespace Midetia.Types
{
	/// <summary>
	/// Fixed-point value rounded to three places, built like Decimal4: created by the decimal cast,
	/// invariant parsing, the database and the type converter.
	/// </summary>
	[TypeConverter( typeof( Decimal3Converter ) )]
	[Serializable()]
	public struct Decimal3 : IFormattable, UserType, IConvertible, IComparable<Decimal3>, IConvertibleToDecimal
	{
		decimal decimalValue;

		Decimal3( decimal d ) { decimalValue = d; }

		/// <summary>
		/// Rounds half away from zero to three places; 1.2345 gives 1.235 and -1.2345 gives -1.235.
		/// </summary>
		void Normalize()
		{
			// 1.2344 scales to 1234.4, plus 0.5 is 1234.9, floored to 1234, times Unit gives
			// 1.234; -1.2344 goes to -1234.9, whose ceiling is -1234, so -1.234. Inputs too large
			// to multiply by Scale throw OverflowException.
			if( decimalValue < 0 )
				decimalValue = decimal.Ceiling( decimalValue * Scale - 0.5m ) * Unit;
			else
				decimalValue = decimal.Floor( decimalValue * Scale + 0.5m ) * Unit;
		}

		/// <summary>
		/// Scale and Unit must stay reciprocal, or the value is rescaled onto a different grid than
		/// the one it was rounded on.
		/// </summary>
		const decimal Scale = 1000m;
		const decimal Unit = 0.001m;
		static readonly SqlType[] SQL_TYPES = new[] { NHibernateUtil.Decimal.SqlType };

		public static readonly Decimal3 Zero = new Decimal3( 0 );

		public int CompareTo( Decimal3 other ) { return decimalValue.CompareTo( other.decimalValue ); }

		public string ToString( string format, IFormatProvider format_provider ) { return decimalValue.ToString( format, format_provider ); }
		public override string ToString() { return ToString( null, null ); }
		/// <summary>
		/// Always a point separator and three places, independent of the current culture that
		/// ToString() falls back to.
		/// </summary>
		public string ToFullPrecisionInvariantString() { return DecimalToStringTools.FastDecimalToString( decimalValue, '.', 3 ); }

		/// <summary>
		/// There is no double cast here, so callers convert a double to decimal themselves before
		/// rounding.
		/// </summary>
		public static explicit operator Decimal3( decimal d ) { var result = new Decimal3( d ); result.Normalize(); return result; }
		public static implicit operator decimal( Decimal3 d ) { return d.decimalValue; }

		/// <summary>
		/// Comparison is by decimal value, which ignores trailing zeros: 1.2 and 1.200 are equal.
		/// </summary>
		public static bool operator ==( Decimal3 d1, Decimal3 d2 ) { return d1.decimalValue == d2.decimalValue; }
		public static bool operator !=( Decimal3 d1, Decimal3 d2 ) { return d1.decimalValue != d2.decimalValue; }

		public override int GetHashCode() { return decimalValue.GetHashCode(); }
		/// <summary>
		/// Only a boxed Decimal3 can be equal; a boxed decimal of the same value is not.
		/// </summary>
		public override bool Equals( object obj ) { return obj is Decimal3 && decimalValue == ((Decimal3)obj).decimalValue; }

		public static Decimal3 ParseInvariant( string text )
		{
			// Leading sign and decimal point are the only extras allowed, so "1,000.5" or " 2"
			// throws FormatException, while "0.0005" parses and rounds to 0.001.
			return (Decimal3)decimal.Parse( text, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture );
		}

		#region IConvertible: only ToDecimal, ToString and ToType convert
		public TypeCode GetTypeCode() { return TypeCode.Decimal; }
		public decimal ToDecimal( IFormatProvider provider ) { return decimalValue; }
		public string ToString( IFormatProvider provider ) { return ToString( null, provider ); }
		/// <summary>
		/// The provider is ignored; DecimalConverter converts with the current culture.
		/// </summary>
		public object ToType( Type conversionType, IFormatProvider provider ) { return new DecimalConverter().ConvertTo( decimalValue, conversionType ); }
		public bool ToBoolean( IFormatProvider provider ) { throw new InvalidCastException(); }
		public byte ToByte( IFormatProvider provider ) { throw new InvalidCastException(); }
		public char ToChar( IFormatProvider provider ) { throw new InvalidCastException(); }
		public DateTime ToDateTime( IFormatProvider provider ) { throw new InvalidCastException(); }
		public double ToDouble( IFormatProvider provider ) { throw new InvalidCastException(); }
		public short ToInt16( IFormatProvider provider ) { throw new InvalidCastException(); }
		public int ToInt32( IFormatProvider provider ) { throw new InvalidCastException(); }
		public long ToInt64( IFormatProvider provider ) { throw new InvalidCastException(); }
		public sbyte ToSByte( IFormatProvider provider ) { throw new InvalidCastException(); }
		public float ToSingle( IFormatProvider provider ) { throw new InvalidCastException(); }
		public ushort ToUInt16( IFormatProvider provider ) { throw new InvalidCastException(); }
		public uint ToUInt32( IFormatProvider provider ) { throw new InvalidCastException(); }
		public ulong ToUInt64( IFormatProvider provider ) { throw new InvalidCastException(); }
		#endregion

		#region NHibernate IUserType: one decimal column, database null is a null object
		object UserType.Assemble( object cached, object owner ) { return cached; }
		/// <summary>
		/// Returning the same boxed object is enough because no public member mutates a Decimal3.
		/// </summary>
		object UserType.DeepCopy( object valueToCopy ) { return valueToCopy; }
		object UserType.Disassemble( object valueToDisassemble ) { return valueToDisassemble; }
		bool UserType.Equals( object x, object y ) { return x == null ? y == null : x.Equals( y ); }
		int UserType.GetHashCode( object x ) { return x.GetHashCode(); }
		bool UserType.IsMutable { get { return false; } }
		object UserType.NullSafeGet( IDataReader rs, string[] names, object owner )
		{
			object result = NHibernateUtil.Decimal.NullSafeGet( rs, names[0] );
			// Wrapped without Normalize, so extra places stored in the column survive the read.
			return result == null ? (object)null : new Decimal3( (decimal)result );
		}
		void UserType.NullSafeSet( IDbCommand cmd, object val, int index )
		{
			// A non-null val must unbox as Decimal3; null is written as a database null.
			NHibernateUtil.Decimal.NullSafeSet( cmd, val == null ? null : (object)((Decimal3)val).decimalValue, index );
		}
		object UserType.Replace( object original, object target, object owner ) { return original; }
		Type UserType.ReturnedType { get { return typeof( Decimal3 ); } }
		SqlType[] UserType.SqlTypes { get { return SQL_TYPES; } }
		#endregion
	}
}
