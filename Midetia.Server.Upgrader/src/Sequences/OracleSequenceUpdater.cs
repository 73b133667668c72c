/*
 * Moves an Oracle sequence past an id that was inserted explicitly into a table, using one shared
 * command for every statement. The sequence name is derived from the table name, and a sequence
 * that does not exist is left alone.
 */
using System.Data.Common;

namespace Midetia.Server.Upgrader.Sequences
{
    public class OracleSequenceUpdater : ISequenceUpdater
    {
        private readonly DbCommand command;

        public ISequenceNameCreator SequenceNameCreator { get; private set; }

        public OracleSequenceUpdater(DbCommand command)
        {
            this.command = command;
            SequenceNameCreator = new OracleSequenceNameCreator();
        }

        public void UpdateSequence(string tableName, ulong insertedId)
        {
            string sequenceName = SequenceNameCreator.CreateSequenceName(tableName);
            // Stays null when the sequence is absent, which skips the reset below.
            dynamic currentValue = null;
            
            command.CommandText = string.Format("SELECT Sequence_Name from user_sequences WHERE Sequence_Name = '{0}'", sequenceName);

            bool sequenceExists = command.ExecuteScalar() != null;

            if (sequenceExists)
            {
                // Reading NEXTVAL advances the sequence by one, even when no reset follows.
                command.CommandText = string.Format("SELECT {0}.NEXTVAL FROM DUAL", sequenceName);
                currentValue = command.ExecuteScalar();
            }

            // For example, inserted id 10 with NEXTVAL 7 drops the sequence and recreates it
            // starting at 11, while NEXTVAL 12 leaves it unchanged.
            if (currentValue != null &&
                insertedId >= (ulong) currentValue)
            {
                ulong newValue = insertedId + 1;

                command.CommandText = string.Format("DROP SEQUENCE {0}", sequenceName);
                command.ExecuteScalar();
                command.CommandText = string.Format("CREATE SEQUENCE {0} INCREMENT BY 1 START WITH {1}", sequenceName, newValue);
                command.ExecuteScalar();
            }
        }
    }
}
