namespace Midetia.Server.Upgrader.DatabaseObjects
{
    /// <summary>
    /// Interface for obtaining <see cref="DatabaseObject"/> code.
    /// </summary>
    public interface IDatabaseObjectProvider
    {
        /// <summary>
        /// Gets <see cref="DatabaseObject"/> content from embedded resource based on <paramref name="name"/>, <paramref name="version"/>.
        /// </summary>
        /// <param name="name"><see cref="DatabaseObject"/> name.</param>
        /// <param name="version"><see cref="DatabaseObject"/> version.</param>
        /// <returns><see cref="DatabaseObject"/> code.</returns>
        string GetObjectContent(string name, string version);
    }
}
