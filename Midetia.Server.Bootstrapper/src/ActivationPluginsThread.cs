/*
 * Runs PluginsAdministrator.ActivatePlugins on a background thread, so the caller can wait for it
 * or stop it. The caller and the thread share the thread reference, a failure recorded by Run and
 * rethrown by Wait, and a volatile stop flag read through the delegate handed to the activator.
 * Start must come before Wait, which would otherwise find no thread. Stop before Start only sets
 * the flag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using log4net;
using Midetia.Server.Plugins;
using Midetia.Server.Plugins.Validation;

namespace Midetia.Server.Bootstrapper
{
    /// <summary>
    /// Loads and activates the plugins on a thread of its own; Stop ends the activation after the
    /// plugin being activated.
    /// </summary>
    public class ActivationPluginsThread
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ActivationPluginsThread));

        private readonly PluginsAdministrator pluginsAdministrator;
        private readonly IEnumerable<IPlugin> applicationComponents;
        private readonly IPluginLoaderStrategy loaderStrategy;
        private readonly IPluginActivationStrategy activationStrategy;
        private readonly string[] args;
        private readonly IPluginValidationStrategy validationStrategy;
        private Thread thread;
        /// <summary>
        /// Written by the activation thread and read by Wait only after Join, which makes the write
        /// visible to the waiting thread.
        /// </summary>
        private Exception failure;
        /// <summary>
        /// Volatile, so the activation thread sees a Stop made on another thread instead of a
        /// cached false.
        /// </summary>
        private volatile bool stopRequested;

        public ActivationPluginsThread(PluginsAdministrator pluginsAdministrator, IEnumerable<IPlugin> applicationComponents,
                                       IPluginLoaderStrategy loaderStrategy, IPluginActivationStrategy activationStrategy,
                                       string[] args, IPluginValidationStrategy validationStrategy)
        {
            this.pluginsAdministrator = pluginsAdministrator;
            this.applicationComponents = applicationComponents;
            this.loaderStrategy = loaderStrategy;
            this.activationStrategy = activationStrategy;
            this.args = args;
            this.validationStrategy = validationStrategy;
        }

        public void Start()
        {
            // As a background thread it does not keep the process alive once the foreground
            // threads have ended.
            thread = new Thread(Run) { IsBackground = true, Name = "Plugins activation" };
            thread.Start();
        }

        /// <summary>
        /// Waits for the activation to end and rethrows its failure.
        /// </summary>
        public void Wait()
        {
            thread.Join();
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
        }

        public void Stop()
        {
            // The flag is set before Join so the stop delegate returns true; Join then waits for
            // the plugin in progress to finish.
            stopRequested = true;
            if (thread != null)
                thread.Join();
        }

        private void Run()
        {
            try
            {
                pluginsAdministrator.ActivatePlugins(applicationComponents, loaderStrategy, activationStrategy, args,
                                                     validationStrategy, () => stopRequested);
            }
            catch (Exception e)
            {
                // Catching here keeps an unhandled exception from ending the process; the failure
                // reaches a caller only through Wait.
                Logger.Fatal("Plugins activation failed", e);
                failure = e;
            }
        }
    }
}
