/*
 * Maps a DateTime property to a single double database column for NHibernate, converting with the
 * BorlandDateTime helpers in both directions. On read, NullSafeGet takes the double from the first
 * mapped column and turns null or negative values into a null result. On write, NullSafeSet stores
 * null for a null value or any date before 30 December 1899, and otherwise stores the converted
 * double. The type reports itself immutable, so the copy, cache and merge members all hand back
 * the value they receive.
 */
using System;
using System.Data;
using CoreService.Utils.Contract.DateTimeTools;
using NHibernate;
using NHibernate.SqlTypes;
using NHibernate.UserTypes;

namespace CoreService.Database.Contract
{
    public class BorlandDateTimeType: IUserType
    {
        #region IUserType Members
        /// <summary>
        /// The mapping uses exactly one column, which is why NullSafeGet only reads names[0].
        /// </summary>
        public SqlType[] SqlTypes
        {
            get { return new[] {new SqlType(DbType.Double)}; }
        }

        public Type ReturnedType
        {
            get { return typeof (DateTime); }
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="x">Object x</param>
        /// <param name="y">Object y</param>
        /// <returns>True or False</returns>
        public bool Equals(object x, object y)
        {
            // Two nulls pass here; two boxed DateTime values are normally different objects, so
            // they fall through to the value comparison below.
            if (x == y)
                return true;
            var xDateTime = x as DateTime?;
            var yDateTime = y as DateTime?;
            // A null on one side only, or an argument that is not a DateTime, counts as not equal.
            if (!xDateTime.HasValue || !yDateTime.HasValue)
                return false;
            return xDateTime.Equals(yDateTime);
        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <param name="x">Object x</param>
        /// <returns>Object x hash code</returns>
        public int GetHashCode(object x)
        {
            return x.GetHashCode();
        }

        /// <summary>
        /// NullSafeGet
        /// </summary>
        /// <param name="rs">IDataReader</param>
        /// <param name="names">string[]</param>
        /// <param name="owner">object</param>    
        /// <returns>DateTime?</returns>
        public object NullSafeGet(IDataReader rs, string[] names, object owner)
        {
            var x = (double?) NHibernateUtil.Double.NullSafeGet(rs, names[0]);
            // A null column and any negative number both read back as a null DateTime; 0.0 and
            // above are converted.
            if (x.HasValue && x.Value >= 0.0)
                return BorlandDateTime.FromBorlandDateTime(x.Value);
            return null;
        }

        /// <summary>
        /// NullSafeSet
        /// </summary>
        /// <param name="cmd">IDbCommand</param>
        /// <param name="value">object</param>
        /// <param name="index">int</param>    
        /// <returns>nothing</returns>
        public void NullSafeSet(IDbCommand cmd, object value, int index)
        {
            // For example, 1899-12-29 is written as a null parameter while 1899-12-30 is
            // converted; a non-null value that is not a DateTime throws InvalidCastException at
            // this cast.
            if (value == null || (DateTime)value < new DateTime(1899,12,30))
            {
                NHibernateUtil.Double.NullSafeSet(cmd, null, index);
            }
            else
            {
                value = BorlandDateTime.ToBorlandDateTime((DateTime) value);
                NHibernateUtil.Double.NullSafeSet(cmd, value, index);
            }
        }

        /// <summary>
        /// DeepCopy
        /// </summary>
        /// <param name="value">object</param>        
        /// <returns>object</returns>
        public object DeepCopy(object value)
        {
            // Both branches return the same reference; since IsMutable is false, sharing the boxed
            // DateTime is enough.
            return value == null ? null : value;
        }

        /// <summary>
        /// Replace
        /// </summary>
        /// <param name="original">original</param>        
        /// <returns>original</returns>
        public object Replace(object original, object target, object owner)
        {
            // Because the value is immutable, merging keeps the incoming original rather than
            // copying into the target.
            return original;
        }

        /// <summary>
        /// Assemble
        /// </summary>           
        /// <param name="cached">original</param>        
        /// <returns>DeepCopy(cached)</returns>
        public object Assemble(object cached, object owner)
        {
            // Cached and live forms are the same boxed DateTime, so assembling only goes through
            // DeepCopy.
            return DeepCopy(cached);
        }

        /// <summary>
        /// Disassemble
        /// </summary>           
        /// <param name="value">object</param>        
        /// <returns>DeepCopy(value)</returns>
        public object Disassemble(object value)
        {
            return DeepCopy(value);
        }


        /// <summary>
        /// IsMutable
        /// </summary>              
        /// <returns>false</returns>
        public bool IsMutable
        {
            get { return false; }           
        }     
        #endregion
}
}
