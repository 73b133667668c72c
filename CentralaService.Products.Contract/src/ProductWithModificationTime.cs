/*
 * Plain pair of a Product and a modification time, returned by the change queries of IProductsDao.
 */
using CentralaService.Products.Contract.Entities;
using System;

namespace CentralaService.Products.Contract
{
    public class ProductWithModificationTime
    {
        public Product Product { get; set; }

        public DateTime ModificationTime { get; set; }
    }
}
