namespace CoreService.Utils.Contract.ParentApp
{
    /// <summary>
    /// The application hosting the core services (e.g. "CS").
    /// </summary>
    public interface IParentAppInfo
    {
        string AppAbbreviation { get; }
    }
}
