/*
 * Marker attribute for methods only; it carries no data.
 */
using System;

namespace Midetia.Server.Database.Transactions
{
    [AttributeUsage(AttributeTargets.Method)]
    [Serializable]
    public class NoTransactionAttribute : Attribute
    {
    }
}
