namespace CoreService.Database.Contract.Setup
{
    /// <summary>
    /// The setup tree stored in the database.
    /// </summary>
    public interface ISetup
    {
        ISetupKey GetRoot();
    }
}
