namespace CoreService.Utils.Contract
{
    /// <summary>
    /// Values given on the command line that other components need.
    /// </summary>
    public class CommandLineArguments
    {
        /// <summary>
        /// The --url= value, or null when only the database properties file applies.
        /// </summary>
        public string DatabaseUrl { get; set; }
    }
}
