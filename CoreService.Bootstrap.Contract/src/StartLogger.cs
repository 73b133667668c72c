using System;
using System.IO;
using System.Reflection;
using CoreService.Utils.Contract;
using log4net;

namespace CoreService.Bootstrap.Contract
{
    public static class StartLogger
    {
        public static void Log(string applicationName)
        {
            var info = $"{applicationName} Ver. {Assembly.GetExecutingAssembly().GetName().Version}";
#if DEBUG
            info += " DEBUG";
#else
            info += " RELEASE";
#endif
            Logger.InfoFormat(info);
            Logger.InfoFormat("Binaries location: {0}", Directory.GetCurrentDirectory());
        }

        private static readonly ILog Logger = CoreLogManager.GetLogger(typeof(StartLogger));
    }
}
