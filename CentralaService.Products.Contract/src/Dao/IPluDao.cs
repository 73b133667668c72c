/*
 * Contract for reading a product's Plu records, looked up by Product entity or by its numeric id.
 */
using CentralaService.Products.Contract.Entities;
using System.Collections.Generic;

namespace CentralaService.Products.Contract.Dao
{
    public interface IPluDao
    {
        IList<Plu> GetProductPlu(Product product);
        IList<Plu> GetProductPlu(ulong productId);
    }
}
