/*
 * Maps a string property to a fixed-length ANSI column and trims leading and trailing whitespace
 * both when reading and when writing. Padding stored in the column therefore never reaches the
 * entity, and padded values are not written. Strings are immutable, so the copy members only
 * produce equal values and Replace returns the original.
 */
using System;
using System.Data;
using NHibernate;
using NHibernate.SqlTypes;
using NHibernate.UserTypes;

namespace Midetia.Server.Database.Mappings
{
    public class TrimmedStringUserType : IUserType
    {
        #region IUserType Members

        public bool IsMutable
        {
            get { return false; }
        }


        public Type ReturnedType
        {
            get { return typeof (string); }
        }


        public SqlType[] SqlTypes
        {
            // Declares the column as fixed-length ANSI, while actual reads and writes go through
            // NHibernateUtil.String.
            get { return new[] {new SqlType(DbType.AnsiStringFixedLength)} ; }
        }


        public object Assemble(object cached, object owner)
        {
            return DeepCopy(cached);
        }

        public object DeepCopy(object value)
        {
            if (value == null)
            {
                return null;
            }
            // string.Copy returns a separate instance with the same characters.
            return string.Copy((string) value);
        }

        public object Disassemble(object value)
        {
            return DeepCopy(value);
        }

        /// <summary>
        /// Hides the static object.Equals(object, object) to implement IUserType. null equals only
        /// null, otherwise string value equality applies.
        /// </summary>
        public new bool Equals(object x, object y)
        {
            if (x == null)
            {
                return y == null;
            }
            return x.Equals(y);
        }

        public int GetHashCode(object x)
        {
            return x.GetHashCode();
        }

        public object NullSafeGet(IDataReader rs, string[] names, object owner)
        {
            var value = (string) NHibernateUtil.String.NullSafeGet(rs, names[0]);
            if (value == null)
            {
                return null;
            }

            // e.g. a padded column value "AB   " is returned as "AB".
            return value.Trim();
        }

        public void NullSafeSet(IDbCommand cmd, object value, int index)
        {
            if (value == null)
            {
                NHibernateUtil.String.NullSafeSet(cmd, null, index);
                return;
            }
            // Both ends are trimmed before writing, so " AB " is stored as "AB" plus whatever
            // padding the database adds.
            value = ((string) value).Trim();
            NHibernateUtil.String.NullSafeSet(cmd, value, index);
        }

        public object Replace(object original, object target, object owner)
        {
            return original;
        }

        #endregion
    }
}
