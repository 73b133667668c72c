namespace CoreService.Database.Contract
{
    /// <summary>
    /// Allows for waiting for a database connection if service cannot connect initially.
    /// </summary>
    public interface IDeferredDbConnectionHandler
    {
        /// <summary>
        /// Blocks until a correct database connection is established.
        /// </summary>
        void WaitForConnection();
    }
}
