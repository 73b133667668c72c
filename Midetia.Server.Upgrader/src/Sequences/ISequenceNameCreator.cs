namespace Midetia.Server.Upgrader.Sequences
{
    /// <summary>
    /// Base interface for SequenceNameCreators.
    /// SequenceNameCreator is resposible for creating a specific sequence name.
    /// </summary>
    public interface ISequenceNameCreator
    {
        /// <summary>
        /// Creates a sequencename.
        /// <b> Reffer to <see cref="ISequenceUpdater"/> for more info </b>.
        /// </summary>
        /// <param name="tableName">The name of the table for this seccence.</param>
        /// <returns>A sequence name for the specified table.</returns>
        string CreateSequenceName(string tableName);
    }
}
