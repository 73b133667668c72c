/*
 * Maps the Property entity onto the Properties table, binding its identifier to lPropertyId and
 * its Sid, Value and Description to the sid, sValue and sDescription columns.
 */
using CentralaService.Properties.Contract.Entities;
using Midetia.Server.Database;


namespace CentralaService.Properties.Mappings
{
    public class PropertyMapping : EntityMap<Property>
    {
        public PropertyMapping()
        {
            Table("Properties");

            Id(p => p.Id).Column("lPropertyId");

            Map(p => p.Sid).Column("sid");
            Map(p => p.Value).Column("sValue");
            Map(p => p.Description).Column("sDescription");
        }
    }
}
