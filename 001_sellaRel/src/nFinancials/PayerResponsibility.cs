/*
 * Lists the payers responsible for a user's billing, each with the billing item headers they
 * cover, their financial aid and a profile photo reference. The provider returns one reader with
 * three result sets, read in order: payers, billing item rows, then financial aid rows. The
 * billing item and aid rows are attached to payers by matching UserId. Photo items are built only
 * after the reader has been closed.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nFinancials;
using clEnum.cEnum;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using sellaRel.nFinancials;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class PayerResponsibility
    {
        #region Views/Procs
        //dbo.proc_financials_payer_responsibility_list
        #endregion

        // --> PAYER RESPONSIBILITY
        [DataMember]
        [DALColumn("user_id")]
        public int UserId { get; set; }
        [DataMember]
        [DALColumn("firstname")]
        public string FirstName { get; set; }
        private string _thumb_filename;
        [DataMember]
        [DALColumn("thumb_filename")]
        public string ThumbFilename
        {
            get { return _thumb_filename; }
            set { this._thumb_filename = nTools.StringUtility.ScrubText(value); }
        }
        private string _grad_year;
        [DALColumn("grad_year")]
        [DataMember]
        public string GradYear
        {
            get { return _grad_year; }
            set { this._grad_year = nTools.StringUtility.ScrubText(value); }
        }
        [DataMember]
        [DALColumn("lastname")]
        public string LastName { get; set; }
        [DataMember]
        [DALColumn("family_situation_code")]
        public cEnum.BillingFamilySituation BillingFamilySituation { get; set; }
        [DataMember]
        [DALColumn("responsibility_type_code")]
        public cEnum.StatementResponsibilityType ResponsibilityType { get; set; }
        [DataMember]
        [DALColumn("multiplier")]
        public decimal? Multiplier { get; set; }
        [DataMember]
        public List<BillingItemHeader> BillingItemHeaders { get; set; }
        [DataMember]
        public nMedia.PhotoItem ProfilePhoto { get; set; }
        private string _payment_plan;
        [DataMember]
        [DALColumn("payment_plan")]
        public string PaymentPlan
        {
            get { return _payment_plan; }
            set { this._payment_plan = nTools.StringUtility.ScrubText(value); }
        }
        [DataMember]
        public List<FinancialAidItem> FinancialAid { get; set; }

        [DataContract]
        public class BillingItemHeader
        {
            /// <summary>
            /// UserId has no DataMember, so it only serves to match the row to its payer and is not
            /// written in the data contract. The same holds for UserId in FinancialAidItem.
            /// </summary>
            [DALColumn("user_id")]
            public int UserId { get; set; }
            [DALColumn("billing_item_header_id")]
            [DataMember]
            public int Id { get; set; }
        }

        [DataContract]
        public class FinancialAidItem
        {
            [DALColumn("user_id")]
            public int UserId { get; set; }
            [DataMember]
            [DALColumn("short_description")]
            public string Description { get; set; }
            [DataMember]
            [DALColumn("amount")]
            public decimal Amount { get; set; }
        }
        // PAYER RESPONSIBILITY <--

        public static List<PayerResponsibility> PayerResponsibilityList(int schoolId, int userId, int loggedInUserId)
        {
            var result = new List<PayerResponsibility>();
            var cnnDB = DbProviderFactory.GetDbProvider(schoolId);
            using (var reader = cnnDB.PayerResponsibilityList(loggedInUserId, userId))
            {
                result = reader.FillList<PayerResponsibility>(false);
                reader.NextResult();
                var billingItems = reader.FillList<BillingItemHeader>(false);

                // Each row is attached to the first payer with the same UserId, found by linear
                // search. Rows with no matching payer are dropped, and a payer with no rows keeps
                // a null list rather than an empty one. For example, payers 10 and 11 with rows
                // (10,5), (10,7) and (12,3) give payer 10 headers 5 and 7, leave payer 11 null and
                // drop the row for 12.
                foreach (var billingItem in billingItems)
                {
                    var payer = result.FirstOrDefault(b => b.UserId == billingItem.UserId);
                    if (payer != null)
                    {
                        if (payer.BillingItemHeaders == null)
                        {
                            payer.BillingItemHeaders = new List<BillingItemHeader>();
                        }
                        payer.BillingItemHeaders.Add(billingItem);
                    }
                }

                // Moves to the financial aid set, which is attached by the same UserId rule, so
                // FinancialAid also stays null for payers without aid.
                reader.NextResult();
                var FinancialAidItems = reader.FillList<FinancialAidItem>();
                foreach (var item in FinancialAidItems)
                {
                    var payer = result.FirstOrDefault(b => b.UserId == item.UserId);
                    if (payer != null)
                    {
                        if (payer.FinancialAid == null)
                        {
                            payer.FinancialAid = new List<FinancialAidItem>();
                        }
                        payer.FinancialAid.Add(item);
                    }
                }
            }
            foreach (var ans in result)
            {
                // A photo item is built only for a non-empty thumbnail filename, using this school
                // and the "user" subdirectory; otherwise ProfilePhoto stays null.
                if (!string.IsNullOrEmpty(ans.ThumbFilename))
                {
                    var thumb = new nMedia.PhotoItem()
                    {
                        thumb_filename = ans.ThumbFilename,
                        school_id = schoolId,
                        FtpSubdir = "user"
                    };

                    ans.ProfilePhoto = thumb;
                }
            }
            return result;
        }
    }
}
