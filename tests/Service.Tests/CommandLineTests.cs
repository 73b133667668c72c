/*
 * Runs the built CentralaService.exe under mono as a child process and checks its
 * --showPluginDependencies option through the exit code and standard output. Run climbs from the
 * test's base directory to the folder holding Backend.sln and starts the program from that
 * folder's bin, so the program must already be built there.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Service.Tests
{
    public class CommandLineTests
    {
        /// <summary>CentralaService.exe in bin/ with the given arguments: its exit code and what it logged.</summary>
        private static Tuple<int, string> Run(string arguments)
        {
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(bin, "Backend.sln")))
                bin = Path.GetDirectoryName(bin.TrimEnd('/'));
            var start = new ProcessStartInfo("mono", "CentralaService.exe " + arguments)
            {
                WorkingDirectory = Path.Combine(bin, "bin"), UseShellExecute = false, RedirectStandardOutput = true
            };
            using (var process = Process.Start(start))
            {
                // Output is read to the end before WaitForExit, so a full output pipe cannot block
                // the child while the test waits for it to exit.
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return Tuple.Create(process.ExitCode, output);
            }
        }

        [Fact]
        public void ShowPluginDependencies_lists_a_plugins_dependencies_and_refuses_an_unknown_name()
        {
            var known = Run("--showPluginDependencies=PerspectivExport");
            // The captured output is the assertion message, so a non-zero exit shows what the
            // program printed.
            Assert.True(known.Item1 == 0, known.Item2);
            Assert.Matches(@"Plugin name: PerspectivExportPlugin, required dependency plugin names: .*\bProductsPlugin\b.*;", known.Item2);

            var unknown = Run("--showPluginDependencies=NoSuchPlugin");
            Assert.NotEqual(0, unknown.Item1);
            Assert.Contains("Could not find plugin for: \"NoSuchPlugin\"", unknown.Item2);
        }
    }
}
