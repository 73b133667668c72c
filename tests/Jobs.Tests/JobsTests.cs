/*
 * Drives the export and refund-import jobs end to end against a fresh database and two in-process
 * HTTP servers. The fixture starts both servers and activates the plugins with the scheduler in
 * standby. It then points the NewSetup Url key at the refund server and adds the user and markup
 * rows that every product row needs. Each test seeds tables through Sql, runs a job or service
 * resolved from the container, and checks both what the servers received and what was written
 * back. The fixture and its database are shared, so row ids and store numbers differ between
 * tests.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Autofac;
using CentralaService.Bootstrap;
using CentralaService.PerspectivExport;
using CentralaService.PerspectivExport.Contract.Export;
using CentralaService.PerspectivExport.Exceptions;
using CentralaService.PerspectivExport.Export.DataByRestSenders;
using CentralaService.Products.Contract.Entities;
using CentralaService.PromotionRefundations;
using CentralaService.PromotionRefundations.Services;
using CoreService.Bootstrap.Contract.Plugins;
using CoreService.Database;
using CoreService.Database.Contract.Setup;
using CoreService.Utils.Contract;
using CoreService.Utils.Contract.DateTimeTools;
using Midetia.Server.Bootstrapper;
using Midetia.Server.Database.GenericDatabase;
using Midetia.Server.Plugins;
using Midetia.Server.Scheduler;
using Peers;
using Quartz;
using Tests.Shared;
using Xunit;

namespace Jobs.Tests
{
    /// <summary>
    /// Loads the two job plugins with their dependencies as the service does, against an own database
    /// and in-process stand-ins of the product-master API (port handed to App.config through the
    /// environment) and the promotion-refund service (its URL written into the NewSetup key).
    /// </summary>
    public sealed class JobsFixture : IDisposable
    {
        /// <summary>
        /// Used as the domain part of the hierarchy URL and as the group Guid when a group is
        /// seeded on the product-master server.
        /// </summary>
        public const string Domain = "{D0D0D0D0-1111-4222-8333-444455556666}";
        /// <summary>
        /// Port 0 lets each server take a free port; Port is read back after Start.
        /// </summary>
        public readonly ProductMasterServer ProductMaster = new ProductMasterServer(0);
        public readonly RefundsServer Refunds = new RefundsServer(0);
        public readonly PluginsAdministrator Administrator = new PluginsAdministrator(".");

        public JobsFixture()
        {
            ProductMaster.Start();
            Refunds.Start();
            // Must be set before activation, when the App.config values are read.
            Environment.SetEnvironmentVariable("JOBS_TESTS_PRODUCT_MASTER_PORT", ProductMaster.Port.ToString());
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            var strategy = new PluginStrategy(new PluginFinder(new StrictPluginSelector()).GetWithDependencies(
                new[] { typeof(PerspectivExportPlugin), typeof(PromotionRefundationPlugin), typeof(BootstrapPlugin), typeof(SchedulerPlugin) }));
            Administrator.ContainerBuilder.RegisterInstance(new CommandLineArguments { DatabaseUrl = StandInDatabase.CreateEmpty("centrala_jobs") });
            Administrator.ActivatePlugins(new IPlugin[0], strategy, strategy, null, null, null);
            Resolve<IScheduler>().Standby(); // the tests run the jobs themselves, not by their crons
            Sql("update newsetup set swartosc = ? where snazwa = 'Url'", Refunds.BaseUrl);
            // The product rows inserted by the tests reference user 1 and markup level 1 through
            // luzytkref and lpoziomnarzuturef.
            Sql("insert into uzytk (luzytkref) values (1)");
            Sql("insert into poziomnarzutu (lpoziomnarzuturef) values (1)");
        }

        public T Resolve<T>() => Administrator.Container.Resolve<T>();

        /// <summary>Runs parameterised SQL; a select returns its rows.</summary>
        public IList Sql(string sql, params object[] values)
        {
            // Each call opens its own session on the core database and disposes it.
            using (var session = Resolve<GenericSessionFactory<CoreDatabasePropertiesProvider>>().OpenSession())
            {
                var query = session.CreateSQLQuery(sql);
                // The values bind to the positional ? parameters in order, starting at index 0.
                for (var i = 0; i < values.Length; i++)
                    query.SetParameter(i, values[i]);
                // Only a statement starting with lowercase "select" returns rows; anything else
                // runs as an update and returns null.
                if (sql.StartsWith("select"))
                    return query.List();
                query.ExecuteUpdate();
                return null;
            }
        }

        public void Dispose()
        {
            Administrator.DeactivatePlugins();
            // The plugins are deactivated while both servers still run, and the servers stop
            // afterwards.
            ProductMaster.Stop();
            Refunds.Stop();
        }
    }

    public class JobsTests : IClassFixture<JobsFixture>
    {
        private readonly JobsFixture fixture;

        public JobsTests(JobsFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void Export_sends_changed_group_product_and_removed_group_moves_progress_then_sends_nothing()
        {
            var server = fixture.ProductMaster;
            // Seeds group G99 on the server so the removed-group row inserted below has a group to
            // delete.
            new WebClient().UploadString($"{server.BaseUrl}/v1/product-hierarchy/{JobsFixture.Domain}/G99", "POST",
                $"{{\"GroupIndex\":\"G99\",\"GroupName\":\"Old\",\"Guid\":\"{JobsFixture.Domain}\"}}");
            fixture.Sql("insert into dicjm values (1, 'szt', 'PCS'), (2, 'op', 'PACK')");
            fixture.Sql("insert into dicvat values (1, 23, '23%')");
            fixture.Sql("insert into productactivitystatus (productactivitystatusid, saleblocked) values (1, false)");
            fixture.Sql("insert into cechatowklasa values (1, 'Kolor')");
            fixture.Sql("insert into cechatowwartosc values (1, 'red', borlandsysdate(), 1)");
            // Row 100 carries the name Drinks that the group assertion expects for G01; product
            // 101 belongs to G01 with VAT 1, sale unit 1 and activity status 1.
            fixture.Sql("insert into towar (ltowarref, snazwa, sgrindex, bycode, export_to_perspectiv, czasmod, luzytkref, lpoziomnarzuturef) " +
                        "values (100, 'Drinks', 'G01', 5, true, borlandsysdate(), 1, 1)");
            fixture.Sql("insert into towar (ltowarref, snazwa, sartindex, sgrindex, bycode, export_to_perspectiv, czasmod, luzytkref, " +
                        "lpoziomnarzuturef, byvat, njmsprz, nstatusaktywnosci) values (101, 'Water', 'P101', 'G01', 6, true, borlandsysdate(), 1, 1, 1, 1, 1)");
            // Gives product 101 unit 2 (PACK) at rate 6, which is expected next to its sale unit
            // PCS at rate 1.
            fixture.Sql("insert into jmiar values (1, 6, 2, 101)");
            fixture.Sql("insert into plu values (1, '5900000000017', borlandsysdate(), 101, 1)");
            fixture.Sql("insert into cechatowaru values (101, 1, borlandsysdate(), 1)");
            fixture.Sql("insert into removedgroups values ('G99', borlandsysdate())");
            // Database time before the run; every progress value the job writes must be later than
            // this.
            var before = (decimal)fixture.Sql("select borlandsysdate()")[0];
            // The job is resolved by its full type name from the plugin's assembly and run with a
            // null context.
            var job = (IJob)fixture.Administrator.Container.Resolve(
                typeof(PerspectivExportPlugin).Assembly.GetType("CentralaService.PerspectivExport.Job.ExportProductsToPerspectivJob"));

            job.Execute(null);

            var product = server.Products["P101"];
            Assert.Equal("Water|23%|PCS|red", string.Join("|", product["Name"], product["VatRate"], product["SaleMeasureUnitShortName"], product["Features"]["Kolor"]));
            Assert.Equal(new[] { "PACK 6", "PCS 1" }, product["MeasureUnits"].Select(u => u["ShortName"] + " " + (decimal)u["ConversionRate"]));
            Assert.Equal("5900000000017 PCS", product["PluCodes"][0]["Code"] + " " + product["PluCodes"][0]["MeasureUnitShortName"]);
            var group = Assert.Single(server.Groups);
            Assert.Equal("G01 Drinks P101", $"{group.GroupIndex} {group.GroupName} {string.Join(",", group.ProductIndexes)}");
            var progress = fixture.Sql("select svalue from properties order by lpropertyid").Cast<string>().ToList();
            // Progress values are stored in properties as invariant-culture decimal text.
            Assert.All(progress, value => Assert.True(decimal.Parse(value, CultureInfo.InvariantCulture) > before));

            var sent = server.Requests.Count;
            // Nothing has changed since the first run, so the second run sends no request and
            // leaves progress as it was.
            job.Execute(null);

            Assert.Equal(sent, server.Requests.Count);
            Assert.Equal(progress, fixture.Sql("select svalue from properties order by lpropertyid").Cast<string>());

            // A PLU without a unit is a configuration error, as a missing sale unit is.
            fixture.Sql("insert into plu values (2, '5900000000024', borlandsysdate(), 101, null)");
            // Touching czasmod makes product 101 count as changed again, so the next export
            // reaches the PLU without a unit; without it nothing would be sent, as the second run
            // showed.
            fixture.Sql("update towar set czasmod = borlandsysdate() where ltowarref = 101");
            // The exporter wraps the failure, and the configuration error is its inner exception.
            var error = Assert.ThrowsAny<Exception>(() => fixture.Resolve<IDataToPerspectivExporter>().Export());
            Assert.IsType<ConfigurationErrorsException>(error.InnerException);
        }

        [Fact]
        public void Setup_number_is_read_back_as_it_was_written_whatever_the_process_culture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // Writing and reading under a forced culture checks that the stored text of 1.5
            // round-trips whatever culture is in effect.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var key = fixture.Resolve<ISetup>().GetRoot()["Parametry usługi"]["Perspectiv"]["Refundacja promocji"];
                key.Set("Próg", 1.5m);

                Assert.Equal(1.5m, key["Próg"].GetVal<decimal>());
            }
            finally
            {
                // The finally block restores the thread's culture so later tests on this thread
                // keep their own.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Sender_retries_a_failing_call_and_takes_an_ignored_error_code_as_success()
        {
            var server = fixture.ProductMaster;
            // Requests logged before this point belong to other tests.
            var start = server.Requests.Count;

            // The server answers the next two calls with 500 and handles the third normally.
            server.FailNextCalls(2);
            fixture.Resolve<PerspectivRestProductToGroupAssociationSender>().Send(new Product { ProductIndex = "P404", HierarchyIndex = "G01" });
            server.FailNextCalls(5);
            // Five failures use up the delete sender's attempts, so it throws.
            Assert.Throws<PerspectiveRestMethodInvocationException>(() => fixture.Resolve<PerspectivRestDeleteProductGroupDataSender>().Send("G77"));

            // 500, 500, then ProductNotFoundException (ignored by the association sender); five 500s for the delete.
            Assert.Equal(new[] { 500, 500, 404, 500, 500, 500, 500, 500 }, server.Requests.Skip(start).Select(r => r.StatusCode));
        }

        [Fact]
        public void Import_inserts_a_new_refund_updates_an_existing_one_and_skips_a_store_without_history()
        {
            // Product 201 (P201) is the product that every refund record below names.
            fixture.Sql("insert into towar (ltowarref, sartindex, bycode, luzytkref, lpoziomnarzuturef) values (201, 'P201', 6, 1, 1)");
            // Firma 10 is the parent unit; stores 101 to 103 are firmy 11 to 13 under it.
            fixture.Sql("insert into firma (lfirmaref, inrfirmy, byjednostkamacierzysta) values (10, 1, true)");
            // Store 101 has sales since 1 May, 103 a refund modified on 5 May, 102 neither.
            fixture.Sql("insert into firma (lfirmaref, bytypfirmy, inrfirmy, lcentralaref) values (11, 1, 101, 10), (12, 1, 102, 10), (13, 1, 103, 10)");
            fixture.Sql("insert into danefinsklep values (101, ?, 'G01')", BorlandDateTime.ToBorlandDateTime(new DateTime(2024, 5, 1)));
            // The existing refund of promotion B for product 201 at firma 13 (store 103); the
            // import must update it.
            fixture.Sql("insert into promotion_refundation values (1000, 201, 13, 'B', ?, 1, ?)", new DateTime(2024, 5, 4), new DateTime(2024, 5, 5));
            // Store 102's refund C must not be stored, and store 103's refund B changes to 2.5.
            fixture.Refunds.Add(new[] { Refund("101", "A", "2024-05-10", 1.25, "2024-05-11T08:00:00"),
                Refund("102", "C", "2024-05-10", 9, "2024-05-11T08:00:00"), Refund("103", "B", "2024-05-04", 2.5, "2024-05-06T09:00:00") });

            fixture.Resolve<DataFromPerspectivImporter>().Run();

            // store_id holds the firma ref, not the store number, so store 101 shows as 11 and
            // store 103 as 13. Row 13 shows refund B updated to 2.50 at 09:00 on 6 May, and store
            // 102 has no row.
            Assert.Equal(new[] { "11 A 1.25 2024-05-11 08:00", "13 B 2.50 2024-05-06 09:00" }, fixture.Sql(
                "select store_id || ' ' || promotion_guid || ' ' || refundation_value || ' ' || to_char(modification_time, 'YYYY-MM-DD HH24:MI') " +
                "from promotion_refundation order by store_id").Cast<string>());
            // One request is expected per store with history: 101 from its first sale date and 103
            // from its refund's modification time, with none for 102. Sorting makes the check
            // independent of request order, and unescaping lets the time be compared as plain
            // text.
            Assert.Equal(new[] { Since("101", new DateTime(2024, 5, 1)), Since("103", new DateTime(2024, 5, 5)) },
                fixture.Refunds.Requests.Select(r => r.Path + Uri.UnescapeDataString(r.Query)).OrderBy(r => r));
        }

        /// <summary>
        /// Every record is for product P201, with dates and times passed as text.
        /// </summary>
        private static RefundRecord Refund(string site, string promotion, string saleDate, double value, string modified) => new RefundRecord
            { SiteNumber = site, ProductIndex = "P201", PromotionGuid = promotion, SaleDate = saleDate, RefundValue = value, ModificationTime = modified };

        /// <summary>
        /// A DateTime built without a kind is treated as local time, so ToUniversalTime shifts it
        /// by the machine's offset before formatting.
        /// </summary>
        private static string Since(string site, DateTime time) =>
            $"/v1/site/{site}/refunds?LastModificationTimeFrom={time.ToUniversalTime():yyyy-MM-ddTHH:mm:ssZ}";
    }
}
