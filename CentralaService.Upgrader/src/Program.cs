/*
 * Entry point. It exits with code 1 when the executable's .config file is missing, otherwise logs
 * startup and passes the arguments to Bootstrapper.Start.
 */
using System;
using System.IO;
using System.Reflection;
using log4net;

// ReSharper disable AssignNullToNotNullAttribute

namespace CentralaService.Upgrader
{
    internal class Program
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(Program));

        /// <summary>
        /// Runs before Main, so exceptions unhandled anywhere in the process are logged.
        /// </summary>
        static Program()
        {
            AppDomain.CurrentDomain.UnhandledException += (s, args) =>
            {
                Logger.Error(args.ExceptionObject.ToString());
            };
        }

        private static void Main(params string[] args)
        {
            // The file name is the full assembly path plus ".config", so a.exe needs a.exe.config
            // beside it.
            string configurationFile = $"{Assembly.GetExecutingAssembly().Location}.config";
            if (!File.Exists(configurationFile))
            {
                Console.WriteLine(@"{0} file was missing. Exiting...", Path.GetFileName(configurationFile));
                Environment.Exit(1);
            }

            Logger.Info($"Starting Application");

            var boot = new Bootstrapper();
            boot.Start(args);
        }
    }
}
