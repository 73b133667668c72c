/*
 * Builds a fresh, empty database named by the caller by running the solution's create script
 * through bash, then returns the user, host, port and database string that targets it.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Tests.Shared
{
    /// <summary>
    /// Makes an empty stand-in database (stubs/db/create.sh --fresh) and gives the --url that points the
    /// program at it; the password comes from CentralaService.database.properties.
    /// </summary>
    public static class StandInDatabase
    {
        public static string CreateEmpty(string name)
        {
            var root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Climbs from the test binary's folder until it reaches the directory holding
            // Backend.sln, so the script's relative path resolves from the solution root.
            while (!File.Exists(Path.Combine(root.FullName, "Backend.sln")))
                root = root.Parent;

            var start = new ProcessStartInfo("bash", "stubs/db/create.sh --fresh")
            {
                WorkingDirectory = root.FullName, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
            };
            // The script reads the database name from DB_NAME.
            start.EnvironmentVariables["DB_NAME"] = name;
            using (var process = Process.Start(start))
            {
                // Both streams are joined so a nonzero exit reports the script's full output.
                var output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new InvalidOperationException("create.sh failed: " + output);
            }
            return "centrala@127.0.0.1:5432:" + name;
        }
    }
}
