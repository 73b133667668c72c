using System.Collections.Generic;
using NHibernate.Mapping;

namespace Midetia.Server.Upgrader.Contract
{
    /// <summary>
    /// Definicja tabeli używana podczas tworzenia i upgradu bazy.
    /// </summary>
    public class TableDefinition : Table
    {
        /// <summary>
        /// Tworzy istancję TableDefinition.
        /// </summary>
        public TableDefinition()
        {
            // Starts as an empty list, so the AddForeignKey helpers can append to it without a
            // null check. The setter is private, so the list object itself can't be replaced.
            ForeignKeys = new List<ForeignKey>();
            // Every table definition starts out quoted, so NHibernate writes its name in the
            // dialect's quote characters.
            IsQuoted = true;
        }

        /// <summary>
        /// Klucze obce tej tabeli.
        /// </summary>
        public List<ForeignKey> ForeignKeys
        {
            get;
            private set;
        }
    }
}
