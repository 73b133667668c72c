/*
 * Plugin entry point for the users service that registers no Autofac modules, always agrees to
 * activate, and does nothing on activation or deactivation.
 */
using Autofac;
using System.Collections.Generic;
using Midetia.Server.Plugins;

namespace CentralaService.Users
{
    public class UsersPlugin : IPlugin
    {
        public IEnumerable<Module> GetAutofacModules()
        {
            yield break;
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
