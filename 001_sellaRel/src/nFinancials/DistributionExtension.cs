/*
 * Returns a new list with debit-bearing distributions first; LINQ's stable sort keeps each group's
 * original order.
 */
using System.Collections.Generic;
using System.Linq;

namespace sellaRel.nFinancials
{
    public static class DistributionExtension
    {
        public static List<Distribution> DefaultOrder(this List<Distribution> distributions)
        {
            return distributions.OrderByDescending(r => r.DebitAmount.HasValue).ToList();
        }

    }
}
