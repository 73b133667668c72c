/*
 * Reads Company records through the NHibernate session of the injected HibernateTemplate,
 * returning the home headquarters, the company with a given Guid, or every company a predicate
 * selects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using CentralaService.Companies.Contract.Dao;
using CentralaService.Companies.Contract.Entities;
using Spring.Data.NHibernate.Generic;
using Spring.Data.NHibernate.Generic.Support;

namespace CentralaService.Companies.Dao
{
    public class CompaniesDao : HibernateDaoSupport, ICompaniesDao
    {
        public CompaniesDao(HibernateTemplate hibernateTemplate)
        {
            HibernateTemplate = hibernateTemplate;
        }

        public Company GetHomeHq()
        {
            // SingleOrDefault yields null when no row matches and throws when more than one does.
            return Session.QueryOver<Company>().Where(company => company.IsHomeHq).SingleOrDefault();
        }

        public Company GetByGuid(string companyGuid)
        {
            return Session.QueryOver<Company>().Where(company => company.Guid == companyGuid).SingleOrDefault();
        }

        public IList<Company> GetCompanies(Expression<Func<Company, bool>> expression)
        {
            // QueryOver translates the predicate into SQL instead of running it in memory, and no
            // match gives an empty list.
            return Session.QueryOver<Company>().Where(expression).List();    
        }

    }
}
