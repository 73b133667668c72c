/*
 * Database entity for an overhead level with a name, string Guid, active and local flags, and a
 * default overhead as a double.
 */
using Midetia.Server.Database;

namespace CentralaService.Products.Contract.Entities
{
    public class OverheadLevel : DatabaseEntity
    {
        public virtual string Name { get; set; }
        public virtual bool Active { get; set; }
        public virtual string Guid { get; set; }
        public virtual bool Local { get; set; }
        public virtual double DefaultOverhead { get; set; }
    }
}
