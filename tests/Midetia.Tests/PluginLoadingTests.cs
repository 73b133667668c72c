/*
 * Tests plugin loading order, dependency sorting and plugin configuration files. TestPlugin does
 * nothing on activation, so the tests see only which plugins the loader keeps and in what order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autofac;
using Midetia.Server.Plugins;
using Midetia.Server.Plugins.Configuration;
using Xunit;

namespace Midetia.Tests
{
    public class PluginLoadingTests
    {
        public class TestPlugin : IPlugin
        {
            public IEnumerable<Module> GetAutofacModules() { return Enumerable.Empty<Module>(); }
            public virtual bool CanActivate() { return true; }
            public void Activate(ILifetimeScope scope) { }
            public void Deactivate(ILifetimeScope scope) { }
        }

        [PluginDependency(typeof(BasePlugin))]
        public class DependentPlugin : TestPlugin { }

        public class BasePlugin : TestPlugin { }

        public class UnrelatedPlugin : TestPlugin { }

        public class InactivePlugin : TestPlugin
        {
            public override bool CanActivate() { return false; }
        }

        private class RefusingStrategy : IPluginLoaderStrategy
        {
            /// <summary>
            /// Refuses only UnrelatedPlugin, so the loader test can check that a refused plugin is
            /// dropped.
            /// </summary>
            public bool CanBeLoaded(IBasePlugin plugin) { return !(plugin is UnrelatedPlugin); }
        }

        private static DirectoryInfo EmptyDirectory()
        {
            // Creates a new, uniquely named folder in the temp path on every call.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
        }

        [Fact]
        public void Loader_orders_dependencies_before_dependents_and_skips_refused_and_inactive_plugins()
        {
            IEnumerable<IPlugin> registered;
            var loaded = new PluginLoader().LoadPlugins<IPlugin>(
                new IPlugin[] { new DependentPlugin(), new UnrelatedPlugin(), new BasePlugin(), new InactivePlugin() },
                EmptyDirectory(), new ContainerBuilder(), out registered, new RefusingStrategy());

            // From the input Dependent, Unrelated, Base, Inactive the loader keeps Base, then
            // Dependent. Unrelated is refused, Inactive fails CanActivate, and the dependency
            // moves ahead of its dependent.
            Assert.Equal(new[] { typeof(BasePlugin), typeof(DependentPlugin) }, loaded.Select(p => p.GetType()));
        }

        [Fact]
        public void Sorter_keeps_input_order_of_unrelated_nodes_and_refuses_cycles()
        {
            var dependencies = new Dictionary<string, string[]> { { "a", new[] { "c" } }, { "b", new string[0] }, { "c", new string[0] } };
            // Sort yields b, a, c, with dependents before what they need. Reversed, c comes before
            // a, and b keeps its input place after a.
            Assert.Equal(new[] { "c", "a", "b" }, TopologicalSorter.Sort(new[] { "a", "b", "c" }, n => dependencies[n]).Reverse());

            // a and b depend on each other; ToList enumerates the result, so the cycle is found
            // even if Sort yields lazily.
            Assert.Throws<InvalidOperationException>(() =>
                TopologicalSorter.Sort(new[] { "a", "b" }, n => new[] { n == "a" ? "b" : "a" }).ToList());
        }

        [Fact]
        public void Plugins_file_lists_names_with_their_activation_flag()
        {
            var path = Path.Combine(EmptyDirectory().FullName, "CentralaService.Plugins.config");
            File.WriteAllText(path, "<PluginsConfiguration><Plugin Name=\"DcDeliveryComplaints\" Activate=\"true\" />" +
                                    "<Plugin Name=\"PerspectivExport\" Activate=\"false\" /></PluginsConfiguration>");

            // Only entries with Activate set to true remain, in file order.
            var active = PluginsConfiguration.Load(path).Plugins.Where(p => p.Activate).Select(p => p.Name);

            Assert.Equal(new[] { "DcDeliveryComplaints" }, active);
        }
    }
}
