/*
 * Database entity describing a measure unit with its Name, Value and Description strings.
 */
using Midetia.Server.Database;

namespace Market2Service.Database.Market2.Contract.MeasureUnits
{
    public class MeasureUnit : DatabaseEntity
    {
        public virtual string Name { get; set; }

        public virtual string Value { get; set; }

        public virtual string Description { get; set; }
    }
}
