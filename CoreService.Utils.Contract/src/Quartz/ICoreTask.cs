namespace CoreService.Utils.Contract.Quartz
{
    /// <summary>
    /// A scheduled task, resolved in its own lifetime scope for every run.
    /// </summary>
    public interface ICoreTask
    {
        void Run();
    }
}
