namespace Midetia.Server.Upgrader.UpgradeExecution
{
    /// <summary>
    /// Interface for strategy which decides what upgrade should be executed.
    /// </summary>
    public interface IUpgradeExecutionStrategy
    {
        /// <summary>
        /// Determines whether strategy should execute upgrade - based on <paramref name="upgradesGroupComponentName"/>.
        /// </summary>
        /// <param name="upgradesGroupComponentName">Upgrade group name.</param>
        /// <returns>True if upgrade should be executed by this strategy. Otherwise false.</returns>
        bool CanBeExecuted(string upgradesGroupComponentName);
    }
}
