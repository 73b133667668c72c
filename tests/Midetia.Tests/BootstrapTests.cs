/*
 * Exercises plugin bootstrap and the Quartz-backed scheduler. The first test reads plugin names
 * from a plugins file, adds their dependencies and activates them on a separate thread. The
 * recording plugins log activation and deactivation into one static list, so the order across
 * plugins can be asserted. The second test wires the scheduler plugin into a container and waits
 * for a cron task resolved from it to signal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Autofac;
using CoreService.Bootstrap.Contract.Plugins;
using CoreService.Utils;
using CoreService.Utils.Contract.Quartz;
using Midetia.Server;
using Midetia.Server.Bootstrapper;
using Midetia.Server.Plugins;
using Midetia.Server.Scheduler;
using Xunit;

namespace Midetia.Tests
{
    public abstract class RecordingPlugin : IPlugin
    {
        /// <summary>
        /// Static and shared by every subclass; nothing clears it, so the expected content assumes
        /// that only the bootstrap test activates these plugins.
        /// </summary>
        public static readonly List<string> Log = new List<string>();

        public IEnumerable<Module> GetAutofacModules() { return Enumerable.Empty<Module>(); }
        public bool CanActivate() { return true; }
        public void Activate(ILifetimeScope scope) { Log.Add("activate " + GetType().Name); }
        public void Deactivate(ILifetimeScope scope) { Log.Add("deactivate " + GetType().Name); }
    }

    [BusinessPlugin("Orders")]
    [PluginDependency(typeof(StoragePlugin))]
    public class OrdersPlugin : RecordingPlugin { }

    public class StoragePlugin : RecordingPlugin { }

    [BusinessPlugin("Unused")]
    public class UnusedPlugin : RecordingPlugin { }

    public class PingTask : ICoreTask
    {
        /// <summary>
        /// Static so the test can wait on the signal set by whichever instance the container
        /// creates.
        /// </summary>
        public static readonly ManualResetEventSlim Ran = new ManualResetEventSlim(false);

        public void Run() { Ran.Set(); }
    }

    public class BootstrapTests
    {
        [Fact]
        public void Configured_plugin_is_activated_after_its_dependency_and_deactivated_before_it()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // The file names "orders" in lowercase, and the test expects it to select
            // OrdersPlugin, registered as "Orders". UnusedPlugin is not listed, so it stays
            // inactive.
            File.WriteAllText("Test.Plugins.config", "<PluginsConfiguration><Plugin Name=\"orders\" Activate=\"true\" /></PluginsConfiguration>");
            var finder = new PluginFinder(new StrictPluginSelector());
            var strategy = new PluginStrategy(finder.GetWithDependencies(finder.GetPluginsFromFile("Test.Plugins.config")));
            var administrator = new PluginsAdministrator(".");

            var activation = new ActivationPluginsThread(administrator, new IPlugin[0], strategy, strategy, null, null);
            // Wait blocks until the activation thread finishes, so the log is complete before
            // deactivation starts.
            activation.Start();
            activation.Wait();
            administrator.DeactivatePlugins();

            Assert.Equal(new[] { "activate StoragePlugin", "activate OrdersPlugin", "deactivate OrdersPlugin", "deactivate StoragePlugin" },
                         RecordingPlugin.Log);
        }

        [Fact]
        public void Cron_task_fires_and_is_resolved_from_the_container()
        {
            var schedulerPlugin = new SchedulerPlugin();
            var builder = new ContainerBuilder();
            builder.RegisterModule(new CoreModule());
            builder.RegisterModule(schedulerPlugin.GetAutofacModules().Single());
            builder.RegisterModule(new CoreServiceModule());
            builder.RegisterType<PingTask>();
            using (var container = builder.Build())
            {
                schedulerPlugin.Activate(container);
                // A Quartz cron expression with a seconds field; "* * * * * ?" fires every second.
                var handle = container.Resolve<ICoreScheduler>().ScheduleWithCron<PingTask>("* * * * * ?");

                Assert.True(PingTask.Ran.Wait(TimeSpan.FromSeconds(10)));
                // The task is unscheduled before the plugin is deactivated and the container
                // disposed.
                handle.Unschedule();
                schedulerPlugin.Deactivate(container);
            }
        }
    }
}
