/*
 * One row from the provider's transaction lists, with each property bound to a result column by
 * its DALColumn name. Two static methods list transactions: one by user and an optional date
 * range, and one through a filterable view built from a TransactionDefinition. UpdatePostStatus
 * writes one transaction's post status and post date back through the provider.
 */
using System;
using System.Collections.Generic;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum.cEnum;
using sellaRel.nTools;
using sellaRel.nFilterableView;

using sellaRel.nFilterableView.nTransactionList;

namespace sellaRel.nFinancials
{
    public class Transaction
    {
        [DALColumn("id")]
        public int Id { get; set; }

        [DALColumn("type_code")]
        public TransactionType Type { get; set; }

        [DALColumn("amount")]
        public decimal Amount { get; set; }

        [DALColumn("date")]
        public DateTime Date { get; set; }

        [DALColumn("billing_item_type_code")]
        public BillingItemType? BillingItemType { get; set; }

        [DALColumn("pay_type_code")]
        public PaymentPayType? PaymentPayType { get; set; }

        /// <summary>
        /// Fee, For, ForSort and the last-modified user fields are scrubbed on every set, so their
        /// getters never return raw column text.
        /// </summary>
        private string _fee;
        [DALColumn("fee")]
        public string Fee
        {
            get { return _fee; }
            set { _fee = StringUtility.ScrubText(value); }
        }

        private string _for;
        [DALColumn("for")]
        public string For
        {
            get { return _for; }
            set { _for = StringUtility.ScrubText(value); }
        }

        private string _for_sort;
        [DALColumn("for_sort")]
        public string ForSort
        {
            get { return _for_sort; }
            set { _for_sort = StringUtility.ScrubText(value); }
        }

        [DALColumn("status_code")]
        public int? Status { get; set; }

        [DALColumn("amount_remaining")]
        public decimal? AmountRemaining { get; set; }

        [DALColumn("post_status_code")]
        public TransactionPostStatus? PostStatus { get; set; }

        [DALColumn("due_date")]
        public DateTime? DueDate { get; set; }

        private string _modified_user;
        [DALColumn("last_modify_user")]
        public string LastModifiedUser
        {
            get { return _modified_user; }
            set { _modified_user = StringUtility.ScrubText(value); }
        }

        private string _modified_user_sort;
        [DALColumn("last_modify_user_sort")]
        public string LastModifiedUserSort
        {
            get { return _modified_user_sort; }
            set { _modified_user_sort = StringUtility.ScrubText(value); }
        }

        /// <summary>
        /// Time the transaction was added to the system
        /// </summary>
        [DALColumn("insert_date")]
        public DateTime? InsertDate { get; set; }

        /// <summary>
        /// Date the transaction is posted
        /// </summary>
        public DateTime? PostDate { get; set; }

        public static List<Transaction> TransactionList(int schoolId, int userId, DateTime? start, DateTime? end, int loggedInUserId)
        {
            // Null start or end values are passed to the provider as they are.
            return cCBO.FillList<Transaction>(((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).TransactionList(loggedInUserId, userId, start, end));
        }

        public static ViewResult TransactionListFull(int schoolId, int userId, int loggedInUserId, TransactionDefinition viewDefinition)
        {
            // The view definition builds the whole result. This method only supplies the school,
            // the caller and the user whose transactions are listed.
            return viewDefinition.GetListResult<Transaction>(schoolId, loggedInUserId, userId);
        }

        /// <summary>
        /// PostStatus must have a value before this is called, because reading Value on an empty
        /// nullable throws InvalidOperationException; the enum is sent as a byte. PostDate has no
        /// DALColumn, so it stays null on listed rows unless the caller sets it.
        /// </summary>
        public void UpdatePostStatus(int schoolId, int loggedInUserId)
        {
            ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).UpdatePostStatus(loggedInUserId, Id, (byte)PostStatus.Value, PostDate);
        }
    }
}
