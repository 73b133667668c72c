/*
 * Declares a predicate that decides whether a given plugin may be activated.
 */
namespace Midetia.Server.Plugins
{
    public interface IPluginActivationStrategy
    {
        bool CanBeActivated(IPlugin plugin);
    }
}
