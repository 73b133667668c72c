namespace CoreService.Database.Contract
{
    /// <summary>
    /// Allows for retrieving environment-based Oracle connection properties.
    /// </summary>
    public interface IDatabaseProperties
    {
        /// <summary>
        /// <para>File name, extension included.</para>
        /// <para>File contains various environment-based Oracle connection properties.</para>
        /// </summary>
        string GetDatabasePropertiesFileName();
    }
}
