namespace Midetia.Server.Database.Config
{
    /// <summary>
    /// Provides an instance of configuration.
    /// </summary>
    public interface IConfigurationProvider
    {
        /// <summary>
        /// Provides an instance of configuration.
        /// </summary>
        /// <returns>An instance of configuration.</returns>
        NHibernate.Cfg.Configuration GetConfiguration();
    }
}
