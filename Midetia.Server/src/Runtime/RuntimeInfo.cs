/*
 * Reports facts about the running process: its platform, whether the Mono runtime is present, and
 * its process name.
 */
using System;
using System.Diagnostics;

namespace Midetia.Server.Runtime
{
    public static class RuntimeInfo
    {
        public static bool IsLinux
        {
            get
            {
                // http://msdn.microsoft.com/en-us/library/system.environment.osversion.aspx about Mono
                // http://www.mono-project.com/FAQ:_Technical#How_to_detect_the_execution_platform
                int platformId = (int)Environment.OSVersion.Platform;
                // The platform is compared as a plain integer against three fixed ids; any other
                // value gives false.
                return platformId == 4
                       || platformId == 6
                       || platformId == 128;
            }
        }

        public static bool IsMonoClr
        {
            // Detected by whether the Mono.Runtime type exists; Type.GetType returns null rather
            // than throwing when it is absent.
            get { return Type.GetType("Mono.Runtime") != null; }
        }

        public static string GetProcessName()
        {
            var processName = Process.GetCurrentProcess().ProcessName;

            // For example, Server.vshost becomes Server.
            if (!processName.EndsWith(".vshost"))
                return processName;

            // scenario when application is debugged under solution from within VS. 
            return processName.Replace(".vshost",
                                       "");
        }
    }
}
