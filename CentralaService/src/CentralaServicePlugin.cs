/*
 * Declares the Centrala service as a plugin requiring the Core, Scheduler, Bootstrap and
 * CoreService plugins. It adds no Autofac modules, always reports it can activate, and does
 * nothing on activation or deactivation.
 */
using System.Collections.Generic;
using Autofac;
using Midetia.Server;
using Midetia.Server.Plugins;
using Midetia.Server.Scheduler;
using CentralaService.Bootstrap;
using CoreService.Utils;

namespace CentralaService
{
    [PluginDependency(typeof(CorePlugin))]
    [PluginDependency(typeof(SchedulerPlugin))]   
    [PluginDependency(typeof(BootstrapPlugin))]
    [PluginDependency(typeof(CoreServicePlugin))]
    internal class CentralaServicePlugin : IPlugin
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
