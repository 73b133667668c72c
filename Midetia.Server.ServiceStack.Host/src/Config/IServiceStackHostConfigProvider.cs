namespace Midetia.Server.ServiceStack.Host.Config
{
    public interface IServiceStackHostConfigProvider
    {
        /// <summary>
        /// The URL the host listens on, e.g. http://*:8089/.
        /// </summary>
        string HostUrl { get; }

        bool DebugMode { get; }
    }
}
