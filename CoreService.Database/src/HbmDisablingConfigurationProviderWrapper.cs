/*
 * Decorator around another NHibernate configuration provider. It sets hbm2ddl.keywords to none on
 * the configuration it returns, so building a session factory skips the keyword query against the
 * database. Everything else comes from the wrapped provider unchanged.
 */
using CoreService.Utils.Contract;
using log4net;
using Midetia.Server.Database.Config;
using NHibernate.Cfg;

namespace CoreService.Database
{
    public class HbmDisablingConfigurationProviderWrapper<TWrappedProvider> : IConfigurationProvider
        where TWrappedProvider : IConfigurationProvider
    {
        private readonly TWrappedProvider _wrappedProvider;
        private readonly ILog _logger = CoreLogManager.GetLogger(typeof(HbmDisablingConfigurationProviderWrapper<>));

        public HbmDisablingConfigurationProviderWrapper(TWrappedProvider wrappedProvider)
        {
            _wrappedProvider = wrappedProvider;
        }

        public Configuration GetConfiguration()
        {
            return PreventOpeningDbConnectionOnCreatingSessionFactory(_wrappedProvider.GetConfiguration());
        }

        private Configuration PreventOpeningDbConnectionOnCreatingSessionFactory(Configuration configuration)
        {
            // Mutates the wrapped provider's Configuration object in place, on every call.
            configuration.SetProperty("hbm2ddl.keywords", "none");
            _logger.Debug("Hbm initial keywords query disabled");

            return configuration;
        }
    }
}
