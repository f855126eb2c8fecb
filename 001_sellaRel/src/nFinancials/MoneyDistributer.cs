/*
 * Splits a total across items to the cent, either by each item's percentage or in proportion to
 * the items' current amounts. Both entry points validate the input, sort the items by descending
 * weight and truncate each share to whole cents. DistributeRemainders then adds the missing cents
 * one at a time so the shares add back up to the total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using sellaRel.nBlExceptions;

namespace sellaRel.nFinancials
{
    public static class MoneyDistributer
    {
        public static void DistributePercentages<T>(decimal amount, IList<T> list) where T : IPercentageAmountItem
        {
            if (amount < 0) throw new cBLException("The total amount should be a positive number.", ExceptionCode.Warning);
            if (list == null || list.Count() == 0) throw new cBLException("No list of records provided to distribute percentages.", ExceptionCode.Warning);
            if (list.Any(r => r.Percentage == null || r.Percentage < 0)) throw new cBLException("Percentages must be positive numbers.", ExceptionCode.Warning);
            decimal? hundred = list.Sum(r => r.Percentage);
            // The percentages must total exactly 100, so 33.33, 33.33 and 33.33 are rejected.
            if (hundred != 100 || hundred == null) throw new cBLException("The total of the percentages must be 100%", ExceptionCode.Warning);
            T[] sortedList = list.OrderByDescending(r => r.Percentage).ToArray();
            foreach (T item in sortedList)
            {
                // Truncating keeps the sum at or below the total. For example, 0.10 split at
                // 33.34, 33.33 and 33.33 percent gives 0.03 each, leaving one cent over.
                item.Amount = Math.Truncate(amount * ((decimal)item.Percentage / 100) * 100) / 100;
            }
            DistributeRemainders(amount, sortedList);
        }

        public static void ProportionallyAdjustAmounts<T>(decimal amount, IList<T> list) where T : IAmountItem
        {
            if (amount < 0) throw new cBLException("The total amount should be a positive number.", ExceptionCode.Warning);
            if (list == null || list.Count() == 0) throw new cBLException("No list of records provided.", ExceptionCode.Warning);
            if (list.Any(r => r.Amount == null || r.Amount < 0)) throw new cBLException("Amounts must be positive numbers.", ExceptionCode.Warning);
            T[] sortedList = list.OrderByDescending(r => r.Amount).ToArray();
            decimal originalTotal = sortedList.Sum(r => (decimal)r.Amount); //** decimal Guaranteed. Not null. Already validated.
            foreach(T item in sortedList)
            {
                // Each new share is the item's fraction of the old total applied to the new
                // amount. Old amounts of 1, 1 and 1 scaled to 1.00 give 0.33 each, one cent short.
                item.Amount = originalTotal == 0 ? Math.Truncate(amount / sortedList.Length * 100) / 100 : Math.Truncate((decimal)item.Amount / originalTotal * amount * 100) / 100;
            }
            DistributeRemainders(amount, sortedList);
        }

        /// <summary>
        /// Distributes remainders amongst the items
        /// </summary>
        /// <param name="amount">Desired total amount</param>
        /// <param name="list">List of items to distribute the remaining amounts to</param>
        internal static void DistributeRemainders<T>(decimal amount, T[] list) where T : IAmountItem
        {
            decimal actualAmount = 0;
            decimal? largest = null;
            decimal? smallest = null;
            foreach (T item in list)
            {
                actualAmount += (decimal)item.Amount;
                // largest ends up holding the lowest amount and smallest the first one. With
                // descending input, the two are equal only when every item is the same.
                if(largest == null || item.Amount < largest) largest = item.Amount;
                if(smallest == null) smallest = item.Amount;
            }
            decimal remainder = Math.Truncate((amount - actualAmount) * 100);
            if (remainder > 0)
            {
                for (int i = 0; i < remainder; i++)
                {
                    // When all items are equal, cents go from the front in turn, so 0.03, 0.03,
                    // 0.03 becomes 0.04, 0.03, 0.03. Otherwise cents go from the back, so 0.05
                    // split at 50, 30 and 20 percent goes from 0.02, 0.01, 0.01 to 0.02, 0.01,
                    // 0.02.
                    T item = list[largest == smallest ? i % list.Length : list.Length - 1 - i % list.Length];
                    item.Amount += 0.01M;
                }
            }
        }
    }
}
