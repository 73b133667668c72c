/*
 * Tells NHibernate how a Company is stored in the Firma table: the key comes from the autoinc
 * sequence, three properties are many-to-one references resolved through foreign-key columns, and
 * every other property maps to a column of its own.
 */
using CentralaService.Companies.Contract.Entities;
using CentralaService.Users.Contract.Entities;
using CentralaService.Companies.Contract.Enum;
using Midetia.Server.Database;
using Midetia.Server.Database.UserTypes;

namespace CentralaService.Companies.Mappings
{
    public sealed class CompanyMapping : EntityMap<Company>
    {
        public CompanyMapping()
        {
            Table("Firma");
            // The sequence supplies the key on insert, and ULongUserType reads and writes the key
            // column for the entity's Id.
            Id(entity => entity.Id).Column("lFirmaRef").GeneratedBy.Sequence("autoinc").CustomType<ULongUserType>();

            References(c => c.CreatingUser).Column("CreatorId");
            References(c => c.UpdatingUser).Column("lUzytkRef");
            // Giving the enum itself as the custom type makes the column hold the CompanyType's
            // numeric value.
            Map(c => c.Type).Column("byTypFirmy").CustomType<CompanyType>();
            Map(c => c.CompanyNumber).Column("iNrFirmy");
            Map(c => c.Guid).Column("Guid");
            Map(c => c.Name).Column("sNazwa");
            Map(c => c.ShortName).Column("sKrNazwa");
            Map(c => c.FirstName).Column("sImie");
            Map(c => c.LastName).Column("sNazwisko");
            References(c => c.Headquarter).Column("lCentralaRef");
            // CompaniesDao.GetHomeHq filters on this flag and expects at most one row to have it
            // set.
            Map(c => c.IsHomeHq).Column("byJednostkaMacierzysta");
            Map(c => c.EuroNipPrefix).Column("sEuroNipPrefix");
            Map(c => c.Nip).Column("sNip");
            Map(c => c.CountryCode).Column("country_code");
            Map(c => c.PostalCode).Column("sKod");
            Map(c => c.City).Column("sMiasto");
            Map(c => c.Street).Column("sUlica");
            Map(c => c.UpdateTime).Column("CzasMod");
            Map(c => c.CreationTime).Column("CreationTime");
            Map(c => c.Bank).Column("sBank");
            Map(c => c.BankAccount).Column("sKonto");
            Map(c => c.PaymentDateOffset).Column("nDniTerminuPlatn");
        }
    }
}
