/*
 * A database entity holding a Sid, a Value and a Description, whose equality and hash code both
 * compare all three strings by value.
 */
namespace CentralaService.Properties.Contract.Entities
{
  using Midetia.Server.Database;

  public class Property : DatabaseEntity
  {
    public virtual string Sid { get; set; }

    public virtual string Value { get; set; }

    public virtual string Description { get; set; }

    public override int GetHashCode()
    {
      // Combines the three field hashes with multiply-by-397 and XOR, null counting as 0, so equal
      // entities hash alike.
      return ((Sid != null ? Sid.GetHashCode() : 0) * 397 ^
        (Value != null ? Value.GetHashCode() : 0)) * 397 ^
        (Description != null ? Description.GetHashCode() : 0);
    }

    public override bool Equals(object obj)
    {
      if (obj == null)
      {
        return false;
      }

      // Reference check: the same instance is equal without comparing fields.
      if (this == obj)
      {
        return true;
      }

      var property = obj as Property;

      if (property == null)
      {
        return false;
      }

      return Equals(property);
    }

    protected bool Equals(Property other)
    {
      return string.Equals(Sid, other.Sid) && string.Equals(Value, other.Value) && string.Equals(Description, other.Description);
    }
  }
}
