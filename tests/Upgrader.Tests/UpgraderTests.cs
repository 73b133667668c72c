/*
 * Tests the upgrader through a container built the way CentralaService.Upgrader.exe builds it,
 * using the non-public Bootstrapper.CreateContainer reached by reflection. The tests cover two
 * runs on one empty database, two upgrades sharing a number, reading a database object's source
 * from a zip resource, and the real program run under mono. FirstUpgrade and SecondUpgrade are
 * there only to carry clashing UpgradeClass attributes. Each test creates a database under its own
 * name, so the tests do not share state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Autofac;
using CentralaService.DcDeliveryComplaints.Upgrades;
using CentralaService.Upgrades;
using CoreService.Bootstrap.Contract.Plugins;
using CoreService.Utils.Contract;
using Midetia.Server.Upgrader;
using Midetia.Server.Upgrader.Contract;
using Midetia.Server.Upgrader.DatabaseObjects;
using Midetia.Server.Upgrader.UpgradeExecution;
using Tests.Shared;
using Xunit;

namespace Upgrader.Tests
{
    /// <summary>
    /// This class and SecondUpgrade both declare component Duplicated, number 1, which is the clash
    /// the duplicate test expects UpgradeAll to refuse.
    /// </summary>
    [UpgradeClass(ComponentName = "Duplicated", UpgradeNumber = 1)]
    public class FirstUpgrade : Upgrade
    {
        public override void Execute() { }
    }

    [UpgradeClass(ComponentName = "Duplicated", UpgradeNumber = 1)]
    public class SecondUpgrade : Upgrade
    {
        public override void Execute() { }
    }

    public class UpgraderTests
    {
        /// <summary>
        /// Counts the cs_property rows with one fixed guid. The tests expect exactly 1 after every
        /// run, so a rerun must not insert the row again.
        /// </summary>
        private const string PropertyRow = "select count(*) from cs_property where guid = '{D31B7FCA-D7EB-4ACB-BEFA-4671AF90974C}'";

        /// <summary>The container as CentralaService.Upgrader.exe builds it, with both upgrade plugins selected.</summary>
        private static IContainer CreateUpgraderContainer(string url)
        {
            // The current directory is set before the container is built, as the fixture does, so
            // relative paths resolve against the test output folder.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            var plugins = new List<Type> { typeof(CentralaServiceUpgradesPlugin), typeof(DcDeliveryComplaintsUpgradesPlugin) };
            var create = Type.GetType("CentralaService.Upgrader.Bootstrapper, CentralaService.Upgrader")
                .GetMethod("CreateContainer", BindingFlags.NonPublic | BindingFlags.Static);
            return (IContainer)create.Invoke(null, new object[] { new PluginStrategy(plugins), new CommandLineArguments { DatabaseUrl = url } });
        }

        [Fact]
        public void All_upgrades_run_on_an_empty_database_and_a_second_run_installs_nothing()
        {
            var url = StandInDatabase.CreateEmpty("centrala_upgrader");
            // Both passes use the same database. After each pass, cs_upgrade_info must hold 3 rows
            // with a highest id of 3, so the second pass adds no records.
            for (var run = 0; run < 2; run++)
            {
                using (var container = CreateUpgraderContainer(url))
                {
                    container.Resolve<IUpgradeExecutor>().UpgradeAll();
                    var tools = container.Resolve<IUpgradeTools>();
                    foreach (var table in new[] { "CS_PROPERTY", "CS_DELIVERY_COMPLAINT", "CS_DELIVERY_COMPLAINT_POS", "CS_SEASONAL_RETURN_PERIOD" })
                        Assert.True(tools.TableExists(table), table);
                    Assert.Equal(1, tools.ExecuteScalar(PropertyRow));
                    Assert.Equal(3, tools.ExecuteScalar("select count(*) from cs_upgrade_info"));
                    Assert.Equal(3, tools.ExecuteScalar("select max(id) from cs_upgrade_info"));
                }
            }
        }

        [Fact]
        public void An_upgrade_number_used_twice_in_a_component_is_refused_before_any_upgrade_runs()
        {
            using (var container = CreateUpgraderContainer(StandInDatabase.CreateEmpty("centrala_upgrader_duplicate")))
            {
                var builder = new ContainerBuilder();
                builder.RegisterType<FirstUpgrade>().As<IUpgrade>();
                builder.RegisterType<SecondUpgrade>().As<IUpgrade>();
                // Update adds the two clashing upgrades to the already built container.
                builder.Update(container);

                var error = Assert.Throws<UpgradeException>(() => container.Resolve<IUpgradeExecutor>().UpgradeAll());
                Assert.Equal("Upgrade Duplicated number 1 is duplicated", error.Message);
                // CS_PROPERTY must still be missing, which shows the duplicate was caught before
                // the first upgrade ran.
                Assert.False(container.Resolve<IUpgradeTools>().TableExists("CS_PROPERTY"));
            }
        }

        [Fact]
        public void Database_object_source_is_read_from_the_resource_zip_past_its_folder_and_other_files()
        {
            // This assembly's Upgrader.Tests.DbObjectsSources.zip: objects/, objects/readme.txt, objects/test_object.1.2.sql.
            var content = new ResourceDatabaseObjectProvider().GetObjectContent("test_object", "1.2");

            // The trailing "\n" shows the file text is returned as it is, final newline included.
            // The folder entry and readme.txt are passed over.
            Assert.Equal("create or replace view test_object as select 1 as one\n", content);
        }

        /// <summary>The README command: the program in bin/ with its config files, against an empty database.</summary>
        [Fact]
        public void The_upgrader_program_upgrades_an_empty_database()
        {
            var url = StandInDatabase.CreateEmpty("centrala_upgrader_program");
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(bin, "Backend.sln")))
                bin = Path.GetDirectoryName(bin.TrimEnd('/'));
            // Climbs to the folder holding Backend.sln in the same way as CommandLineTests and
            // runs the program from its bin.
            bin = Path.Combine(bin, "bin");
            for (var run = 0; run < 2; run++)
            {
                var start = new ProcessStartInfo("mono", "CentralaService.Upgrader.exe --url=" + url)
                {
                    WorkingDirectory = bin, UseShellExecute = false, RedirectStandardOutput = true
                };
                using (var process = Process.Start(start))
                {
                    var output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    Assert.True(process.ExitCode == 0, output);
                    // Only the first run may log that Upgrade00001_CreateCsPropertyTable was
                    // installed, and both runs must exit with 0.
                    Assert.Equal(run == 0, output.Contains("Upgrade00001_CreateCsPropertyTable installed"));
                }
            }
            // A separate container on the same url confirms that the program changed that
            // database.
            using (var container = CreateUpgraderContainer(url))
                Assert.True(container.Resolve<IUpgradeTools>().TableExists("cs_property"));
        }
    }
}
