using System;
using NHibernate.SqlTypes;

namespace Midetia.Server.Database.UserTypes
{
    /// <summary>
    /// Stores a ulong (entity ids) in an Int64 column.
    /// </summary>
    public class ULongUserType : UnsignedUserType<ulong, long>
    {
        public ULongUserType()
            : base(Convert.ToInt64, Convert.ToUInt64, new SqlType[] { SqlTypeFactory.Int64 })
        { }
    }
}
