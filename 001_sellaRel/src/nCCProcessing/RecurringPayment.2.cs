/*
 * Models a stored recurring payment and loads it through the database provider for a given school
 * id. Each static method gets a provider from DbProviderFactory. Some pass the call straight
 * through: the pending list, advancing the next date and stopping a payment. The others hand the
 * returned reader to RecurringPaymentBuilder. The builder reads three result sets in a fixed
 * order: recurring payment rows, then PaymentServiceLog rows, then Fund rows. It attaches each log
 * to the payment with the same RecurringPaymentId, and gives the funds to the first payment only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Runtime.Serialization;
using quateBex;

namespace sellaRel.nCCProcessing
{
    public class RecurringPayment : BaseObj
    {
        #region Instance Variables

        /// <summary>
        /// Backing field for EFT; it is overwritten on every read of EFT, so it carries nothing
        /// from one read to the next.
        /// </summary>
        private bool _eft;

        /// <summary>
        /// Filled only by RecurringPaymentBuilder from the second result set; the reference is
        /// read-only, so entries are added to this list rather than the list being replaced.
        /// </summary>
        private readonly List<PaymentServiceLog> _previousPayments = new List<PaymentServiceLog>();
        /// <summary>
        /// Starts as an empty list, so Funds is not null for payments that the builder gives no
        /// funds to.
        /// </summary>
        private List<Fund> _funds = new List<Fund>();
        #endregion

        #region Properties

        [DataMember(Name = "PreviousPayments")]
        public List<PaymentServiceLog> PreviousPayments
        {
            get { return _previousPayments; }
        }

        [DataMember(Name = "Funds")]
        public List<Fund> Funds
        {
            get { return _funds; }
            set { _funds = value; }
        }

        #endregion

        #region DB Columns

        /// <summary>
        /// Key that RecurringPaymentBuilder uses to match PaymentServiceLog rows to this payment.
        /// </summary>
        [DALColumn("ps_recurring_payment_id")]
        [DataMember]
        public int RecurringPaymentId { get; set; }
        [DALColumn("ps_payment_type_id")]
        [DataMember]
        public int PsPaymentTypeId { get; set; }
        [DALColumn("firstname")]
        [DataMember]
        public string FirstName { get; set; }
        [DALColumn("lastname")]
        [DataMember]
        public string LastName { get; set; }
        [DALColumn("user_id")]
        [DataMember]
        public int? UserId { get; set; }
        [DALColumn("start_date")]
        [DataMember]
        public DateTime StartDate { get; set; }
        [DALColumn("end_date")]
        [DataMember]
        public DateTime EndDate { get; set; }
        [DALColumn("ps_frequency_id")]
        [DataMember]
        public int FrequencyId { get; set; }
        /// <summary>
        /// The text comes from the description column, while the numeric id is held in FrequencyId.
        /// </summary>
        [DALColumn("description")]
        [DataMember]
        public string Frequency { get; set; }
        [DALColumn("payment_amount")]
        [DataMember]
        public decimal PaymentAmount { get; set; }
        [DALColumn("next_payment_date")]
        [DataMember]
        public DateTime NextPaymentDate { get; set; }
        [DALColumn("cc_identifier")]
        [DataMember]
        public Guid CardIdentifier { get; set; }
        [DALColumn("fc_ccpe_settings_id")]
        [DataMember]
        public int GateWaySettingsId { get; set; }
        /// <summary>
        /// Nullable; a null value here is what makes EFT true.
        /// </summary>
        [DALColumn("cc_last_four")] 
        [DataMember]
        public int? LastFour { get; set; }
        [DALColumn("stop_date")]
        [DataMember]
        public DateTime? StopDate { get; set; }
        [DALColumn("stopped_by_user_id")]
        [DataMember]
        public int? StoppedByUserId { get; set; }
        [DALColumn("merchant_account_identifier")]
        [DataMember]
        public Guid MerchantAccountIdentifier { get; set; }
        [DALColumn("street_address")]
        [DataMember]
        public string StreetAddress { get; set; }
        [DALColumn("city")]
        [DataMember]
        public string City { get; set; }
        [DALColumn("state")]
        [DataMember]
        public string State { get; set; }
        [DALColumn("post_code")]
        [DataMember]
        public string PostCode { get; set; }
        [DALColumn("country")]
        [DataMember]
        public string Country { get; set; }
        [DALColumn("form_name")]
        [DataMember]
        public string FormName { get; set; }
        [DALColumn("charge_comment")]
        [DataMember]
        public string ChargeComment { get; set; }
        [DALColumn("donor_firstname")]
        [DataMember]
        public string DonorFirstName { get; set; }
        [DALColumn("donor_lastname")]
        [DataMember]
        public string DonorLastName { get; set; }
        [DALColumn("donor_maidenname")]
        [DataMember]
        public string DonorMaidenName { get; set; }
        [DALColumn("donor_address1")]
        [DataMember]
        public string DonorAddress1 { get; set; }
        [DALColumn("donor_address2")]
        [DataMember]
        public string DonorAddress2 { get; set; }
        [DALColumn("donor_city")]
        [DataMember]
        public string DonorCity { get; set; }
        [DALColumn("donor_state")]
        [DataMember]
        public string DonorState { get; set; }
        [DALColumn("donor_zip")]
        [DataMember]
        public string DonorZip { get; set; }
        [DALColumn("donor_country")]
        [DataMember]
        public string DonorCountry { get; set; }
        [DALColumn("donor_email")]
        [DataMember]
        public string DonorEmail { get; set; }
        [DALColumn("donor_classyear")]
        [DataMember]
        public string DonorClassYear { get; set; }
        [DALColumn("donor_phone_home")]
        [DataMember]
        public string DonorPhoneHome { get; set; }
        [DALColumn("donor_phone_work")]
        [DataMember]
        public string DonorPhoneWork { get; set; }
        [DALColumn("handled_ind")]
        [DataMember]
        public int HandledInd { get; set; }
        [DALColumn("submitted_date")]
        [DataMember]
        public DateTime SubmittedDate { get; set; }
        [DALColumn("cardname")]
        [DataMember]
        public string CardName { get; set; }
        [DALColumn("creditcard")]
        [DataMember]
        public string CreditCard { get; set; }
        [DALColumn("tot_pmts")]
        [DataMember]
        public int TotalPayments { get; set; }
        [DALColumn("fund_title")]
        [DataMember]
        public string FundTitle { get; set; }

        #endregion

        #region Calulated Fields

        /// <summary>
        /// Computed, not read from a column: true only when LastFour is null. For example, a row
        /// with LastFour 1234 gives false, and a row with no stored last four digits gives true.
        /// </summary>
        public bool EFT
        {
            get
            {
                _eft = false;
                if (!LastFour.HasValue)
                    _eft = true;
                return _eft;
            }
        }

        #endregion

        #region Constructors
        #endregion

        #region Methods

        /// <summary>
        /// The using block disposes the reader once the builder has consumed all three result sets.
        /// </summary>
        public static List<RecurringPayment> RecurringPaymentGetList(int schoolId)
        {
            var result = new List<RecurringPayment>();

            using (var reader = DbProviderFactory.GetDbProvider(schoolId).RecurringPaymentGetList())
            {

                result = RecurringPaymentBuilder(reader, schoolId);
            }
            return result;
        }

        /// <summary>
        /// If the reader yields no payment row, this returns a new RecurringPayment with
        /// RecurringPaymentId 0 and empty PreviousPayments and Funds, so callers never receive
        /// null.
        /// </summary>
        public static RecurringPayment RecurringPaymentGetDetail(int schoolId, int recurringPaymentId)
        {
            var result=new List<RecurringPayment>();
            using (var reader = DbProviderFactory.GetDbProvider(schoolId).RecurringPaymentGetDetail(recurringPaymentId))
            {
                result = RecurringPaymentBuilder(reader, schoolId);

            }
            return result.FirstOrDefault() ?? new RecurringPayment();
        }

        /// <summary>
        /// The reader must start on the payment rows, and the provider must return the log rows and
        /// fund rows after them in that order, because each NextResult call moves blindly to the
        /// next set.
        /// </summary>
        public static List<RecurringPayment> RecurringPaymentBuilder(IDataReader reader, int schoolId)
        {
            var result = reader.FillList<RecurringPayment>(false);
            // Now get previous payments for this recurring payment
            reader.NextResult();
            var previousPayments = reader.FillList<PaymentServiceLog>(false);
            foreach (var payment in previousPayments)
            {
                // Linear search for each log row. Logs whose id matches no payment are dropped:
                // with payments {5} and logs for ids 5, 5 and 7, payment 5 gets two logs and the
                // log for 7 is skipped.
                var recurringPayment = result.FirstOrDefault(c => c.RecurringPaymentId == payment.RecurringPaymentId);
                if (recurringPayment != null)
                {
                    // Called on the matching payment before each log is added to it.
                    recurringPayment.NotLoadedFromDb();
                    recurringPayment.PreviousPayments.Add(payment);
                }
            }
            // Third result set: the fund rows.
            reader.NextResult();
            var funds = reader.FillList<Fund>(false);
            // Only the first payment receives the funds; any later payments in the list keep their
            // empty Funds list.
            if (funds != null && result.FirstOrDefault() != null)
                result.First().Funds = funds;
            return result;
        }

        /// <summary>
        /// Reads a single result set without the builder, so PreviousPayments and Funds stay empty
        /// on these objects. It also calls FillList with its default argument instead of false.
        /// </summary>
        public static List<RecurringPayment> PendingRecurringPaymentGetList(int schoolId)
        {
            return DbProviderFactory.GetDbProvider(schoolId).PendingRecurringPaymentGetList().FillList<RecurringPayment>();
        }

        /// <summary>
        /// Returns the provider's int result unchanged.
        /// </summary>
        public static int RecurringPaymentAdvanceNextDate(int schoolId, int recurringPaymentId)
        {
            return DbProviderFactory.GetDbProvider(schoolId).RecurringPaymentAdvanceNextDate(recurringPaymentId);
        }

        /// <summary>
        /// Passes the stopping user's id to the provider and returns its bool result unchanged.
        /// </summary>
        public static bool RecurringPaymentStop(int schoolId, int recurringPaymentId, int userId)
        {
            return DbProviderFactory.GetDbProvider(schoolId).RecurringPaymentStop(recurringPaymentId, userId);
        }

        #endregion
    }
}
