/*
 * Maps settings rows of cs_property to CsProperty, with the string guid column as primary key and
 * value and description as plain columns.
 */
using CentralaService.DcDeliveryComplaints.Entities;
using FluentNHibernate.Mapping;

namespace CentralaService.DcDeliveryComplaints.Db.Mapping
{
    public class CsPropertyMapping : ClassMap<CsProperty>
    {
        public CsPropertyMapping()
        {
            Table("cs_property");

            Id(x => x.Guid).Column("guid");
            Map(x => x.Value).Column("value");
            Map(x => x.Description).Column("description");
        }
    }
}
