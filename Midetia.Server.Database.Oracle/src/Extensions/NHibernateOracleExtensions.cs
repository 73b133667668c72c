namespace Midetia.Server.Database.Oracle.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using NHibernate;
    using NHibernate.Criterion;

    /// <summary>
    /// Works around Oracle's limit of 1000 expressions per IN list. The value list is split into
    /// groups of at most 1000, each group becomes its own IN restriction on the selected property,
    /// and the restrictions are OR-ed into one disjunction that is added to the query.
    /// </summary>
    public static class NHibernateOracleExtensions
    {
        public static IQueryOver<TEntity, TEntity> IsIn<TEntity, TValue>(
            this IQueryOver<TEntity, TEntity> query,
            Expression<Func<TEntity, object>> selector,
            IEnumerable<TValue> valuesRange)
        {
            return query.Where(
                CreateCombinedRangeRestriction(selector, valuesRange));
        }

        private static AbstractCriterion CreateCombinedRangeRestriction<TEntity, TValue>(
            Expression<Func<TEntity, object>> selector,
            IEnumerable<TValue> valuesRange)
        {
            // Each value is numbered by position and grouped by index / 1000. For 2500 values,
            // indexes 0–999 form group 0, 1000–1999 group 1 and 2000–2499 group 2, giving three IN
            // lists. An empty input yields no groups and an empty disjunction.
            var grouppedRanges = valuesRange
                .Select((Value, Index) => new { Value, Index })
                .GroupBy(item => item.Index / 1000)
                .ToList();
            var combinedRestriction = new Disjunction();

            foreach (var group in grouppedRanges)
            {
                var range = group.Select(i => i.Value);
                var selectedRestriction = CreateRangeRestriction(selector, range);
                combinedRestriction.Add(selectedRestriction);
            }

            return combinedRestriction;
        }

        private static AbstractCriterion CreateRangeRestriction<TEntity, TValue>(
            Expression<Func<TEntity, object>> selector,
            IEnumerable<TValue> valuesRange)
        {
            // The group is materialised into an array because IsIn takes the values as an array.
            var values = valuesRange.ToArray();
            return Restrictions.On(selector).IsIn(values);
        }
    }
}
