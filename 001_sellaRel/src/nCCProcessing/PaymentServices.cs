/*
 * Defines the records this layer exchanges with the database provider and over data contracts for
 * payment-service work. PaymentServiceLog maps each property to a column through DALColumn and
 * overrides CreateObject to insert itself through the school's provider; it also offers static
 * lookups by token and of a gateway's accepted cards. PaymentServices holds gateway login and
 * template values and saves a template straight through the provider, and Fund is a plain
 * title-and-amount record.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nCCProcessing
{
    /// <summary>
    /// DataContract makes serialization opt-in, so only members marked DataMember travel; DALColumn
    /// names the column each property maps to.
    /// </summary>
    [DataContract]
    public class PaymentServiceLog :BaseObj ,quateBex.nBusObjInterfaces.nCCProcessing.IPaymentServiceLog
    {
        //Eltelix.AppFx.PaymentServices fields...
        [DataMember]
        [DALColumn("ps_recurring_payment_id")]
        public int? RecurringPaymentId { get; set; }

        [DataMember]
        [DALColumn("trans_log_id")]
        public int? TransLogId { get; set; }

        [DataMember]
        [DALColumn("ps_log_type_id")]
        public int LogTypeId { get; set; }

        [DataMember]
        [DALColumn("payment_amount")]
        public decimal PaymentAmount { get; set; }

        [DataMember]
        [DALColumn("next_payment_date")]
        public DateTime? NextPaymentDate { get; set; }

        [DataMember]
        [DALColumn("cc_identifier")]
        public Guid? CCIdentifier { get; set; }

        [DataMember]
        [DALColumn("fc_ccpe_settings_id")]
        public int FcCcpeSettingId { get; set; }

        [DataMember]
        [DALColumn("gateway_name")]
        public string GatewayName { get; set; }

        [DataMember]
        [DALColumn("result_transaction_id")]
        public Guid ResultTransactionId { get; set; }

        [DataMember]
        [DALColumn("result_code")]
        public string ResultCode { get; set; }

        [DataMember]
        [DALColumn("result_text")]
        public string ResultText { get; set; }

        /// <summary>
        /// PaymentNumber maps to a column named Row, and TotalPayments maps to tot_pmts.
        /// </summary>
        [DataMember]
        [DALColumn("Row")]
        public int PaymentNumber { get; set; }

        [DataMember]
        [DALColumn("tot_pmts")]
        public int TotalPayments { get; set; }

        [DataMember]
        [DALColumn("invoking_uri")]
        public string InvokingURI { get; set; }

        [DataMember]
        [DALColumn("callback_uri")]
        public string CallBackURI { get; set; }

        [DataMember]
        [DALColumn("process_uri")]
        public string ProcessURI { get; set; }

        [DataMember]
        [DALColumn("app_id")]
        public int? AppID { get; set; }

        [DataMember]
        [DALColumn("trans_pk")]
        public int? TransPK { get; set; }

        [DataMember]
        [DALColumn("gateway_index_id")]
        public int? GatewayIndexId { get; set; }

        [DataMember]
        [DALColumn("recurring_start_date")]
        public DateTime? RecurringStartDate { get; set; }
        
        [DataMember]
        [DALColumn("recurring_end_date")]
        public DateTime? RecurringEndDate { get; set; }
        
        [DataMember]
        [DALColumn("frequency_id")]
        public int? RecurringFreq { get; set; }

        [DataMember]
        [DALColumn("card_holder_name")]
        public string CardHolderName { get; set; }

        [DataMember]
        [DALColumn("cc_last_four")]
        public string LastFour {get; set;}

        [DataMember]
        [DALColumn("expiration_yyyymm")]
        public string ExpirationYyyyMm { get; set; }

        //fc_ccp fields
        [DataMember]
        [DALColumn("giving_group_or_reg_id")]
        public int? GivingGroupOrRegId { get; set; }

        [DataMember]
        [DALColumn("ps_user_id")]
        public int? PsLoggedInUserId { get; set; }

        [DataMember]
        [DALColumn("transaction_id")]
        public string TransactionId { get; set; }

        [DataMember]
        [DALColumn("nmi_token_id")]
        public string NmiTokenId { get; set; }

        /// <summary>
        /// ApiRequest and ApiResponse carry neither DataMember nor DALColumn, so they are left out
        /// of data-contract serialization and have no column mapping.
        /// </summary>
        public string ApiRequest { get; set; }
        public string ApiResponse { get; set; }

        [DataMember]
        [DALColumn("cart_number")]
        public Guid CartNumber { get; set; }

        [DataMember]
        [DALColumn("cvv_req")]
        public bool CvvReq { get; set; }

        protected override int CreateObject(int loggedInUserId)
        {
            // school_id must be set before saving: its Value throws InvalidOperationException when
            // it is null, and it selects the provider. The user id is stamped on the object before
            // the save, and the provider's return value is handed back, which
            // Payment.PaymentServiceLogSave stores as PsLogId.
            last_modify_user_id = loggedInUserId;
            return DbProviderFactory.GetDbProvider(school_id.Value).SavePaymentServiceLog(this);
        }

        public static PaymentServiceLog PaymentServiceLogGetDetailByToken(
            int schoolId, 
            int loggedInUserId, 
            Guid? bbspToken,
            string nmiTokenId,
            int typeId)
        {
            // At least one of bbspToken or nmiTokenId is required; an empty nmiTokenId string
            // passes because only null is checked. FillType builds a PaymentServiceLog from the
            // provider's result.
            if (!bbspToken.HasValue && nmiTokenId == null)
                throw new cBLException("Token or transid must be populated", ExceptionCode.NoSearchResult);
            return cCBO.FillType<PaymentServiceLog>(DbProviderFactory.GetDbProvider(schoolId)
                .PaymentServiceLogGetDetailByToken(bbspToken, nmiTokenId, typeId));
        }

        public static string GetAcceptedCardsForGateway(int schoolId, int settingsId)
        {
            // Passes straight to the provider for this school and returns its string unchanged.
            return DbProviderFactory.GetDbProvider(schoolId).GetAllowedCardsForGateway(settingsId);
        }
    } //PaymentServiceLog


    /// <summary>
    /// Does not derive from BaseObj, so school_id here is a plain string, and saving goes through
    /// static provider calls rather than Create.
    /// </summary>
    [DataContract]
    public class PaymentServices
    {
        [DataMember]
        [DALColumn("username")]
        public string UserName { get; set; }

        [DataMember]
        [DALColumn("password")]
        public string Password { get; set; }

        [DataMember]
        public string school_id { get; set; }

        [DataMember]
        public int last_modify_user_id { get; set; }

        [DataMember]
        [DALColumn("currency_code")]
        public string CurrencyCode { get; set; }

        [DataMember]
        [DALColumn("template_id")]
        public Guid? TemplateId { get; set; }

        /// <summary>
        /// Eltelix.PaymentServices does not inherit from BaseObj class, so some of th
        /// regular Create() and Save() routines have to be done transactionally in code
        /// and the PS routines simply return Boolean value or some other object in a sproc...
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="templateId"></param>
        public static void BBSPTemplateSave(int schoolId, int loggedInUserId, Guid templateId)
        {
            // Saves templateId against loggedInUserId in one provider call; nothing is returned to
            // the caller.
            DbProviderFactory.GetDbProvider(schoolId).BBSPTemplateSave(loggedInUserId, templateId);
        }

    } //PaymentServices


    /// <summary>
    /// A title and amount pair mapped to fund_title and fund_amount; it adds nothing to BaseObj
    /// beyond these two members.
    /// </summary>
    [DataContract]
    public class Fund : BaseObj
    {
        [DataMember]
        [DALColumn("fund_title")]
        public string FundTitle { get; set; }

        [DataMember]
        [DALColumn("fund_amount")]
        public decimal FundAmount { get; set; }
    } //Fund
}
