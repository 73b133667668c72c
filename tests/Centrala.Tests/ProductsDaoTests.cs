/*
 * Integration test of IProductsDao.GetProductsModifiedAfterDateCheckingFeatures. It activates the
 * Products and Bootstrap plugins, with their dependencies, in a PluginsAdministrator whose
 * DatabaseUrl comes from StandInDatabase.CreateEmpty. It then seeds rows through raw SQL in one
 * session and asks for products changed after a date, with only feature class 1 considered. Times
 * are written as Borland day numbers, and the finally block deactivates the plugins whatever the
 * outcome.
 */
using System;
using System.IO;
using System.Linq;
using Autofac;
using CentralaService.Bootstrap;
using CentralaService.Products;
using CentralaService.Products.Contract.Dao;
using CoreService.Bootstrap.Contract.Plugins;
using CoreService.Database;
using CoreService.Utils.Contract;
using CoreService.Utils.Contract.DateTimeTools;
using Midetia.Server.Bootstrapper;
using Midetia.Server.Database.GenericDatabase;
using Midetia.Server.Plugins;
using NHibernate;
using Tests.Shared;
using Xunit;

namespace Centrala.Tests
{
    public class ProductsDaoTests
    {
        [Fact]
        public void Products_are_returned_when_a_feature_of_a_given_class_changed_after_the_date()
        {
            // Loads the Products plugin with its dependencies as the service does, against its own database.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            var strategy = new PluginStrategy(new PluginFinder(new StrictPluginSelector())
                .GetWithDependencies(new[] { typeof(ProductsPlugin), typeof(BootstrapPlugin) }));
            var administrator = new PluginsAdministrator(".");
            // Done before ActivatePlugins, because the registration goes onto the builder that the
            // container is built from during activation.
            administrator.ContainerBuilder.RegisterInstance(new CommandLineArguments { DatabaseUrl = StandInDatabase.CreateEmpty("centrala_products") });
            administrator.ActivatePlugins(new IPlugin[0], strategy, strategy, null, null, null);
            try
            {
                var since = new DateTime(2024, 5, 10);
                // before is three days ahead of the cut-off date and after is two days past it;
                // both are doubles in Borland day units, the form in which every seeded time
                // column is given.
                double before = BorlandDateTime.ToBorlandDateTime(since.AddDays(-3)), after = BorlandDateTime.ToBorlandDateTime(since.AddDays(2));
                using (var session = administrator.Container.Resolve<GenericSessionFactory<CoreDatabasePropertiesProvider>>().OpenSession())
                {
                    // Parent rows with id 1, which every towar row inserted below references
                    // through luzytkref and lpoziomnarzuturef.
                    Sql(session, "insert into uzytk (luzytkref) values (1)");
                    Sql(session, "insert into poziomnarzutu (lpoziomnarzuturef) values (1)");
                    Sql(session, "insert into cechatowklasa (lcechatowklasaref, snazwa) values (1, 'Kolor'), (2, 'Smak')");
                    Sql(session, "insert into cechatowwartosc values (1, 'red', ?, 1), (2, 'sweet', ?, 2)", before, before);
                    // 10: feature set after the date; 11: feature of class 1 set before, of class 2 after;
                    // 12: feature deleted after the date; 13: modified itself the day after, feature after that.
                    foreach (var id in new[] { 10, 11, 12, 13 })
                        Sql(session, "insert into towar (ltowarref, sartindex, bycode, export_to_perspectiv, czasmod, luzytkref, lpoziomnarzuturef) values (?, ?, 6, true, ?, 1, 1)",
                            id, "P" + id, id == 13 ? BorlandDateTime.ToBorlandDateTime(since.AddDays(1)) : before);
                    // Product 11 has a class-1 row before the date and a class-2 row after it;
                    // since only class 1 is asked for below, the expected result leaves P11 out
                    // even though it has a later change.
                    Sql(session, "insert into cechatowaru values (10, 1, ?, 1), (11, 1, ?, 1), (11, 2, ?, 2), (13, 1, ?, 1)", after, before, after, after);
                    Sql(session, "insert into cechatowarudeleted values (12, 1, ?)", after);
                }

                var products = administrator.Container.Resolve<IProductsDao>()
                    .GetProductsModifiedAfterDateCheckingFeatures(since, new ulong[] { 1 });

                // Both sides are sorted before comparing, so the order in which the DAO returns
                // rows does not matter.
                Assert.Equal(new[] { "P10", "P12", "P13" }, products.Select(p => p.Product.ProductIndex).OrderBy(i => i));
                // Every expected product reports the feature time, two days after the date; P13 is
                // expected with this time too, not with its own czasmod of one day after.
                Assert.All(products, p => Assert.Equal(since.AddDays(2), p.ModificationTime));
            }
            finally
            {
                // Runs even when an assertion throws, so the plugins activated above are always
                // deactivated.
                administrator.DeactivatePlugins();
            }
        }

        /// <summary>
        /// Binds values to the ? placeholders by position, 0-based in the order given, and runs the
        /// statement with ExecuteUpdate, whose affected-row count is discarded.
        /// </summary>
        private static void Sql(ISession session, string sql, params object[] values)
        {
            var query = session.CreateSQLQuery(sql);
            for (var i = 0; i < values.Length; i++)
                query.SetParameter(i, values[i]);
            query.ExecuteUpdate();
        }
    }
}
