using Autofac;
using System.Collections.Generic;
using Midetia.Server.Plugins;

namespace Midetia.Server.Database
{
    /// <summary>
    /// The Database plugin. In general it's a wrapper for FluentNHibernate and allows Autofac to do
    /// database transaction associated units of work.
    /// </summary>
    [PluginDependency(typeof(CorePlugin))]
    public class DatabasePlugin : IPlugin
    {
        /// <summary>
        /// Activation and deactivation do nothing; all setup comes from the Autofac module returned
        /// below.
        /// </summary>
        public void Activate(ILifetimeScope scope)
        {
        }

        public void Deactivate(ILifetimeScope scope)
        {
        }

        public IEnumerable<Module> GetAutofacModules()
        {
            yield return new DatabaseModule();
        }

        /// <summary>
        /// No activation precondition is checked.
        /// </summary>
        public bool CanActivate()
        {
            return true;
        }

        /// <summary>
        /// Parameterless constructor for plugins.
        /// </summary>
        public DatabasePlugin()
        {
        }
    }
}
