/*
 * PluginLoader uses this predicate to filter plugins before their modules are registered.
 */
namespace Midetia.Server.Plugins
{
    public interface IPluginLoaderStrategy
    {
        bool CanBeLoaded(IBasePlugin plugin);
    }
}
