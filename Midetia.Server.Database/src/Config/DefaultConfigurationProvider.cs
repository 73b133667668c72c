/*
 * Supplies an NHibernate configuration made by calling Configure() on a new Configuration object.
 */
namespace Midetia.Server.Database.Config
{
    public class DefaultConfigurationProvider : IConfigurationProvider
    {
        public NHibernate.Cfg.Configuration GetConfiguration()
        {
            return new NHibernate.Cfg.Configuration().Configure();
        }
    }
}
