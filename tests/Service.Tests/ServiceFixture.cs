/*
 * Builds one running copy of the service per test class. The constructor creates an empty database
 * and runs every upgrade on it, starts a complaints receiver on port 8092, and then activates the
 * plugins and waits for activation to finish. Upgrade runs before activation, so the plugins start
 * on a fully upgraded database. Tests reach the service through Send against BaseUrl, and through
 * Administrator's container. Dispose deactivates the plugins and then stops the receiver.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using Autofac;
using CentralaService.DcDeliveryComplaints.Upgrades;
using CentralaService.Upgrades;
using CoreService.Bootstrap.Contract.Plugins;
using CoreService.Utils.Contract;
using Midetia.Server.Bootstrapper;
using Midetia.Server.Plugins;
using Midetia.Server.Upgrader.Contract;
using Midetia.Server.Upgrader.UpgradeExecution;
using Midetia.Server.Upgrader.UpgradeValidation;
using Peers;
using Tests.Shared;

namespace Service.Tests
{
    /// <summary>
    /// The service as CentralaService.exe starts it (plugins file, CentralaServicePlugin, the upgrade approval
    /// and command-line registrations, the activation thread) on an upgraded stand-in database, with the
    /// delivery-complaint receiver that config/Documents.xml names.
    /// </summary>
    public sealed class ServiceFixture : IDisposable
    {
        public const string BaseUrl = "http://127.0.0.1:18189";

        public ServiceFixture()
        {
            // Relative paths used later, such as CentralaService.Plugins.config and the "."
            // plugins folder, resolve against the test output folder only after this call.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            var url = StandInDatabase.CreateEmpty("centrala_service");
            Upgrade(url);

            Receiver = new ComplaintsServer(8092, "centrala", "complaints");
            Receiver.Start();

            var finder = new PluginFinder(new StrictPluginSelector());
            var servicePlugin = Type.GetType("CentralaService.CentralaServicePlugin, CentralaService");
            // GetWithDependencies expands the configured plugins plus CentralaServicePlugin into a
            // list that includes their dependencies. The same list feeds both the plugin strategy
            // and the upgrade approval lookup.
            var plugins = finder.GetWithDependencies(finder.GetPluginsFromFile("CentralaService.Plugins.config").Concat(new[] { servicePlugin }));
            var strategy = new PluginStrategy(plugins);
            Administrator = new PluginsAdministrator(".");
            // These registrations are added to ContainerBuilder before the activation thread
            // starts.
            Administrator.ContainerBuilder.RegisterInstance<IUpgradeValidationApprovalStrategy>(new UpgradeValidationApprovalStrategy(finder.GetUpgradePluginsFor(plugins)));
            Administrator.ContainerBuilder.RegisterInstance(new CommandLineArguments { DatabaseUrl = url });
            // CreateInstance is called with nonPublic set to true, so a non-public constructor of
            // the service plugin is also accepted.
            var activation = new ActivationPluginsThread(Administrator, new[] { (IPlugin)Activator.CreateInstance(servicePlugin, true) }, strategy, strategy, null, null);
            activation.Start();
            // Wait blocks until activation ends, so no test runs against a half-started service.
            activation.Wait();
        }

        public PluginsAdministrator Administrator { get; private set; }

        public ComplaintsServer Receiver { get; private set; }

        /// <summary>All upgrades, as CentralaService.Upgrader.exe runs them.</summary>
        private static void Upgrade(string url)
        {
            var upgradePlugins = new List<Type> { typeof(CentralaServiceUpgradesPlugin), typeof(DcDeliveryComplaintsUpgradesPlugin) };
            // CreateContainer is a non-public static method, so reflection is needed to reach it.
            // The container it returns is disposed right after UpgradeAll.
            var create = Type.GetType("CentralaService.Upgrader.Bootstrapper, CentralaService.Upgrader")
                .GetMethod("CreateContainer", BindingFlags.NonPublic | BindingFlags.Static);
            using (var container = (IContainer)create.Invoke(null, new object[] { new PluginStrategy(upgradePlugins), new CommandLineArguments { DatabaseUrl = url } }))
                container.Resolve<IUpgradeExecutor>().UpgradeAll();
        }

        /// <summary>Sends a request and reads the whole answer (status, body, Last-Modified).</summary>
        public static (HttpStatusCode Status, string Body, DateTime LastModified) Send(string method, string path, string xmlBody = null, DateTime? ifModifiedSince = null)
        {
            var request = (HttpWebRequest)WebRequest.Create(BaseUrl + path);
            request.Method = method;
            request.Accept = "application/xml";
            if (ifModifiedSince.HasValue)
                request.IfModifiedSince = ifModifiedSince.Value;
            if (xmlBody != null)
            {
                request.ContentType = "application/xml";
                var bytes = Encoding.UTF8.GetBytes(xmlBody);
                using (var stream = request.GetRequestStream())
                    stream.Write(bytes, 0, bytes.Length);
            }
            HttpWebResponse response;
            try
            {
                // GetResponse throws WebException for error statuses such as 304, 400 or 502. The
                // filter takes the response out of the exception, so tests can assert on those
                // statuses and bodies. Exceptions that carry no response, such as a refused
                // connection, still propagate.
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response != null)
            {
                response = (HttpWebResponse)e.Response;
            }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
                return (response.StatusCode, reader.ReadToEnd(), response.LastModified);
        }

        public void Dispose()
        {
            Administrator.DeactivatePlugins();
            Receiver.Stop();
        }
    }
}
