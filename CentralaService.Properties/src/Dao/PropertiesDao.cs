using CentralaService.Properties.Contract.Dao;
using CentralaService.Properties.Contract.Entities;
using NHibernate;
using Spring.Data.NHibernate.Generic;
using Spring.Data.NHibernate.Generic.Support;


namespace CentralaService.Properties.Dao
{

    /// <summary>
    /// Data Access Layer tabeli centralnej 'Properties', w ktorej przechowywane są wszystkie właściwości
    /// systemu centrali
    /// </summary>
    public class PropertiesDao : HibernateDaoSupport, IPropertiesDao
    {

        #region Public Methode
        /// <summary>
        /// Zwraca właściwość systemu centrali
        /// </summary>
        /// <param name="sid">Wartość identyfikatora właściwości</param>
        public Property GetMarketPropertyBySid(string sid)
        {
            // SingleOrDefault returns null when no row matches and throws when the key occurs more
            // than once, so Sid values must stay unique.
            return Session.QueryOver<Property>()
                .Where(p => p.Sid == sid).SingleOrDefault<Property>();
        }

        /// <summary>
        /// Inserts when no row has the entity's id yet, otherwise updates that row; the id is not
        /// generated, so the caller must set it.
        /// </summary>
        public void SaveOrUpdate(Property marketProperty)
        {
            HibernateTemplate.SaveOrUpdate(marketProperty);
        }

        #endregion Public Methode

        /// <summary>
        /// The template is passed in explicitly because the DAO is built by Autofac, not configured
        /// through Spring.
        /// </summary>
        public PropertiesDao(HibernateTemplate hibernateTemplate)
        {
            HibernateTemplate = hibernateTemplate;
        }
    }
}
