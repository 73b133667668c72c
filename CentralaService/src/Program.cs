/*
 * Runs the service from the command line: with -ver it only logs the service name and assembly
 * version. Otherwise it starts the Bootstrapper. The exit message is logged either way.
 */
using log4net;

namespace CentralaService
{
    using System;
    using System.Linq;
    using System.Reflection;

    class Program
    {
        private const string ServiceName = "CentralaService";
        private static readonly ILog Logger = LogManager.GetLogger(typeof(Program));
        private static readonly string Version = Assembly.GetAssembly(typeof(Program)).GetName().Version.ToString();

        static void Main(string[] args)
        {
            // The match is an exact, case-sensitive comparison against each argument.
            if (args.Contains("-ver"))
            {
                CheckVersion();
            }
            else
            {
                Logger.Info("Starting Application");
                // "." makes the working directory the plugins directory.
                new Bootstrapper(ServiceName, ".")
                      .StartService(true, args);
            }

            Logger.Info("Application will exit now.");
        }

        private static void CheckVersion()
        {
            Logger.InfoFormat("{0} version {1}", ServiceName, Version);
        }
    }
}
