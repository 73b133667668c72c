/*
 * Starts a Devart OracleMonitor when DbMonitorConfig.IsEnabled is set, and registers its owner in
 * an Autofac container as a single instance. The monitor is created and activated during
 * RegisterTo, not when the container first resolves it.
 */
using Autofac;
using CoreService.Database.Contract.DbMonitor;
using CoreService.Utils.Contract;
using Devart.Data.Oracle;
using log4net;

namespace CoreService.Database.DbMonitor
{
    public class DbMonitorActivator
    {
        private static readonly ILog Logger = CoreLogManager.GetLogger(typeof(DbMonitorActivator));
        private readonly OracleMonitor _oracleMonitor;

        private DbMonitorActivator(int port, string host, bool useIdeOutput, bool useApp, int eventQueueLimit)
        {
            _oracleMonitor = new OracleMonitor
            {
                Host = host, IsActive = true, Port = port,
                UseIdeOutput = useIdeOutput, UseApp = useApp, EventQueueLimit = eventQueueLimit
            };
            Logger.InfoFormat("DbMonitor Activated!");
        }

        public static void RegisterTo(ContainerBuilder builder)
        {
            if(!DbMonitorConfig.IsEnabled){return;}

            // Fixed settings: port 1200 on localhost, app output on, IDE output off, event queue
            // limit 100.
            var dbMonitorActivator = new DbMonitorActivator(1200, "localhost", false, true, 100);

            builder.Register(c => dbMonitorActivator).SingleInstance();
        }
    }
}
