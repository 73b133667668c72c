/*
 * Entity record for a named database object, its version string and the time it was last modified.
 */
using System;
using Midetia.Server.Database;

namespace Midetia.Server.Upgrader.DatabaseObjects
{
    public class DatabaseObject : DatabaseEntity
    {
        public virtual string Name { get; set; }

        public virtual string Version { get; set; }

        public virtual DateTime ModificationDate { get; set; }
    }
}
