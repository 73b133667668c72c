/*
 * One persisted node of the setup tree: ParentId links to the parent row, and Value is stored as a
 * string together with its type.
 */
using CoreService.Utils.Contract;
using Midetia.Server.Database;

namespace CoreService.Database.Setup
{
    public class SetupKeyEntity : DatabaseEntity
    {
        public virtual ulong? ParentId { get; set; }
        public virtual string Name { get; set; }
        public virtual string Value { get; set; }
        public virtual SetupKeyValueType ValueType { get; set; }
    }
}
