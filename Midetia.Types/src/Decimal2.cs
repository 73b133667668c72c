/*
 * Wraps a decimal that the casts and ParseInvariant round half away from zero to hundredths
 * through Normalize. The private constructor, Zero and the NHibernate read path keep the given
 * value as is. Equality, ordering, hashing and formatting all defer to the wrapped decimal, which
 * the implicit cast hands back unchanged. For NHibernate the value lives in a single decimal
 * column, and a database null travels as a null reference rather than Zero.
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
	/// Fixed-point value rounded to two places, built like Decimal4: created by the decimal and double casts,
	/// invariant parsing, the database and the type converter.
	/// </summary>
	[TypeConverter( typeof( Decimal2Converter ) )]
	[Serializable()]
	public struct Decimal2 : IFormattable, UserType, IConvertible, IComparable<Decimal2>, IConvertibleToDecimal
	{
		decimal decimalValue;

		Decimal2( decimal d ) { decimalValue = d; }

		/// <summary>
		/// Rounds half away from zero to two places; 1.235 gives 1.24 and -1.235 gives -1.24.
		/// </summary>
		void Normalize()
		{
			// Scaling turns hundredths into units: 1.234 becomes 123.4, plus 0.5 gives 123.9,
			// floored to 123, times Unit is 1.23. A value too large to multiply by Scale throws
			// OverflowException.
			if( decimalValue < 0 )
				decimalValue = decimal.Ceiling( decimalValue * Scale - 0.5m ) * Unit;
			else
				decimalValue = decimal.Floor( decimalValue * Scale + 0.5m ) * Unit;
		}

		/// <summary>
		/// Scale and Unit must stay reciprocal; changing only one would rescale onto a different
		/// grid than the one the value was rounded on.
		/// </summary>
		const decimal Scale = 100m;
		const decimal Unit = 0.01m;
		static readonly SqlType[] SQL_TYPES = new[] { NHibernateUtil.Decimal.SqlType };

		public static readonly Decimal2 Zero = new Decimal2( 0 );

		public int CompareTo( Decimal2 other ) { return decimalValue.CompareTo( other.decimalValue ); }

		public string ToString( string format, IFormatProvider format_provider ) { return decimalValue.ToString( format, format_provider ); }
		public override string ToString() { return ToString( null, null ); }
		public string ToFullPrecisionInvariantString() { return DecimalToStringTools.FastDecimalToString( decimalValue, '.', 2 ); }

		/// <summary>
		/// Converting the double to decimal throws OverflowException for NaN, infinities and values
		/// outside the decimal range, before any rounding happens.
		/// </summary>
		public static explicit operator Decimal2( double d ) { var result = new Decimal2( (decimal)d ); result.Normalize(); return result; }
		public static explicit operator Decimal2( decimal d ) { var result = new Decimal2( d ); result.Normalize(); return result; }
		public static implicit operator decimal( Decimal2 d ) { return d.decimalValue; }

		/// <summary>
		/// Decimal equality ignores trailing zeros, so 1.5 and 1.50 are equal, and the decimal hash
		/// used below agrees with that.
		/// </summary>
		public static bool operator ==( Decimal2 d1, Decimal2 d2 ) { return d1.decimalValue == d2.decimalValue; }
		public static bool operator !=( Decimal2 d1, Decimal2 d2 ) { return d1.decimalValue != d2.decimalValue; }

		public override int GetHashCode() { return decimalValue.GetHashCode(); }
		public override bool Equals( object obj ) { return obj is Decimal2 && decimalValue == ((Decimal2)obj).decimalValue; }

		public static Decimal2 ParseInvariant( string text )
		{
			// Only a leading sign and a decimal point are accepted, so white space, group
			// separators or exponents throw FormatException; "-1.234" parses and the cast rounds
			// it to -1.23.
			return (Decimal2)decimal.Parse( text, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture );
		}

		#region IConvertible: only ToDecimal, ToString and ToType convert
		public TypeCode GetTypeCode() { return TypeCode.Decimal; }
		public decimal ToDecimal( IFormatProvider provider ) { return decimalValue; }
		public string ToString( IFormatProvider provider ) { return ToString( null, provider ); }
		/// <summary>
		/// The provider is not passed on, so DecimalConverter works with the current culture.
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
		object UserType.DeepCopy( object valueToCopy ) { return valueToCopy; }
		object UserType.Disassemble( object valueToDisassemble ) { return valueToDisassemble; }
		bool UserType.Equals( object x, object y ) { return x == null ? y == null : x.Equals( y ); }
		int UserType.GetHashCode( object x ) { return x.GetHashCode(); }
		bool UserType.IsMutable { get { return false; } }
		object UserType.NullSafeGet( IDataReader rs, string[] names, object owner )
		{
			object result = NHibernateUtil.Decimal.NullSafeGet( rs, names[0] );
			// The stored value is wrapped without Normalize, so a column holding more than two
			// places keeps them.
			return result == null ? (object)null : new Decimal2( (decimal)result );
		}
		void UserType.NullSafeSet( IDbCommand cmd, object val, int index )
		{
			// A non-null val must unbox as Decimal2, or the cast throws InvalidCastException.
			NHibernateUtil.Decimal.NullSafeSet( cmd, val == null ? null : (object)((Decimal2)val).decimalValue, index );
		}
		object UserType.Replace( object original, object target, object owner ) { return original; }
		Type UserType.ReturnedType { get { return typeof( Decimal2 ); } }
		SqlType[] UserType.SqlTypes { get { return SQL_TYPES; } }
		#endregion
	}
}
