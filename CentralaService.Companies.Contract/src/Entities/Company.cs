/*
 * Holds one company record as a persistence entity derived from DatabaseEntity. It keeps who
 * created and last updated the record and when, the company type and number, names, a head-office
 * link, tax identifiers, address, bank data and a payment date offset. Every property is virtual
 * and carries no logic, so values are stored and read exactly as set.
 */
using System;
using CentralaService.Companies.Contract.Enum;
using CentralaService.Users.Contract.Entities;
using Midetia.Server.Database;

namespace CentralaService.Companies.Contract.Entities
{
    /// <summary>
    /// A company: a store, a head office, ... (table Firma).
    /// </summary>
    public class Company : DatabaseEntity
    {
        public virtual User CreatingUser { get; set; }

        public virtual User UpdatingUser { get; set; }

        public virtual CompanyType Type { get; set; }

        public virtual int? CompanyNumber { get; set; }

        public virtual string Guid { get; set; }

        public virtual string Name { get; set; }

        public virtual string ShortName { get; set; }

        public virtual string FirstName { get; set; }

        public virtual string LastName { get; set; }

        /// <summary>
        /// Points at another Company record, so one company can refer to a head office of the same
        /// type. Nothing here checks that such links end or avoid cycles.
        /// </summary>
        public virtual Company Headquarter { get; set; }

        public virtual bool IsHomeHq { get; set; }

        /// <summary>
        /// Kept as its own property beside Nip; the shown code never joins the two.
        /// </summary>
        public virtual string EuroNipPrefix { get; set; }

        public virtual string Nip { get; set; }

        public virtual string CountryCode { get; set; }

        public virtual string PostalCode { get; set; }

        public virtual string City { get; set; }

        public virtual string Street { get; set; }

        public virtual DateTime? UpdateTime { get; set; }

        public virtual DateTime? CreationTime { get; set; }

        public virtual string Bank { get; set; }

        public virtual string BankAccount { get; set; }

        public virtual int? PaymentDateOffset { get; set; }
    }
}
