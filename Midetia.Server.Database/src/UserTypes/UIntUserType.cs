/*
 * Maps a uint to an Int32 column through UnsignedUserType, using Convert.ToInt32 to write and
 * Convert.ToUInt32 to read.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using NHibernate.SqlTypes;

namespace Midetia.Server.Database.UserTypes
{
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "suffix is right here")]
    public class UIntUserType : UnsignedUserType<uint, int>
    {
        /// <summary>
        /// A value above 2147483647 makes Convert.ToInt32 throw OverflowException on write.
        /// </summary>
        public UIntUserType()
            : base(Convert.ToInt32, Convert.ToUInt32, new SqlType[] { SqlTypeFactory.Int32 })
        { }
    }
}
