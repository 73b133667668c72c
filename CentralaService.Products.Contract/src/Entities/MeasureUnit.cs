/*
 * Database entity for a unit of measure whose equality and hash depend on its Value string alone,
 * so two units with different ids but the same Value compare equal.
 */
using Midetia.Server.Database;

namespace CentralaService.Products.Contract.Entities
{
    public class MeasureUnit : DatabaseEntity
    {
        public virtual string Value { get; set; }
        public virtual string PerspectivName { get; set; }

        #region Object Memebers

        protected bool Equals(MeasureUnit other)
        {
            return string.Equals(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
        
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (!(obj is MeasureUnit))
            {
                return false;
            }

            return Equals((MeasureUnit)obj);
        }

        public override int GetHashCode()
        {
            // A null Value hashes to 0, which agrees with Equals, since string.Equals treats two
            // null Values as equal.
            if (Value == null)
            {
                return 0;
            }
            return Value.GetHashCode();
        }
        #endregion
    }
}
