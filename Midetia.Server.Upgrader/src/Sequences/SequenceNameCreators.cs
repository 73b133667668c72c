using Midetia.Server.Upgrader.Contract;

namespace Midetia.Server.Upgrader.Sequences
{
    /// <summary>
    /// Oracle: the sequence that the id trigger of a table reads, named like that trigger (table name cut to fit
    /// the 30-character limit with its suffix); upper case, as Oracle stores unquoted names.
    /// </summary>
    public class OracleSequenceNameCreator : ISequenceNameCreator
    {
        private const string Suffix = "_ID_SEQ";

        public string CreateSequenceName(string tableName)
        {
            return TableDefinitionColumnHelper.TrimConstraintName(tableName, 30 - Suffix.Length).ToUpper() + Suffix;
        }
    }

    /// <summary>
    /// PostgreSQL: the sequence of a serial id column, as PostgreSQL names it (table_column_seq, lower case).
    /// </summary>
    public class NpgsqlSequenceNameCreator : ISequenceNameCreator
    {
        public string CreateSequenceName(string tableName)
        {
            return tableName.ToLower() + "_id_seq";
        }
    }
}
