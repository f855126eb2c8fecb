/*
 * Provides the multi-select filters for financial lists. Deposits and fees are loaded for the
 * school, while payment types, payment statuses, charge statuses and transaction post statuses
 * come from enum members, with display text from shared builder methods. Each filter fills Values
 * in PopulateValues with integer keys, which the inherited MultiSelectFilter query builder sends
 * as Int parameters in an IN or equality clause. Most copy constructors also take FilterLabel, so
 * a rebuilt filter keeps its label.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using quateBex;
using clEnum;

namespace sellaRel.nFilterableView.nFilter.nFinancial
{
    [DataContract]
    public class DepositFilter : MultiSelectFilter
    {

        #region Constructors
        public DepositFilter(int schoolId, int loggedInUserId) : base(schoolId, loggedInUserId)
        {
            FilterType = cEnum.FilterableViewFilterTypes.MultiSelect;
        }
        public DepositFilter(Filter baseFilter): base(baseFilter)
        {
            this.Values = baseFilter.Values;
            this.Column = baseFilter.Column;
            this.FilterLabel = baseFilter.FilterLabel;
            this.FilterOn = baseFilter.FilterOn;
        }
        #endregion

        /// <summary>
        /// POpulates the Values property
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        public override void PopulateValues(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
        {
            // Unlike the other filters here, Values is replaced only for a positive school id. For
            // zero or a negative id, the existing list is kept, including one taken over by the
            // copy constructor.
            if (schoolId > 0)
            {
                this.Values = new List<FilterValue>();
                FilterValue oValue;

                // Get List
                List<sellaRel.nFinancials.Deposit> deposits = sellaRel.nFinancials.Deposit.DepositList(schoolId, loggedInUserId);

                foreach (sellaRel.nFinancials.Deposit d in deposits)
                {
                    oValue = new FilterValue();
                    // The deposit number is both the key and, as text, the label, so the Int
                    // parameters carry deposit numbers and the summary reads e.g. "Label is 1042
                    // or 1043".
                    oValue.Key = d.FinancialDepositNumber;
                    oValue.Description = d.FinancialDepositNumber.ToString();
                    Values.Add(oValue);

                }
            }
        }

    }


    [DataContract]
    public class PaymentTypeFilter : MultiSelectFilter
    {
        #region Constructors
        /// <summary>
        /// No base call is written, so the base parameterless constructor runs with zero ids. The
        /// enum-based options below need neither a school nor a user.
        /// </summary>
        public PaymentTypeFilter()
        {
            FilterType = cEnum.FilterableViewFilterTypes.MultiSelect;
        }
        public PaymentTypeFilter(Filter baseFilter) : base(baseFilter)
        {
            this.Values = baseFilter.Values;
            this.Column = baseFilter.Column;
            this.FilterLabel = baseFilter.FilterLabel;
            this.FilterOn = baseFilter.FilterOn;
        }
        #endregion

        /// <summary>
        /// POpulates the Values property
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        public override void PopulateValues(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
        {
            // Every PaymentPayType member becomes an option, in the order Enum.GetValues returns
            // them (by underlying value), with the enum's integer as key. A member added to the
            // enum shows up here with no change to this method.
            this.Values = new List<FilterValue>();
            FilterValue oValue;
            
            // Get List of Pay Types
            foreach (cEnum.PaymentPayType t in Enum.GetValues(typeof(cEnum.PaymentPayType)))
            {
                oValue = new FilterValue();
                oValue.Key = (int)t;
                // The summary shows this display text while the query parameter carries the
                // integer.
                oValue.Description = sellaRel.nFinancials.Common.BuildPayType(t);
                Values.Add(oValue);
            }

        }
    }

    [DataContract]
    public class PaymentStatusFilter : MultiSelectFilter
    {
        #region Constructors
        public PaymentStatusFilter()
        {
            FilterType = cEnum.FilterableViewFilterTypes.MultiSelect;
        }
        public PaymentStatusFilter(Filter baseFilter) : base(baseFilter)
        {
            this.Values = baseFilter.Values;
            this.Column = baseFilter.Column;
            this.FilterLabel = baseFilter.FilterLabel;
            this.FilterOn = baseFilter.FilterOn;
        }
        #endregion

        /// <summary>
        /// POpulates the Values property
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        public override void PopulateValues(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
        {
            // Rebuilding Values on every call drops any Selected flags a copied list carried. The
            // key is the integer of each PaymentStatus member, as with pay types.
            this.Values = new List<FilterValue>();
            FilterValue oValue;

            // Get List of Payment Statuses
            foreach (cEnum.PaymentStatus t in Enum.GetValues(typeof(cEnum.PaymentStatus)))
            {
                oValue = new FilterValue();
                oValue.Key = (int)t;
                oValue.Description = sellaRel.nFinancials.Common.BuildPaymentStatus(t);
                Values.Add(oValue);
            }

        }
    }

    [DataContract]
    public class FeeFilter : MultiSelectFilter
    {
        #region Constructors        
        public FeeFilter(int schoolId, int loggedInUserId) : base(schoolId, loggedInUserId)
        {
            FilterType = cEnum.FilterableViewFilterTypes.MultiSelect;
        }
        public FeeFilter(Filter baseFilter)
        {
            this.Values = baseFilter.Values;
            this.Column = baseFilter.Column;
            this.FilterLabel = baseFilter.FilterLabel;
            this.FilterOn = baseFilter.FilterOn;
        }
        #endregion


        /// <summary>
        /// Builds the Values for the Filter
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        public override void PopulateValues(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
        {
            this.Values = new List<FilterValue>();
            // Billing item headers are loaded only for a positive school id. Each must carry an
            // Id, since Id.Value is read for the key.
            if (schoolId > 0)
            {
                List<sellaRel.nFinancials.BillingItemHeader> billingItems = sellaRel.nFinancials.BillingItemHeader.BillingItemHeaderDetailList(schoolId);

                foreach (sellaRel.nFinancials.BillingItemHeader i in billingItems)
                {
                    FilterValue v = new FilterValue();
                    v.Key = i.Id.Value;
                    v.Description = i.Description;
                    Values.Add(v);
                }
            }
        }
    }

    [DataContract]
    public class ChargeStatusFilter : MultiSelectFilter
    {
        #region Constructors
        public ChargeStatusFilter()
        {
            FilterType = cEnum.FilterableViewFilterTypes.MultiSelect;
        }
        public ChargeStatusFilter(Filter baseFilter) : base(baseFilter)
        {
            this.Values = baseFilter.Values;
            this.Column = baseFilter.Column;
            this.FilterLabel = baseFilter.FilterLabel;
            this.FilterOn = baseFilter.FilterOn;
        }
        #endregion

        /// <summary>
        /// POpulates the Values property
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        public override void PopulateValues(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
        {
            // Same enum-driven pattern as the payment filters, keyed by the ChargeStatus integer
            // with text from BuildChargeStatus.
            this.Values = new List<FilterValue>();
            FilterValue oValue;

            // Get List of Charge Statuses
            foreach (cEnum.ChargeStatus t in Enum.GetValues(typeof(cEnum.ChargeStatus)))
            {
                // Posted is left out, so it can never be chosen through this filter; every other
                // ChargeStatus member is listed.
                if (t != cEnum.ChargeStatus.Posted)
                {
                    oValue = new FilterValue();
                    oValue.Key = (int)t;
                    oValue.Description = sellaRel.nFinancials.Common.BuildChargeStatus(t);
                    Values.Add(oValue);
                }
            }

        }
    }

    /// <summary>
    /// to display filtering options for transaction posting (whether or not a transaction (and it's line items) has a post header assigned to it
    /// </summary>
    [DataContract]
    public class PostStatusFilter : MultiSelectFilter
    {
        #region Constructors
        public PostStatusFilter()
        {
            this.FilterType = cEnum.FilterableViewFilterTypes.MultiSelect;
        }
        /// <summary>
        /// Chains to MultiSelectFilter's copy constructor, which already copies FilterOn;
        /// FilterLabel is not taken from the source filter here.
        /// </summary>
        public PostStatusFilter(Filter baseFilter) : base(baseFilter)
        {
            this.Values = baseFilter.Values;
            this.Column = baseFilter.Column;
        }
        #endregion

        public override void PopulateValues(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
        {
            this.Values = new List<FilterValue>();
            FilterValue value;

            // Each TransactionPostStatus member becomes an option with text from BuildPostStatus.
            // The Int parameters therefore hold those enum integers.
            foreach (cEnum.TransactionPostStatus s in Enum.GetValues(typeof(cEnum.TransactionPostStatus))) {
                value = new FilterValue();
                value.Key = (int)s;
                value.Description = sellaRel.nFinancials.Common.BuildPostStatus(s);
                this.Values.Add(value);
            }
        }

    }
}
