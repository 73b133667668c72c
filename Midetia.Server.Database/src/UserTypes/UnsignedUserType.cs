/*
 * Generic NHibernate user type for a value type TClr stored as TDb; the subclass's constructor
 * supplies the two conversion delegates and the column SQL types. Values are immutable, so
 * copying, caching and merging pass them through unchanged. Reads convert with the CLR delegate
 * and writes with the DB delegate. A NULL column reads as default(TClr), not null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using NHibernate.SqlTypes;
using NHibernate.UserTypes;

namespace Midetia.Server.Database.UserTypes
{
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "suffix is right here")]
    public class UnsignedUserType<TClr, TDb> : IUserType
        where TClr : struct
    {
        private readonly Func<object, TDb> convertToDb;
        private readonly Func<object, TClr> convertToClr;
        private SqlType[] sqlTypes;

        public UnsignedUserType(Func<object, TDb> convertToDb, Func<object, TClr> convertToClr, SqlType[] mappedTypes)
        {
            this.convertToDb = convertToDb;
            this.convertToClr = convertToClr;
            this.sqlTypes = mappedTypes;
        }

        #region IUserType Members

        public object Assemble(object cached, object owner)
        {
            return this.DeepCopy(cached);
        }

        public object DeepCopy(object value)
        {
            return value;
        }

        public object Disassemble(object value)
        {
            return this.DeepCopy(value);
        }

        public bool Equals(object x, object y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }
            // Both values are unboxed to TClr and compared with the default comparer; a boxed
            // value of another type throws InvalidCastException.
            return Comparer<TClr>.Default.Compare((TClr)x, (TClr)y) == 0;
        }

        public int GetHashCode(object x)
        {
            // Uses the boxed value's own hash, which agrees with Equals for equal TClr values.
            return x.GetHashCode();
        }

        public bool IsMutable
        {
            get { return false; }
        }

        public object NullSafeGet(IDataReader rs, string[] names, object owner)
        {
            var value = rs.GetValue(rs.GetOrdinal(names[0]));

            if (value == null || value == DBNull.Value)
            {
                // Example: with UIntUserType a NULL column yields 0, so after load NULL and 0 look
                // the same.
                return default(TClr);
            }

            return this.convertToClr(value);
        }

        public void NullSafeSet(IDbCommand cmd, object value, int index)
        {
            if (value == null)
            {
                ((IDataParameter)cmd.Parameters[index]).Value = DBNull.Value;
            }
            else
            {
                ((IDataParameter)cmd.Parameters[index]).Value = this.convertToDb(value);
            }
        }

        public object Replace(object original, object target, object owner)
        {
            // Immutable values: a merge takes the detached entity's value as it is.
            return original;
        }

        public Type ReturnedType
        {
            get { return typeof(TClr); }
        }

        public SqlType[] SqlTypes
        {
            get { return this.sqlTypes; }
            private set { this.sqlTypes = value; }
        }
        #endregion
    }
}
