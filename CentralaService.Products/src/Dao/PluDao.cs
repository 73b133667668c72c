/*
 * Reads Plu rows for a product through the NHibernate session that HibernateDaoSupport exposes,
 * built on the HibernateTemplate the container passes in.
 */
using System.Collections.Generic;
using CentralaService.Products.Contract.Dao;
using CentralaService.Products.Contract.Entities;
using Spring.Data.NHibernate.Generic;
using Spring.Data.NHibernate.Generic.Support;

namespace CentralaService.Products.Dao
{
    public class PluDao : HibernateDaoSupport, IPluDao
    {
        public PluDao(HibernateTemplate hibernateTemplate)
        {
            HibernateTemplate = hibernateTemplate;
        }

        public IList<Plu> GetProductPlu(Product product)
        {
            return GetProductPlu(product.Id.Value);
        }

        public IList<Plu> GetProductPlu(ulong productId)
        {
            // Filters on the referenced product's id, so rows match on their product key column;
            // NHibernate's List gives an empty list when none match.
            return Session.QueryOver<Plu>().Where(p => p.Product.Id.Value == productId).List();
        }
    }
}
