using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using log4net;
using Midetia.Server.Plugins;

namespace Midetia.Server.Bootstrapper
{
    /// <summary>
    /// Base of a plugin-hosting service. StartService(true, args) runs it in the console: OnStart,
    /// then it runs until Ctrl+C or SIGTERM, then OnStop. StartService(false, args) runs it under the
    /// service control manager.
    /// </summary>
    public abstract class ServiceBootstrapper : ServiceBase
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ServiceBootstrapper));

        protected ServiceBootstrapper(string serviceName, string pluginsDirectoryPath)
        {
            ServiceName = serviceName;
            PluginsAdministrator = new PluginsAdministrator(pluginsDirectoryPath);
        }

        protected PluginsAdministrator PluginsAdministrator { get; private set; }

        protected ActivationPluginsThread ActivationPluginsThread { get; set; }

        /// <summary>
        /// True in the console, where OnStart returns once the plugins are active; a service start
        /// must not wait that long.
        /// </summary>
        protected bool WaitOnPluginsActivation { get; private set; }

        protected abstract IEnumerable<IPlugin> GetApplicationComponents();

        public void StartService(bool runInConsole, string[] args)
        {
            if (!runInConsole)
            {
                // A service starts in the system directory; plugins and settings are beside the executable.
                Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
                Run(this);
                return;
            }

            WaitOnPluginsActivation = true;
            var stopRequested = new ManualResetEvent(false);
            ListenForStopSignals(stopRequested);
            try
            {
                OnStart(args);
            }
            catch (Exception e)
            {
                Logger.Fatal("Start failed", e);
                OnStop();
                Environment.ExitCode = 1;
                return;
            }

            Logger.InfoFormat("{0} is running; Ctrl+C or SIGTERM stops it", ServiceName);
            stopRequested.WaitOne();
            OnStop();
        }

        protected override void OnStop()
        {
            if (ActivationPluginsThread != null)
                ActivationPluginsThread.Stop();
            PluginsAdministrator.DeactivatePlugins();
        }

        private static void ListenForStopSignals(EventWaitHandle stopRequested)
        {
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stopRequested.Set();
            };

            // SIGTERM reaches a Mono process only through Mono.Posix's UnixSignal (a WaitHandle).
            const string posix = ", Mono.Posix, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756";
            var signalType = Type.GetType("Mono.Unix.UnixSignal" + posix);
            var signumType = Type.GetType("Mono.Unix.Native.Signum" + posix);
            if (signalType == null || signumType == null)
                return;

            var sigterm = (WaitHandle)Activator.CreateInstance(signalType, Enum.Parse(signumType, "SIGTERM"));
            new Thread(() =>
            {
                sigterm.WaitOne();
                stopRequested.Set();
            }) { IsBackground = true, Name = "SIGTERM" }.Start();
        }
    }
}
