/*
 * Defines a payment plan under a plan header for a school year, with its due dates and the billing
 * items it covers. Loading goes through one provider call that fills the plan's own fields and
 * hands back a reader holding the dates set and then the billing items set, which must be read in
 * that order. Dates and billing items can also be rendered as XML strings, built one element per
 * item through attribute callbacks. Create, update and delete run through the base-class hooks and
 * need school_id. Save turns known database error texts into business exception codes.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nFinancials;
using clEnum.cEnum;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using sellaRel.nFinancials;
using Newtonsoft.Json;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class PaymentPlan : BaseObj, IPaymentPlan
    {
        #region Views/Procs
        //dbo.proc_financials_payment_plan_list
        //dbo.proc_financials_payment_plan_get
        #endregion

        // --> PAYMENT PLAN
        [DataMember]
        [DALColumn("id")]
        public int? Id { get; set; }
        [DataMember]
        public int SchoolYearId { get; set; }
        [DataMember]
        [DALColumn("payment_plan_header_id")]
        public int PaymentPlanHeaderId { get; set; }
        private string _name;
        [DataMember]
        [DALColumn("name")]
        public string Name
        {
            get { return _name; }
            set { this._name = nTools.StringUtility.ScrubText(value); }
        }
        private string _description;
        [DataMember]
        [DALColumn("description")]
        public string Description
        {
            get { return _description; }
            set { this._description = nTools.StringUtility.ScrubText(value); }
        }
        [DataMember]
        [DALColumn("nbr_payments")]
        public int NumberOfPayments { get; set; }
        /// <summary>
        /// Include makes Json.NET write this enum even when it holds its default value, overriding
        /// any serializer setting that ignores defaults.
        /// </summary>
        [DataMember]
        [DALColumn("tuition_insurance_code")]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public cEnum.PaymentPlanTuitionInsuranceCode TuitionInsuranceCode { get; set; }
        [DataMember]
        [DALColumn("late_fee_ind")]
        public bool LateFeeInd { get; set; }
        /// <summary>
        /// Returns an empty string, not null, when Dates is null. Otherwise it writes one element
        /// per date under a "dates" root. The id attribute is written only when the date already
        /// has an Id, so unsaved dates appear without one.
        /// </summary>
        public string DatesXml
        {
            get
            {
                if (this.Dates != null)
                {
                    return this.Dates.ToXml<PaymentPlanDate>("dates", (writer, item) =>
                    {
                        if (item.Id != null)
                            writer.WriteAttributeString("id", item.Id.ToString());
                        writer.WriteAttributeString("date", item.Date.ToSortableDateString());
                        writer.WriteAttributeString("name", item.Name);
                        writer.WriteAttributeString("multiplier", item.Multiplier.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    });
                }
                else
                    return "";
            }
        }
        /// <summary>
        /// Follows the same empty-string rule as DatesXml. Each billing item contributes only its
        /// BillingItemHeaderId, written as the id attribute under a "billing_items" root.
        /// </summary>
        public string BillingItemsXml
        {
            get
            {
                if (this.BillingItems != null)
                {
                    return this.BillingItems.ToXml<PaymentPlanBillingItem>("billing_items", (writer, item) =>
                    {
                        writer.WriteAttributeString("id", item.BillingItemHeaderId.ToString());
                    });
                }
                else
                    return "";
            }
        }

        [DataMember]
        [DALColumn("in_use")]
        public bool InUse { get; set; }
        [DataMember]
        [DALColumn("is_configured")]
        public bool IsConfigured { get; set; }

        [DataMember]
        public List<PaymentPlanDate> Dates;
        [DataMember]
        public List<PaymentPlanBillingItem> BillingItems;

        [DALColumn("sort_order")]
        public int? SortOrder { get; set; }
        // PAYMENT PLAN <--

        // --> PAYMENT PLAN DATE
        [DataContract]
        public class PaymentPlanDate
        {
            [DataMember]
            [DALColumn("id")]
            public int? Id { get; set; }
            [DataMember]
            [DALColumn("date")]
            public DateTime Date { get; set; }
            [DataMember]
            [DALColumn("name")]
            public string Name { get; set; }
            [DataMember]
            [DALColumn("multiplier")]
            public decimal Multiplier { get; set; }
        }
        // PAYMENT PLAN DATE <--

        // --> PAYMENT PLAN BILLING ITEM
        [DataContract]
        public class PaymentPlanBillingItem
        {
            [DataMember]
            [DALColumn("billing_item_header_id")]
            public int BillingItemHeaderId { get; set; }
        }
        // PAYMENT PLAN BILLING ITEM <--

        public static List<PaymentPlan> PaymentPlanList(int schoolId, int schoolYearId, int loggedInUserId)
        {
            var cnnDB = DbProviderFactory.GetDbProvider(schoolId);
            return cnnDB.PaymentPlanList(loggedInUserId, schoolYearId).FillList<PaymentPlan>();
        }

        public static PaymentPlan PaymentPlanGet(int schoolId, int id, int loggedInUserId)
        {
            // school_id is set here so that a plan loaded through this method can later be saved
            // or deleted, because both of those paths read school_id.Value.
            var result = new PaymentPlan() { school_id = schoolId };
            var cnnDB = DbProviderFactory.GetDbProvider(schoolId);
            // The provider call fills result's own fields and returns the reader that holds the
            // remaining result sets. The using block disposes that reader after both sets are
            // read.
            using (var reader = cnnDB.PaymentPlanGet(loggedInUserId, id, result))
            {
                // Dates are sorted by ascending date in memory, whatever order the rows arrive in.
                result.Dates = reader.FillList<PaymentPlanDate>(false)
                                     .OrderBy(r => r.Date).ToList();
                // Advances to the billing items result set; without this call the next read would
                // start from the already consumed dates set.
                reader.NextResult();

                result.BillingItems = reader.FillList<PaymentPlanBillingItem>();
            }
            // If the provider did not set a positive Id, no plan was found and the method returns
            // null.
            return result.Id == null || result.Id <= 0 ? null : result;
        }

        /// <summary>
        /// Stores the id returned by Save on this instance and returns it. UpdateObject below
        /// ignores that id and always returns 0.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            this.Id = Save(loggedInUserId);
            return this.Id.Value;
        }
        protected override int UpdateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            Save(loggedInUserId);
            return 0;
        }
        /// <summary>
        /// Returns the provider's id for the plan. Each known failure text is matched as a
        /// case-insensitive substring of the exception message and replaced by a cBLException with
        /// a business code; the first match wins. A message naming
        /// UIX_payment_plan_payment_plan_header_id becomes ERR_PAYMENTPLAN_UNIQUENAME, and one
        /// naming UIX_payment_plan_date becomes ERR_PAYMENTPLAN_UNIQUEDATE. Anything unmatched is
        /// rethrown with throw; so its original stack trace is kept.
        /// </summary>
        private int Save(int loggedInUserId)
        {
            int id = 0;
            try
            {
                var cnnDB = DbProviderFactory.GetDbProvider(school_id.Value);
                id = cnnDB.PaymentPlanSave(loggedInUserId, this);
            }
            catch (Exception ex)
            {
                if (ex.Message.IndexOf("ERR_PAYMENTPLAN_INVALID_PAYMENT_SCHEDULE", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new nBlExceptions.cBLException("ERR_PAYMENTPLAN_INVALID_PAYMENT_SCHEDULE", nBlExceptions.ExceptionCode.BusinessLogic);
                else if (ex.Message.IndexOf("ERR_PAYMENTPLAN_BILLING_ITEM_MISSING", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new nBlExceptions.cBLException("ERR_PAYMENTPLAN_BILLING_ITEM_MISSING", nBlExceptions.ExceptionCode.BusinessLogic);
                else if (ex.Message.IndexOf("UIX_payment_plan_payment_plan_header_id", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new nBlExceptions.cBLException("ERR_PAYMENTPLAN_UNIQUENAME", nBlExceptions.ExceptionCode.BusinessLogic);
                else if (ex.Message.IndexOf("UIX_payment_plan_date", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new nBlExceptions.cBLException("ERR_PAYMENTPLAN_UNIQUEDATE", nBlExceptions.ExceptionCode.BusinessLogic);
                else
                    throw;
            }
            return id;
        }

        /// <summary>
        /// Passes the whole object to the provider for deletion, needs school_id to be set, and
        /// always returns 0.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            var cnnDB = DbProviderFactory.GetDbProvider(school_id.Value);
            cnnDB.PaymentPlanDelete(loggedInUserId, this);
            return 0;
        }
    }
}
