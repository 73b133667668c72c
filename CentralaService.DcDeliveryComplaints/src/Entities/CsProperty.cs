/*
 * Settings row: a guid key, its stored value and a description.
 */
namespace CentralaService.DcDeliveryComplaints.Entities
{
    public class CsProperty
    {
        public virtual string Guid { get; set; }

        public virtual string Value { get; set; }

        public virtual string Description { get; set; }
    }
}
