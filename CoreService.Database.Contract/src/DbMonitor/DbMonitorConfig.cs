/*
 * Looks up dbMonitorEnabled on each read; only exact lowercase "true" enables it.
 */
namespace CoreService.Database.Contract.DbMonitor
{
    using System.Configuration;

    public static class DbMonitorConfig
    {
        public static bool IsEnabled =>
           ConfigurationManager.AppSettings["dbMonitorEnabled"] == "true";
    }
}
