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
	/// Fixed-point value rounded to two places, built like Decimal4: created by the int, double and
	/// decimal casts, parsing, the database and the type converter.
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
			if( decimalValue < 0 )
				decimalValue = decimal.Ceiling( decimalValue * Scale - 0.5m ) * Unit;
			else
				decimalValue = decimal.Floor( decimalValue * Scale + 0.5m ) * Unit;
		}

		const decimal Scale = 100m;
		const decimal Unit = 0.01m;
		static readonly SqlType[] SQL_TYPES = new[] { NHibernateUtil.Decimal.SqlType };

		public static readonly Decimal2 Zero = new Decimal2( 0 );
		public static readonly Decimal2 One = new Decimal2( 1 );
		public static readonly Decimal2 Const_0_01 = new Decimal2( Unit );
		public static readonly Decimal2 Const_100 = new Decimal2( Scale );

		public int CompareTo( Decimal2 other ) { return decimalValue.CompareTo( other.decimalValue ); }
		public static int Compare( Decimal2 x, Decimal2 y ) { return x.CompareTo( y ); }

		public string ToString( string format, IFormatProvider format_provider ) { return decimalValue.ToString( format, format_provider ); }
		public override string ToString() { return ToString( null, null ); }
		public string ToFullPrecisionString() { return String.Format( "{0:F2}", decimalValue ); }
		public string ToShortestString() { return DecimalToStringTools.DecimalToShortestString( decimalValue, "{0:F2}" ); }
		public string ToInvariantString() { return DecimalToStringTools.FastInvariantDecimalToString( decimalValue ); }
		public string ToFullPrecisionInvariantString() { return DecimalToStringTools.FastDecimalToString( decimalValue, '.', 2 ); }

		/// <summary>
		/// An int needs no rounding, so Normalize is skipped.
		/// </summary>
		public static implicit operator Decimal2( int i ) { return new Decimal2( i ); }
		public static explicit operator Decimal2( double d ) { var result = new Decimal2( (decimal)d ); result.Normalize(); return result; }
		public static explicit operator Decimal2( decimal d ) { var result = new Decimal2( d ); result.Normalize(); return result; }
		public static implicit operator decimal( Decimal2 d ) { return d.decimalValue; }

		/// <summary>
		/// Sum and difference go through the decimal cast, so the result is rounded again.
		/// </summary>
		public static Decimal2 operator +( Decimal2 d1, Decimal2 d2 ) { return (Decimal2)( d1.decimalValue + d2.decimalValue ); }
		public static Decimal2 operator -( Decimal2 d1, Decimal2 d2 ) { return (Decimal2)( d1.decimalValue - d2.decimalValue ); }
		public static Decimal2 operator -( Decimal2 d ) { return new Decimal2( -d.decimalValue ); }
		public static bool operator ==( Decimal2 d1, Decimal2 d2 ) { return d1.decimalValue == d2.decimalValue; }
		public static bool operator !=( Decimal2 d1, Decimal2 d2 ) { return d1.decimalValue != d2.decimalValue; }

		public override int GetHashCode() { return decimalValue.GetHashCode(); }
		public override bool Equals( object obj ) { return obj is Decimal2 && decimalValue == ((Decimal2)obj).decimalValue; }

		/// <summary>
		/// Scales to a whole count of hundredths; the 0.01 nudge guards against the double floor
		/// landing one below, so 1.23 stores as 123.
		/// </summary>
		public long ToDBStorageType() { return (long)Math.Floor( (double)( decimalValue * Scale + Unit ) ); }
		public static Decimal2 FromDBStorageType( long storage ) { return new Decimal2( storage * Unit ); }

		public static Decimal2 ParseInvariant( string text )
		{
			return (Decimal2)decimal.Parse( text, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture );
		}

		/// <summary>
		/// Uses the current culture and rounds to two places, unlike ParseInvariant.
		/// </summary>
		public static Decimal2 Parse( string arg ) { return (Decimal2)decimal.Parse( arg ); }

		/// <summary>
		/// Uses the current culture; result is Zero whenever false is returned.
		/// </summary>
		public static bool TryParse( string s, out Decimal2 result )
		{
			result = Zero;
			try
			{
				decimal d;
				if( !decimal.TryParse( s, out d ) ) return false;
				result = (Decimal2)d;
				return true;
			}
			catch( OverflowException ) { return false; }
		}

		/// <summary>
		/// Round toward positive / negative infinity at two places.
		/// </summary>
		public static Decimal2 ConvertWithRoundingUp( decimal value ) { return new Decimal2( Unit * DecimalTools.Ceiling( Scale * value ) ); }
		public static Decimal2 ConvertWithRoundingDown( decimal value ) { return new Decimal2( Unit * decimal.Floor( Scale * value ) ); }

		#region IConvertible: only ToDecimal, ToString and ToType convert
		public TypeCode GetTypeCode() { return TypeCode.Decimal; }
		public decimal ToDecimal( IFormatProvider provider ) { return decimalValue; }
		public string ToString( IFormatProvider provider ) { return ToString( null, provider ); }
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
			return result == null ? (object)null : new Decimal2( (decimal)result );
		}
		void UserType.NullSafeSet( IDbCommand cmd, object val, int index )
		{
			NHibernateUtil.Decimal.NullSafeSet( cmd, val == null ? null : (object)((Decimal2)val).decimalValue, index );
		}
		object UserType.Replace( object original, object target, object owner ) { return original; }
		Type UserType.ReturnedType { get { return typeof( Decimal2 ); } }
		SqlType[] UserType.SqlTypes { get { return SQL_TYPES; } }
		#endregion
	}
}
