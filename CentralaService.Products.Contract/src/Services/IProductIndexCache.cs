/*
 * Contract for resolving a product index string to its numeric product id.
 */
namespace CentralaService.Products.Contract.Services
{
    public interface IProductIndexCache
    {
        ulong GetProductIdByIndex(string index);
    }
}
