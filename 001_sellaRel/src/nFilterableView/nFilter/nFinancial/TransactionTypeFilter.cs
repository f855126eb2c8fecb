/*
 * Offers a dropdown filter over financial views whose choices are every value of the
 * transaction-type enum, each labelled by the shared transaction-name builder. The second
 * constructor rebuilds this typed filter from a generic one, copying its selection, column and
 * target field and writing a readable summary.
 */
using System.Collections.Generic;
using clEnum;

namespace sellaRel.nFilterableView.nFilter.nFinancial
{
    /// <summary>
    /// Transaction Type Filter
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class TransactionTypeFilter : DropdownFilter
    {
        public TransactionTypeFilter()
        {
            FilterType = cEnum.FilterableViewFilterTypes.TransactionTypeFilter;
        }
        /// <summary>
        /// Create a a specific Transaction TYpe filter off of an existing filter
        /// </summary>
        /// <param name="baseFilter"></param>
        public TransactionTypeFilter(Filter baseFilter)
        {
            SelectedOption = baseFilter.SelectedOption;
            // SelectedOption must already be set on the base filter, and its Value must be a
            // transaction-type enum number, because it is cast straight to that enum to build the
            // summary text.
            SummaryText = "Transaction type is " + nFinancials.Common.BuildTransactionName((cEnum.TransactionType)SelectedOption.Value);            
            Column = baseFilter.Column;
            FilterOn = baseFilter.FilterOn;
        }

        /// <summary>
        /// Populate the values allowable values for this filtr
        /// </summary>
        public override void PopulateValues()
        {
            // The list is replaced rather than appended to, so repeated calls never duplicate
            // options; each Key is the enum's integer, which is what the copy constructor casts
            // back.
            Values = new List<FilterValue>();
            foreach (cEnum.TransactionType transactionType in System.Enum.GetValues(typeof(cEnum.TransactionType)))
                Values.Add(new FilterValue() { Key = (int)transactionType, Description = nFinancials.Common.BuildTransactionName(transactionType) });
        }

    }
}
