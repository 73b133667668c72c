using Midetia.Server.Plugins;

namespace Midetia.Server.Upgrader.Contract
{
    /// <summary>
    /// A plugin that brings the database upgrades of a component to the upgrader.
    /// </summary>
    public interface IUpgradePlugin : IBasePlugin
    {
    }
}
