/*
 * Plugin that only supplies BootstrapModule's Autofac registrations; Activate and Deactivate do
 * nothing, and CanActivate always returns true.
 */
using System.Collections.Generic;
using Autofac;
using Midetia.Server.Plugins;

namespace CentralaService.Bootstrap;

public class BootstrapPlugin: IPlugin
{
    public void Activate(ILifetimeScope scope)
    {
      
    }

    public void Deactivate(ILifetimeScope scope)
    {
    
    }

    public IEnumerable<Module> GetAutofacModules()
    {
        // Each enumeration creates a fresh module instance.
        yield return new BootstrapModule();
    }

    public bool CanActivate()
    {
        return true;    
    }
}
