/*
 * NHibernate user type mapping a Guid to a fixed-length string column. It writes lower-case text
 * and reads by parsing with the Guid constructor. Equality and hashing use parsed Guids, so string
 * and Guid forms, or differing case, compare equal. The type is immutable: copies are fresh Guids
 * and merge keeps the original.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Data;
using NHibernate.SqlTypes;
using NHibernate.UserTypes;

namespace Midetia.Server.Database.UserTypes
{
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "suffix is right here")]
    public class StringGuidUserType : IEnhancedUserType
    {
        #region IUserType Members

        public bool Equals(object x, object y)
        {
            if (x == null && y == null)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            // Both sides are parsed from ToString, so a string that is not a Guid throws
            // FormatException here.
            return new Guid(x.ToString()).Equals(new Guid(y.ToString()));
        }

        public int GetHashCode(object x)
        {
            if (x == null)
            {
                return 0;
            }

            // Hashes the parsed Guid, so values equal under Equals share a hash.
            return (new Guid(x.ToString()).GetHashCode());
        }

        public object DeepCopy(object value)
        {
            if (value == null)
            {
                return null;
            }

            // Returns a Guid even when the value arrives as a string.
            return new Guid(value.ToString());
        }

        public object Replace(object original, object target, object owner)
        {
            // Immutable values: a merge takes the detached entity's value as it is.
            return original;
        }

        public object Assemble(object cached, object owner)
        {
            return this.DeepCopy(cached);
        }

        public object Disassemble(object value)
        {
            return this.DeepCopy(value);
        }

        public SqlType[] SqlTypes
        {
            get
            {
                return new[] { new SqlType(DbType.StringFixedLength) };
            }
        }

        public Type ReturnedType
        {
            get { return typeof(Guid); }
        }

        public bool IsMutable
        {
            get { return false; }
        }

        public void NullSafeSet(IDbCommand cmd, object value, int index)
        {
            // A Guid's ToString is the 36-character hyphenated form, stored here in lower case.
            if (value == null)
            {
                ((IDataParameter)cmd.Parameters[index]).Value = DBNull.Value;
            }
            else
            {
                ((IDataParameter)cmd.Parameters[index]).Value = value.ToString().ToLower();
            }
        }

        public object NullSafeGet(IDataReader rs, string[] names, object owner)
        {
            var value = rs.GetValue(rs.GetOrdinal(names[0]));

            if (value == null || value == DBNull.Value)
            {
                return null;
            }

            return new Guid(value.ToString());
        }

        public object FromXMLString(string xml)
        {
            return Guid.Parse(xml);
        }

        public string ObjectToSQLString(object value)
        {
            Guid guid = (Guid)value;
            // Quoted literal in the same hyphenated D format; the cast needs a boxed Guid, so a
            // string throws InvalidCastException.
            return string.Format(CultureInfo.InvariantCulture, "'{0}'", guid.ToString("D"));
        }

        public string ToXMLString(object value)
        {
            // Accepts a string, returned as is, or a Guid formatted as D.
            if (value is string)
            {
                return (string)value;
            }
            else
            {
                Guid guid = (Guid)value;
                return guid.ToString("D");
            }
        }
        #endregion
    }
}
