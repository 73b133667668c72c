using System;
using log4net;
using log4net.Config;

namespace CoreService.Utils.Contract
{
    /// <summary>
    /// Loggers of the CoreService code. The first use configures log4net from the application's
    /// config file (&lt;log4net&gt; section) unless something configured it already.
    /// </summary>
    public static class CoreLogManager
    {
        static CoreLogManager()
        {
            if (!LogManager.GetRepository().Configured)
            {
                XmlConfigurator.Configure();
            }
        }

        public static ILog GetLogger(Type type)
        {
            return LogManager.GetLogger(type);
        }
    }
}
