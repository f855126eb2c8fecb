/*
 * Holds one row of the recent-payments view: payer, amount, date, applications, responsibility,
 * status, pay type, deposit number and posting state. Each text column is passed through ScrubText
 * when assigned. Display and sort values come as separate columns, so sorting does not depend on
 * the display text. RecentPaymentsList hands the filtering and paging view definition to its own
 * GetListResult, typed to this class, and returns that ViewResult.
 */
using System;
using System.Runtime.Serialization;
using sellaRel.nFilterableView;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class RecentPayment
    {
        [DataMember, DALColumn("id")]
        public int Id { get; set; }

        [DataMember, DALColumn("user_id")]
        public int UserId { get; set; }

        private string _user_name;
        [DataMember, DALColumn("user_name")]
        public string UserName
        {
            get
            {
                return _user_name;
            }
            set
            {
                _user_name = nTools.StringUtility.ScrubText(value);
            }
        }

        /// <summary>
        /// A separate sort key read from "user_name_sort"; it is scrubbed the same way as the
        /// display name.
        /// </summary>
        private string _user_name_sort;
        [DataMember, DALColumn("user_name_sort")]
        public string UserNameSort
        {
            get
            {
                return _user_name_sort;
            }
            set
            {
                _user_name_sort = nTools.StringUtility.ScrubText(value);
            }
        }

        [DataMember, DALColumn("date")]
        public DateTime Date { get; set; }

        [DataMember, DALColumn("amount")]
        public decimal Amount { get; set; }

        /// <summary>
        /// Arrives already formatted as a single string from the "applications" column.
        /// </summary>
        private string _applications;
        [DataMember, DALColumn("applications")]
        public string Applications
        {
            get
            {
                return _applications;
            }
            set
            {
                _applications = nTools.StringUtility.ScrubText(value);
            }
        }

        /// <summary>
        /// Display text; Common.BuildResponsibilityLinks can turn this kind of text into profile
        /// links.
        /// </summary>
        private string _responsibility;
        [DataMember, DALColumn("responsibility")]
        public string Responsibility
        {
            get
            {
                return _responsibility;
            }
            set
            {
                _responsibility = nTools.StringUtility.ScrubText(value);
            }
        }

        private string _responsibility_sort;
        [DataMember, DALColumn("responsibility_sort")]
        public string ResponsibilitySort
        {
            get
            {
                return _responsibility_sort;
            }
            set
            {
                _responsibility_sort = nTools.StringUtility.ScrubText(value);
            }
        }


        /// <summary>
        /// Shown through Common.BuildPaymentStatus, which labels unknown values "Not applied".
        /// </summary>
        [DataMember, DALColumn("status_code")]
        public cEnum.PaymentStatus Status { get; set; }

        [DataMember, DALColumn("pay_type_code")]
        public cEnum.PaymentPayType PayType { get; set; }

        /// <summary>
        /// Nullable, so a payment may have no deposit number.
        /// </summary>
        [DataMember, DALColumn("financial_deposit_number")]
        public int? FinancialDepositNumber { get; set; }

        [DataMember, DALColumn("post_status_code")]
        public cEnum.TransactionPostStatus PostStatus { get; set; }

        /// <summary>
        /// Not nullable here, so a row without a post date cannot be represented by a null value.
        /// </summary>
        [DataMember, DALColumn("post_date")]
        public DateTime PostDate { get; set; }

        /// <summary>
        /// Performs no query itself; filtering, sorting and mapping come from
        /// viewDefinition.GetListResult, typed to this class.
        /// </summary>
        public static ViewResult RecentPaymentsList(int schoolId, int loggedInUserId, nFilterableView.nRecentPayments.RecentPaymentDefinition viewDefinition)
        {
            return viewDefinition.GetListResult<RecentPayment>(schoolId, loggedInUserId);
        }
    }
}
