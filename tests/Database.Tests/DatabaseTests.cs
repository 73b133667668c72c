/*
 * Tests data access and transactions against a freshly created empty database. The fixture loads
 * the Properties and Bootstrap plugins with their dependencies through the plugin administrator
 * and hands them the database URL. It also registers PropertyWriter as a transactional service, so
 * the container returns a proxy around it. All tests share one database, so each test uses its own
 * ids and sids.
 */
using System;
using System.IO;
using Autofac;
using CentralaService.Bootstrap;
using CentralaService.Properties;
using CentralaService.Properties.Contract.Dao;
using CentralaService.Properties.Contract.Entities;
using CoreService.Bootstrap.Contract.Plugins;
using CoreService.Database;
using CoreService.Utils.Contract;
using Midetia.Server.Bootstrapper;
using Midetia.Server.Database.Transactions;
using Midetia.Server.Plugins;
using Spring.Transaction;
using Tests.Shared;
using Xunit;

namespace Database.Tests
{
    /// <summary>
    /// The members are virtual so the transactional proxy can override them; the [Transaction]
    /// attribute on Write makes the proxy run it inside a transaction.
    /// </summary>
    public class PropertyWriter : TransactionalService
    {
        private readonly IPropertiesDao dao;

        public PropertyWriter(IPlatformTransactionManager platformTransactionManager, IPropertiesDao dao)
            : base(platformTransactionManager)
        {
            this.dao = dao;
        }

        public virtual string Name { get; set; }

        [Transaction]
        public virtual void Write(Property property, bool fail)
        {
            // The save happens before the throw, so with fail set the row is already written when
            // the exception leaves, and only a rollback keeps it out of the table.
            dao.SaveOrUpdate(property);
            if (fail)
                throw new InvalidOperationException("refused");
        }
    }

    public sealed class DatabaseFixture : IDisposable
    {
        public DatabaseFixture()
        {
            Url = StandInDatabase.CreateEmpty("centrala_database_tests");
            // The callback registers PropertyWriter in the same builder the plugins use, before
            // activation builds the container.
            Administrator = Start(Url, builder => builder.RegisterTransactionalService<PropertyWriter>());
        }

        public string Url { get; private set; }

        public PluginsAdministrator Administrator { get; private set; }

        /// <summary>
        /// Loads the Properties plugin with its dependencies as the service does, against the given database.
        /// </summary>
        public static PluginsAdministrator Start(string databaseUrl, Action<ContainerBuilder> register = null)
        {
            // PluginsAdministrator is given ".", so the current directory must be the test output
            // folder.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            var finder = new PluginFinder(new StrictPluginSelector());
            // GetWithDependencies adds the plugins these two depend on, so the strategy loads a
            // complete set.
            var strategy = new PluginStrategy(finder.GetWithDependencies(new[] { typeof(PropertiesPlugin), typeof(BootstrapPlugin) }));
            var administrator = new PluginsAdministrator(".");
            // The plugins read the database URL from this CommandLineArguments instance, so it
            // must be registered before ActivatePlugins.
            administrator.ContainerBuilder.RegisterInstance(new CommandLineArguments { DatabaseUrl = databaseUrl });
            if (register != null)
                register(administrator.ContainerBuilder);
            administrator.ActivatePlugins(new IPlugin[0], strategy, strategy, null, null, null);
            return administrator;
        }

        public void Dispose()
        {
            Administrator.DeactivatePlugins();
        }
    }

    public class DatabaseTests : IClassFixture<DatabaseFixture>
    {
        private readonly DatabaseFixture fixture;

        public DatabaseTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void Dao_saves_and_reads_a_row_through_the_session_factory()
        {
            var dao = fixture.Administrator.Container.Resolve<IPropertiesDao>();
            dao.SaveOrUpdate(new Property { Id = 100, Sid = "{DAO}", Value = "42.5", Description = "dao test" });

            Assert.Equal("42.5", dao.GetMarketPropertyBySid("{DAO}").Value);
        }

        [Fact]
        public void Transactional_service_commits_on_success_and_rolls_back_on_exception()
        {
            var writer = fixture.Administrator.Container.Resolve<PropertyWriter>();
            var dao = fixture.Administrator.Container.Resolve<IPropertiesDao>();

            writer.Write(new Property { Id = 101, Sid = "{COMMITTED}", Value = "1", Description = "tx" }, false);
            Assert.Throws<InvalidOperationException>(() =>
                writer.Write(new Property { Id = 102, Sid = "{ROLLED-BACK}", Value = "2", Description = "tx" }, true));

            Assert.NotNull(dao.GetMarketPropertyBySid("{COMMITTED}"));
            Assert.Null(dao.GetMarketPropertyBySid("{ROLLED-BACK}"));

            // A property of the proxied service reaches the service itself.
            writer.Name = "writer";
            Assert.Equal("writer", writer.Name);
        }

        [Fact]
        public void Waiting_for_the_database_stops_on_a_rejected_login()
        {
            // Swapping the user in the URL makes the server refuse the login; Start must then
            // throw this exception rather than keep waiting for the database.
            var url = fixture.Url.Replace("centrala@", "intruder@");

            Assert.Throws<CheckDbServiceRunningCriticalErrorException>(() => DatabaseFixture.Start(url));
        }
    }
}
