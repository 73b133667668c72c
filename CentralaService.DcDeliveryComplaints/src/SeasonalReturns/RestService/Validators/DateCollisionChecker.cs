/*
 * Rejects a period set in which two periods for the same supplier article code overlap. It groups
 * the periods by code, tests each period against every period in its group, and throws on the
 * first overlap it finds.
 */
using System.Collections.Generic;
using System.Linq;
using CentralaService.DcDeliveryComplaints.Exceptions;
using CentralaService.DcDeliveryComplaints.SeasonalReturns.Dto;
using CoreService.Utils.Contract.Exceptions;

namespace CentralaService.DcDeliveryComplaints.SeasonalReturns.RestService.Validators
{
    internal static class DateCollisionChecker
    {
        public static void CheckForPeriodCollisions(IEnumerable<ProductPeriodDto> periods)
        {
            var periodsGroupedBySupplierArticleCode = new Dictionary<string, List<ProductPeriodDto>>();

            foreach (var period in periods)
            {
                // Codes are grouped with the dictionary's default case-sensitive comparer and the
                // stand is ignored, so two stands of one article can still collide.
                if (!periodsGroupedBySupplierArticleCode.ContainsKey(period.SupplierArticleCode))
                    periodsGroupedBySupplierArticleCode.Add(period.SupplierArticleCode, new List<ProductPeriodDto>());

                periodsGroupedBySupplierArticleCode[period.SupplierArticleCode].Add(period);
            }

            foreach (var dtos in periodsGroupedBySupplierArticleCode.Values)
            {
                CheckForDateCollisions(dtos);
            }
        }

        private static void CheckForDateCollisions(IEnumerable<ProductPeriodDto> dtos)
        {   
            foreach (var collision in dtos)
            {
                // A period always collides with itself, so a count above one means a real overlap.
                // For example, Jan 1–10 and Jan 10–20 collide because both bounds are inclusive.
                if (dtos.Count(x => DatesCollide(collision, x)) > 1)
                    throw new HttpRuntimeException(DcDeliveryComplaintsErrors.DateCollisionForSupplierArticleCode, "ProductPeriod", collision.SupplierArticleCode,
                        collision.BeginDate.ToString("yyyy-MM-dd"), collision.EndDate.ToString("yyyy-MM-dd"));
            }
        }

        private static bool DatesCollide(ProductPeriodDto lhs, ProductPeriodDto rhs)
        {
            return lhs.BeginDate <= rhs.EndDate && rhs.BeginDate <= lhs.EndDate;
        }
    }
}
