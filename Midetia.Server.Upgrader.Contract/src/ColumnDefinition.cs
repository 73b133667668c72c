using NHibernate.Mapping;

namespace Midetia.Server.Upgrader.Contract
{
    /// <summary>
    /// Klasyczny obiekt definicji kolumny używany podczas upgradowania aplikacji.
    /// </summary>
    public class ColumnDefinition : Column
    {
        /// <summary>
        /// Tworzy instancję ColumnDefinition.
        /// </summary>
        public ColumnDefinition()
        {
        }

        /// <summary>
        /// Tworzy instancję ColumnDefinition.
        /// </summary>
        /// <param name="name">Nazwa kolumny.</param>
        public ColumnDefinition(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Nazwa ograniczenia not null.
        /// </summary>
        public string NotNullConstraintName
        {
            // Holds the name of the NOT NULL constraint for this column, separate from the column
            // name. Nothing in this class fills it in, so a caller has to set it, for example with
            // TableDefinitionColumnHelper.NotNullConstraintName.
            get;
            set;
        }
    }
}
