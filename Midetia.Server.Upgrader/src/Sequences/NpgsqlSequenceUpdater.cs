/*
 * Moves a PostgreSQL sequence past an explicitly inserted id, using a command supplied by the
 * caller whose text is overwritten on every call.
 */
using System.Data.Common;

namespace Midetia.Server.Upgrader.Sequences
{
    public class NpgsqlSequenceUpdater : ISequenceUpdater
    {
        private readonly DbCommand command;

        public NpgsqlSequenceUpdater(DbCommand command)
        {
            this.command = command;
            SequenceNameCreator = new NpgsqlSequenceNameCreator();
        }

        /// <summary>
        /// Reads last_value and calls setval only when insertedId is at least that value. For
        /// example, last_value 10 with insertedId 12 sets 13, while insertedId 7 leaves the
        /// sequence unchanged. A null result skips the update.
        /// </summary>
        public void UpdateSequence(string tableName, ulong insertedId)
        {
            var sequenceName = SequenceNameCreator.CreateSequenceName(tableName);

            command.CommandText = string.Format("SELECT last_value FROM {0}", sequenceName);
            dynamic lastValue = command.ExecuteScalar();
            var isSequenceValueApplied = (lastValue != null && insertedId >= (ulong)lastValue);

            if (!isSequenceValueApplied)
            {
                return;
            }

            ulong newSequenceValue = insertedId + 1;
            command.CommandText = string.Format("SELECT setval('{0}', {1})", sequenceName, newSequenceValue);
            command.ExecuteScalar();
        }

        public ISequenceNameCreator SequenceNameCreator { get; private set; }
    }
}
