/*
 * Carries one product's return period in the XML payload and gives it value semantics. Equality,
 * hashing and ordering all use the same four fields, so equal periods hash alike and compare as
 * zero.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CentralaService.DcDeliveryComplaints.SeasonalReturns.Dto
{
    public class ProductPeriodDto : IComparable<ProductPeriodDto>
    {
        public string SupplierArticleCode { get; set; }
        public string Stand { get; set; }

        /// <summary>
        /// The date data type serializes only the calendar day, as yyyy-MM-dd, and drops any time
        /// part.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime BeginDate { get; set; }

        [XmlElement(DataType="date")]
        public DateTime EndDate { get; set; }

        public override bool Equals(object obj)
        {
            // The exact type check means a subclass instance never equals a base instance, even
            // when all fields match.
            if (ReferenceEquals(null, obj) || obj.GetType() != GetType()) 
                return false;

            var instance = (ProductPeriodDto) obj;

            return Equals(SupplierArticleCode, instance.SupplierArticleCode) &&
                   Equals(Stand, instance.Stand) &&
                   BeginDate == instance.BeginDate &&
                   EndDate == instance.EndDate;
        }

        public override int GetHashCode()
        {
            return
                ((((SupplierArticleCode != null ? SupplierArticleCode.GetHashCode() : 0)*397) ^ (Stand != null ? Stand.GetHashCode() : 0))*397
                ^ BeginDate.GetHashCode())*397 ^ EndDate.GetHashCode();
        }

        public int CompareTo(ProductPeriodDto other)
        {
            // Orders by article code, then stand, then begin date, then end date. For example,
            // A/S1/Jan 1 sorts before A/S2/Jan 1 because the stands decide. Null strings sort
            // first, and a null other throws.
            var result = Comparer<string>.Default.Compare(SupplierArticleCode, other.SupplierArticleCode);

            if (result == 0)
                result = Comparer<string>.Default.Compare(Stand, other.Stand);
            if (result == 0)
                result = BeginDate.CompareTo(other.BeginDate);
            if (result == 0)
                result = EndDate.CompareTo(other.EndDate);

            return result;
        }
    }
}
