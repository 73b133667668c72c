/*
 * Declares storage operations for Property entities: lookup by Sid, and saving.
 */
namespace CentralaService.Properties.Contract.Dao
{
  using Entities;
  public interface IPropertiesDao
  {
    Property GetMarketPropertyBySid(string sid);

    void SaveOrUpdate(Property marketProperty);
  }
}
