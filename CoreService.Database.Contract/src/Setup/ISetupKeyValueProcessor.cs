namespace CoreService.Database.Contract.Setup
{
    /// <summary>
    /// Allows for post-processing values of configuration keys.
    /// </summary>
    public interface ISetupKeyValueProcessor
    {
        /// <summary>
        /// Allows to manipulate the value of the setup key. This value will be parsed afterwards by
        /// the standard parsing rules.
        /// </summary>
        /// <param name="keyValue">Original value of the setup key.</param>
        /// <returns>Processed value of the setup key.</returns>
        string ProcessKeyValue(string keyValue);
    }
}
