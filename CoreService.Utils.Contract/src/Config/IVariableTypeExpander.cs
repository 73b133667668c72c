namespace CoreService.Utils.Contract.Config
{
    /// <summary>
    /// One kind of variable in configuration text (e.g. %ENV%).
    /// </summary>
    public interface IVariableTypeExpander
    {
        /// <summary>
        /// True only when Expand would change the line.
        /// </summary>
        bool CheckForAnyMatch(string line);

        /// <summary>
        /// Replaces every occurrence, or throws InvalidConfigurationException.
        /// </summary>
        void Expand(ref string line);
    }
}
