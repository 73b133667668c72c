/*
 * Registers the companies data-access class with Autofac, so any code asking for ICompaniesDao
 * receives a CompaniesDao.
 */
using Autofac;
using CentralaService.Companies.Contract.Dao;
using CentralaService.Companies.Dao;
using CoreService.Database;

namespace CentralaService.Companies
{
    public class CompaniesModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterDao<CompaniesDao>().As<ICompaniesDao>();
        }
    }
}
