namespace Midetia.Server.Upgrader.Sequences
{
    /// <summary>
    /// A base interface for updating sequence autoincrement initial value after script upgrade.
    /// </summary>
    public interface ISequenceUpdater
    {
        /// <summary>
        /// Executes the UPDATE request and updates the sequence initial rowId value (equals).
        /// </summary>
        /// <param name="tableName">The name of the table (will be updated).</param>
        /// <param name="insertedId">The reference value to which sequence will try to advance to.</param>
        void UpdateSequence(string tableName, ulong insertedId);

        /// <summary>
        /// Gets the <see cref="ISequenceNameCreator">Specific class instance</see>.
        /// </summary>
        ISequenceNameCreator SequenceNameCreator { get; }
    }
}
