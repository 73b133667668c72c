/*
 * Converts one REST refund record into an unsaved entity. The product receives only its index and
 * the store only its id; the DAO later swaps the product index for the product id.
 */
using System;
using CentralaService.Companies.Contract.Entities;
using CentralaService.PromotionRefundations.Entities;
using CentralaService.Products.Contract.Entities;
using CommonService.PromotionRefundations.Contract.Rest;
using Midetia.Types;

namespace CentralaService.PromotionRefundations.Services
{
    public static class RefundationDtoToDatabaseEntityMapExtensions
    {
        public static PromotionRefundation ToDatabaseEntityMap(this RefundDto refundDto, ulong storeId)
        {
            // DateTime.Parse uses the current culture and throws FormatException on text it cannot
            // read. Such an exception leaves the consumer loop and fails the run.
            return new PromotionRefundation
            {
                RefundValue = (Decimal2) refundDto.RefundValue,
                SaleDate = DateTime.Parse(refundDto.SaleDate),
                ModificationTime = DateTime.Parse(refundDto.ModificationTime),
                Product = new Product {ProductIndex = refundDto.ProductIndex},
                Store = new Company {Id = storeId},
                PromotionGuid = refundDto.PromotionGuid
            };
        }
    }
}
