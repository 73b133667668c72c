using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using CentralaService.Companies.Contract.Entities;

namespace CentralaService.Companies.Contract.Dao
{
    public interface ICompaniesDao
    {
        /// <summary>
        /// The head office this installation belongs to; null when none is marked.
        /// </summary>
        Company GetHomeHq();

        Company GetByGuid(string companyGuid);

        IList<Company> GetCompanies(Expression<Func<Company, bool>> expression);
    }
}
