/*
 * Holds one recurring gift as a serializable record whose properties map to result columns, and
 * builds lists of them from readers that return several result sets. RecurringPaymentGetList and
 * RecurringPaymentGetDetail open a reader from the school's provider and hand it to
 * RecurringPaymentBuilder. The builder reads gift rows first, then payment log rows matched to
 * gifts by id, then fund rows. The pending list, date advance and stop calls go straight to the
 * provider and attach no history or funds. Saving runs through the base class, which reaches
 * CreateObject with the acting user.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nCCProcessing;
using quateBex.nDalInterfaces;

namespace sellaRel.nCCProcessing {

   [DataContract]
   public class RecurringPayment : BaseObj, IRecurringPayments {
      #region properties and fields
      /// <summary>
      /// Only RecurringPaymentBuilder fills this list. There is no setter, so callers add to the
      /// list held in _previousPayments rather than replace it.
      /// </summary>
      [DataMember(Name = "PreviousPayments")]
      public List<PaymentServiceLog> PreviousPayments {
         get { return _previousPayments; }
      }
        /// <summary>
        /// Backing field for EFT, which its getter resets and recomputes on every read.
        /// </summary>
        private bool _eft;
      /// <summary>
      /// RecurringPaymentBuilder sets this only on the first gift of a result. Every other gift
      /// keeps the empty list from _funds.
      /// </summary>
      [DataMember(Name = "Funds")]
      public List<Fund> Funds {
            get { return _funds; }
            set { _funds = value; }
      }

      [DataMember]
      [DALColumn("ps_recurring_payment_id")]
      public int RecurringPaymentId { get; set; }

      [DataMember]
      [DALColumn("ps_payment_type_id")]
      public int PsPaymentTypeId { get; set; }

      [DataMember]
      [DALColumn("card_holder_name")]
      public string CardHolderName { get; set; }

      [DataMember]
      [DALColumn("user_id")]
      public int? UserId { get; set; }

      [DataMember]
      [DALColumn("start_date")]
      public DateTime StartDate { get; set; }

      [DataMember]
      [DALColumn("end_date")]
      public DateTime EndDate { get; set; }

      [DataMember]
      [DALColumn("ps_frequency_id")]
      public int FrequencyId { get; set; }

      /// <summary>
      /// Although named Frequency, this is mapped to the description column, so it carries whatever
      /// that column returns next to FrequencyId.
      /// </summary>
      [DataMember]
      [DALColumn("description")]
      public string Frequency { get; set; }

      [DataMember]
      [DALColumn("payment_amount")]
      public decimal PaymentAmount { get; set; }

      [DataMember]
      [DALColumn("next_payment_date")]
      public DateTime NextPaymentDate { get; set; }

      [DataMember]
      [DALColumn("cc_identifier")]
      public Guid CardIdentifier { get; set; }

      [DataMember]
      [DALColumn("fc_ccpe_settings_id")]
      public int GateWaySettingsId { get; set; }

      [DataMember]
      [DALColumn("cc_last_four")]
      public string LastFour { get; set; }

      [DataMember]
      [DALColumn("stop_date")]
      public DateTime? StopDate { get; set; }

      [DataMember]
      [DALColumn("stopped_by_user_id")]
      public int? StoppedByUserId { get; set; }

      [DataMember]
      [DALColumn("merchant_account_identifier")]
      public Guid MerchantAccountIdentifier { get; set; }

      [DataMember]
      [DALColumn("street_address")]
      public string StreetAddress { get; set; }

      [DataMember]
      [DALColumn("city")]
      public string City { get; set; }

      [DataMember]
      [DALColumn("state")]
      public string State { get; set; }

      [DataMember]
      [DALColumn("post_code")]
      public string PostCode { get; set; }

      [DataMember]
      [DALColumn("country")]
      public string Country { get; set; }

      [DataMember]
      [DALColumn("form_name")]
      public string FormName { get; set; }

      [DataMember]
      [DALColumn("charge_comment")]
      public string ChargeComment { get; set; }

      [DataMember]
      [DALColumn("donor_firstname")]
      public string DonorFirstName { get; set; }

      [DataMember]
      [DALColumn("donor_lastname")]
      public string DonorLastName { get; set; }

      [DataMember]
      [DALColumn("donor_maidenname")]
      public string DonorMaidenName { get; set; }

      [DataMember]
      [DALColumn("donor_address1")]
      public string DonorAddress1 { get; set; }

      [DataMember]
      [DALColumn("donor_address2")]
      public string DonorAddress2 { get; set; }

      [DataMember]
      [DALColumn("donor_city")]
      public string DonorCity { get; set; }

      [DataMember]
      [DALColumn("donor_state")]
      public string DonorState { get; set; }

      [DataMember]
      [DALColumn("donor_zip")]
      public string DonorZip { get; set; }

      [DataMember]
      [DALColumn("donor_country")]
      public string DonorCountry { get; set; }

      [DataMember]
      [DALColumn("donor_email")]
      public string DonorEmail { get; set; }

      [DataMember]
      [DALColumn("donor_classyear")]
      public string DonorClassYear { get; set; }

      [DataMember]
      [DALColumn("donor_phone_home")]
      public string DonorPhoneHome { get; set; }

      [DataMember]
      [DALColumn("donor_phone_work")]
      public string DonorPhoneWork { get; set; }

      [DataMember]
      [DALColumn("handled_ind")]
      public int HandledInd { get; set; }

      [DataMember]
      [DALColumn("submitted_date")]
      public DateTime SubmittedDate { get; set; }

      [DataMember]
      [DALColumn("cardname")]
      public string CardName { get; set; }

      [DataMember]
      [DALColumn("creditcard")]
      public string CreditCard { get; set; }

      [DataMember]
      [DALColumn("tot_pmts")]
      public int TotalPayments { get; set; }

      [DataMember]
      [DALColumn("fund_title")]
      public string FundTitle { get; set; }

        /// <summary>
        /// True only when LastFour is null, so a gift with no card digits counts as EFT. An empty
        /// string still counts as a card. It has no DataMember attribute, so it is left out of the
        /// serialized contract.
        /// </summary>
        public bool EFT
        {
            get
            {
                _eft = false;
                if (LastFour == null)
                {
                    _eft = true;
                }
                return _eft;
            }    
        }

        [DataMember]
        [DALColumn("iin_code")]
        public int IINCode { get; set; }

        [DataMember]
        [DALColumn("billing_phone")]
        public string BillingPhone { get; set; }

        [DataMember]
        [DALColumn("billing_email")]
        public string BillingEmail { get; set; }

        /// <summary>
        /// It has a DataMember but no DALColumn, so unlike its neighbours it is not tied to any
        /// result column.
        /// </summary>
        [DataMember]
        public string InvokingUri { get; set; }

        [DataMember]
        [DALColumn("app_id")]
        public int? AppId { get; set; }

        [DataMember]
        [DALColumn("trans_pk")]
        public int? TransPk { get; set; }

        [DataMember]
        [DALColumn("gateway_index_id")]
        public int? GatewayIndexId { get; set; }

        [DataMember]
        [DALColumn("expiration_yyyymm")]
        public string ExpirationYyyyMm { get; set; }

        [DataMember]
        [DALColumn("expiration_display")]
        public string ExpirationDisplay { get; set; }

   #endregion

   #region methods
      /// <summary>
      /// Readonly, so the list instance behind PreviousPayments stays the same for the object's
      /// life.
      /// </summary>
      readonly List<PaymentServiceLog> _previousPayments = new List<PaymentServiceLog>();
        private List<Fund> _funds = new List<Fund>();
      /// <summary>
      /// Stamps the acting user before saving, then returns whatever the provider's
      /// SaveRecurringPayment returns. The provider is chosen by this object's school_id, so
      /// school_id must be set first.
      /// </summary>
      protected override int CreateObject(int loggedInUserId) {
         last_modify_user_id = loggedInUserId;
         return DbProviderFactory.GetDbProvider((int)school_id).SaveRecurringPayment(this);
      }

      /// <summary>
      /// The reader is disposed once RecurringPaymentBuilder has consumed all of its result sets.
      /// </summary>
      public static List<RecurringPayment> RecurringPaymentGetList(int schoolId) {
         List<RecurringPayment> recurringPaymentList = null;
         using (IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).RecurringPaymentGetList())
         {
            recurringPaymentList = RecurringPaymentBuilder(reader, schoolId);
         }
         return recurringPaymentList;
      }

      public static RecurringPayment RecurringPaymentGetDetail(int schoolId, int recurringPaymentId) {
         List<RecurringPayment> recurringPaymentList = null;
         using(IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).RecurringPaymentGetDetail(recurringPaymentId)) {
            recurringPaymentList = RecurringPaymentBuilder(reader, schoolId);
         }
         // Never returns null. When the detail query yields no gift row, a new blank
         // RecurringPayment comes back with RecurringPaymentId 0.
         return recurringPaymentList.FirstOrDefault() ?? new RecurringPayment();
      }

      /// <summary>
      /// Reads up to three result sets in order: gift rows, payment log rows, then fund rows. When
      /// the first set is empty, it returns the empty list without advancing the reader.
      /// </summary>
      public static List<RecurringPayment> RecurringPaymentBuilder(IDataReader reader, int schoolId)
      {
         List<RecurringPayment> recurringPaymentList = cCBO.FillList<RecurringPayment>(reader, false);
         if (recurringPaymentList.Count > 0)
         {
            reader.NextResult();
            List<PaymentServiceLog> paymentServiceLogList = cCBO.FillList<PaymentServiceLog>(reader, false);
            if(paymentServiceLogList.Count > 0) {
               foreach (PaymentServiceLog payment in paymentServiceLogList) {
                  // Each log row is matched to its gift by RecurringPaymentId. For example, with
                  // gifts 5 and 7 loaded, a log row for gift 9 finds no owner and is dropped.
                  RecurringPayment recurringPayment = recurringPaymentList.FirstOrDefault(c => c.RecurringPaymentId == payment.RecurringPaymentId);
                  if (recurringPayment != null) {
                      // Called on the matched gift before each log row is appended, so it runs
                      // once per matched row.
                      recurringPayment.NotLoadedFromDb();
                      recurringPayment.PreviousPayments.Add(payment);
                  }
               }
            }

            // The reader advances past the log set even when that set was empty, which keeps the
            // fund set third.
            reader.NextResult();
            List<Fund> fundList = cCBO.FillList<Fund>(reader, false);
            // All fund rows go to the first gift only, however many gifts the first set returned.
            // This suits the detail call, which expects a single gift.
            if(fundList != null && recurringPaymentList.First() != null) {
                recurringPaymentList.First().Funds = fundList; 
            }
         }
         return recurringPaymentList;
       }

        /// <summary>
        /// Fills gift rows only. No log or fund sets are read, so PreviousPayments and Funds stay
        /// empty.
        /// </summary>
        public static List<RecurringPayment> PendingRecurringPaymentGetList(int schoolId) {
         List<RecurringPayment> recurringPaymentList = cCBO.FillList<RecurringPayment>(DbProviderFactory.GetDbProvider(schoolId).PendingRecurringPaymentGetList());
         return recurringPaymentList;
      }

      /// <summary>
      /// Returns the provider's result unchanged.
      /// </summary>
      public static int RecurringPaymentAdvanceNextDate(int schoolId, int recurringPaymentId) {
         return DbProviderFactory.GetDbProvider(schoolId).RecurringPaymentAdvanceNextDate(recurringPaymentId);
      }

      /// <summary>
      /// Passes the stopping user to the provider and returns its bool result unchanged.
      /// </summary>
      public static bool RecurringPaymentStop(int schoolId, int recurringPaymentId, int userId) {
         return DbProviderFactory.GetDbProvider(schoolId).RecurringPaymentStop(recurringPaymentId, userId);
      }
   #endregion

        // Members that only RecurringPayment.2.cs had (that copy stays out of the build).
        [DALColumn("firstname")]
        [DataMember]
        public string FirstName { get; set; }
        [DALColumn("lastname")]
        [DataMember]
        public string LastName { get; set; }
    }
}
