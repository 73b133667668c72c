using System.Collections.Generic;
using Autofac;
using Midetia.Server.Plugins;

namespace Midetia.Server
{
    /// <summary>
    /// The framework's own registrations; other plugins depend on it.
    /// </summary>
    public class CorePlugin : IPlugin
    {
        public IEnumerable<Module> GetAutofacModules()
        {
            yield return new CoreModule();
        }

        public bool CanActivate()
        {
            return true;
        }

        public void Activate(ILifetimeScope scope)
        {
        }

        public void Deactivate(ILifetimeScope scope)
        {
        }
    }
}
