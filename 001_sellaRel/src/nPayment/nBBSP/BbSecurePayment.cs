/*
 * Runs hosted card payments through the payment service proxy. An instance is filled from account
 * and processing info; then CardNotPresent, StoreCardInfo or UpdateCardInfo builds a request and
 * sends it through a short-lived cBBSP client. Each of these keeps the reply and the result code
 * and text on the instance, and writes a PaymentServiceLog row whose new id replaces PsLogId. Once
 * TransactionResponseReply has been set, GetPaymentResponse, TransactionResponseUpdate,
 * TransactionLogSave, FailureLogSave and RecurringSave copy that reply into common response
 * objects and log rows. The static CreateAccounts decrypts each active partner gateway merchant
 * account, saves it to the payments service through cBBPS, and writes the returned merchant id
 * back onto the account.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Eltelix.AppFx.BBPay.ServiceProxy;
using sellaRel.nPayment.nBBPS;
using sellaRel.nOnlineApplication;
using sellaRel.nSchoolInfo;
using clEnum;
using Newtonsoft.Json;

namespace sellaRel.nPayment.nBBSP
{
    /// <summary>
    /// Payment state shared by the request methods and the log savers; the reply properties are
    /// filled by the calls below and read by the static helpers.
    /// </summary>
    public class BbSecurePayment : SecurePayment
    {
        /// <summary>
        /// Regenerated as a fresh Guid on every request, so each call to the service carries its
        /// own token.
        /// </summary>
        public Guid Token
        { get; set; }

        /// <summary>
        /// Filled from the account's currency code in the constructor, but CardNotPresent sends the
        /// cBBSP client's currencyCode instead of this value.
        /// </summary>
        public string ISO4217
        { get; set; }

        /// <summary>
        /// StoreCardInfo and CardNotPresent replace this with a new Guid; UpdateCardInfo sends it
        /// unchanged, so it must already hold the token of the card being updated.
        /// </summary>
        public Guid CardToken
        { get; set; }

        public string Description
        { get; set; }

        public Guid MerchantAccountId
        { get; set; }

        /// <summary>
        /// Guid.Empty means no template of its own; the request methods then fall back to the cBBSP
        /// client's templateId.
        /// </summary>
        public Guid Template
        { get; set; }

        public bool UseCaptcha
        { get; set; }

        public Address BillingAddress
        { get; set; }

        public FormConfiguration FormConfiguration
        { get; set; }

        public string LogCardHolderName
        { get; set; }

        public string LogRequest
        { get; set; }

        public string LogResult
        { get; set; }

        public virtual CardNotPresentReply ProcessCardReply
        { get; set; }

        public StoreCardInfoReply StoreCardReply
        { get; set; }

        public UpdateCardInfoReply UpdateCardInfoReply
        { get; set; }

        public TransactionResponseReply TransactionResponseReply
        { get; set; }
        
        public BbSecurePayment() { }


        /// <summary>
        /// Copies account settings and charge details into the instance so the request methods need
        /// no further arguments.
        /// </summary>
        public BbSecurePayment(clCCProcessing.nUtils.CCPAccountInfo pCCPAcctInfo, clCCProcessing.nUtils.CCPProcessingInfo pCCPProcInfo, string ip, string invokingURI, int userID, string apiRoot)
        {
            this.SchoolId = pCCPAcctInfo.SchoolId;
            this.TransPK = pCCPProcInfo.TransPK;
            this.PsLoggedInUserId = userID;

            AppID = pCCPProcInfo.AppCategoryEnum;
            Amount = Convert.ToDecimal(pCCPProcInfo.ChargeAmount);
            PsLogId = pCCPAcctInfo.PsLogId;
            GatewayId = pCCPAcctInfo.GatewayId;
            GatewayInstanceId = pCCPAcctInfo.GatewayInstanceId;
            GatewayName = pCCPAcctInfo.GatewayName;
            this.Gateway = pCCPAcctInfo.Gateway;
            this.FcCcpeSettingsID = pCCPAcctInfo.FcCcpeSettingsID;
            RecurrenceActivated = pCCPAcctInfo.RecurrenceActivated;
            RecurringGroupId = pCCPAcctInfo.RecurringGroupId;
            this.Template = pCCPAcctInfo.PsTemplateId;
            ISO4217 = pCCPAcctInfo.PsCurrencyCode;
            MerchantAccountId = pCCPAcctInfo.CcpMerchantId;
            DonorIP = ip;
            InvokingURI = invokingURI;
            ApiRoot = apiRoot;

            //BillingAddress
            if (!string.IsNullOrWhiteSpace(pCCPProcInfo.Address))
            {
                // The address object is built only when the address line is not blank; otherwise
                // BillingAddress stays null and requests go out with no billing address.
                BillingAddress = new Eltelix.AppFx.BBPay.ServiceProxy.Address();
                BillingAddress.Line = pCCPProcInfo.Address;
                BillingAddress.City = pCCPProcInfo.City;
                BillingAddress.State = pCCPProcInfo.State;
                BillingAddress.PostCode = pCCPProcInfo.PostalCode;
                BillingAddress.Country = pCCPProcInfo.Country;
            }

            IsRecurrence = pCCPProcInfo.IsRecurrence;
            // Recurrence dates and frequency are copied only for recurring charges; for one-off
            // charges they keep their defaults.
            if (IsRecurrence)
            {
                RecurrStartDate = pCCPProcInfo.RecurrStartDate;
                RecurrEndDate = pCCPProcInfo.RecurrEndDate;
                RecurrFreq = pCCPProcInfo.RecurrFreq;
            }

            ChargeComment = pCCPProcInfo.ChargeComment;

            InvoiceNum = pCCPProcInfo.InvoiceNum;
        }

        /// <summary>
        ///  Process current card not present transaction
        ///  - sets current Gateway Log Id property
        /// </summary>        
        public virtual bool CardNotPresent()
        {
            // Requires PsLoggedInUserId to have a value, because the client is built from .Value
            // and the log is created with that user id; the method returns false on a declined
            // reply or on any exception.
            bool success = false;

            CardNotPresentRequest request = new CardNotPresentRequest();
            using (cBBSP BBSP = new cBBSP(this.SchoolId, this.PsLoggedInUserId.Value, (int)AppID))
            {

                Token = Guid.NewGuid();
                CardToken = Guid.NewGuid();
                request.Token = Token;
                request.Amount = Amount;
                request.ISO4217 = BBSP.currencyCode;
                request.DonorIP = DonorIP;
                request.Description = Description;
                request.MerchantAccountId = MerchantAccountId;
                request.CallbackURI = ApiRoot + "/api/securepayment/bbsp/";
                request.BillingAddress = BillingAddress;
                // The note joins the invoice number and comment with one space, so invoice "42"
                // and comment "Tuition" give "42 Tuition", and both empty give a single space.
                request.Note = InvoiceNum + " " + ChargeComment;
                // Template choice: the instance's own template wins; if it is Guid.Empty the
                // client's templateId is used; if that is null too, no template is set on the
                // request.
                if (this.Template != Guid.Empty)
                {
                    request.Template = this.Template;
                }
                else
                    if (BBSP.templateId != null)
                {
                    request.Template = (Guid)BBSP.templateId;
                }

                // An exception from the call is caught here so the log row below is still written,
                // with the exception's type name as result code and its message as result text.
                try
                {
                    this.ProcessCardReply = BBSP.CardNotPresent(request);
                    if (this.ProcessCardReply.Success)
                    {
                        this.LogResultCode = "Success";
                    }
                    else
                    {
                        this.LogResultCode = "Failure";
                    }
                    this.LogResultText = this.ProcessCardReply.Message;
                    success = this.ProcessCardReply.Success;
                }
                catch (Exception E)
                {
                    this.LogResultCode = E.GetType().Name;
                    this.LogResultText = E.Message;
                }

                // The log row is written after every attempt, whether it succeeded, was declined
                // or threw; LogTypeId 5 marks rows written by this method.
                sellaRel.nCCProcessing.PaymentServiceLog logData = new sellaRel.nCCProcessing.PaymentServiceLog();

                logData.school_id = this.SchoolId;
                logData.PaymentAmount = this.Amount;
                logData.LogTypeId = 5;
                logData.ResultCode = this.LogResultCode;
                logData.ResultText = this.LogResultText;
                logData.CallBackURI = request.CallbackURI;
                logData.InvokingURI = this.InvokingURI;
                logData.TransPK = this.TransPK;
                logData.AppID = Convert.ToInt32(this.AppID);
                logData.GatewayIndexId = this.GatewayInstanceId;
                logData.FcCcpeSettingId = this.FcCcpeSettingsID;

                // The whole request is serialized to JSON for the log, so anything placed on the
                // request is stored in the log row.
                logData.ApiRequest = JsonConvert.SerializeObject(request);
                logData.PsLoggedInUserId = this.PsLoggedInUserId;
                logData.CartNumber = this.CartNumber;

                // Reply fields are logged only when a reply exists; after an exception they are
                // left unset.
                if (this.ProcessCardReply != null)
                {
                    logData.ResultTransactionId = this.ProcessCardReply.Token;
                    logData.ProcessURI = this.ProcessCardReply.ProcessURI;

                    logData.ApiResponse = JsonConvert.SerializeObject(this.ProcessCardReply);
                }
                logData.NotLoadedFromDb();
                // PsLogId takes the id of the new log row, which TransactionLogSave and
                // FailureLogSave later copy into their own rows.
                this.PsLogId = logData.Create(Convert.ToInt32(this.PsLoggedInUserId));
            }
            return success;
        }

        /// <summary>
        /// Same flow as CardNotPresent but sends no amount or note; a new CardToken is sent so the
        /// service can store the card under it; the log uses LogTypeId 7 and also records the
        /// recurrence start, end and frequency.
        /// </summary>
        public bool StoreCardInfo()
        {
            bool success = false;

            StoreCardInfoRequest request = new StoreCardInfoRequest();
            using (cBBSP BBSP = new cBBSP(this.SchoolId, this.PsLoggedInUserId.Value, (int)AppID))
            {
                Token = Guid.NewGuid();
                CardToken = Guid.NewGuid();
                request.Token = Token;
                request.DonorIP = DonorIP;
                request.CardToken = CardToken;
                request.Description = Description;
                request.MerchantAccountId = MerchantAccountId;
                request.CallbackURI = ApiRoot + "/api/securepayment/bbsp/";
                request.BillingAddress = BillingAddress;
                if (this.Template != Guid.Empty)
                {
                    request.Template = this.Template;
                }
                else
                if (BBSP.templateId != null)
                {
                    request.Template = (Guid)BBSP.templateId;
                }

                try
                {
                    this.StoreCardReply = BBSP.StoreCardInfo(request);
                    if (this.StoreCardReply.Success)
                    {
                        this.LogResultCode = "Success";
                    }
                    else
                    {
                        this.LogResultCode = "Failure";
                    }
                    this.LogResultText = this.StoreCardReply.Message;
                    success = this.StoreCardReply.Success;
                }
                catch (Exception E)
                {
                    this.LogResultCode = E.GetType().Name;
                    this.LogResultText = E.Message;
                }

                sellaRel.nCCProcessing.PaymentServiceLog logData = new sellaRel.nCCProcessing.PaymentServiceLog();

                logData.school_id = this.SchoolId;
                logData.PaymentAmount = this.Amount;
                logData.LogTypeId = 7;
                logData.ResultCode = this.LogResultCode;
                logData.ResultText = this.LogResultText;
                logData.CallBackURI = request.CallbackURI;
                logData.InvokingURI = this.InvokingURI;
                logData.TransPK = this.TransPK;
                logData.AppID = Convert.ToInt32(this.AppID);
                logData.GatewayIndexId = this.GatewayInstanceId;
                logData.FcCcpeSettingId = this.FcCcpeSettingsID;

				//Set recurring payment properties
				logData.RecurringStartDate = RecurrStartDate;
				// These are written whether or not the payment is recurring; for one-off payments
				// they hold whatever defaults the constructor left.
				logData.RecurringEndDate = RecurrEndDate;
				logData.RecurringFreq = Convert.ToInt32(RecurrFreq);

                logData.ApiRequest = JsonConvert.SerializeObject(request);
                logData.PsLoggedInUserId = this.PsLoggedInUserId;

                if (this.StoreCardReply != null)
                {
                    logData.ResultTransactionId = this.StoreCardReply.Token;
                    logData.ProcessURI = this.StoreCardReply.ProcessURI;

                    logData.ApiResponse = JsonConvert.SerializeObject(this.StoreCardReply);
                }
                logData.NotLoadedFromDb();
                this.PsLogId = logData.Create(Convert.ToInt32(this.PsLoggedInUserId));
            }
            return success;
        }

        /// <summary>
        /// Same flow as StoreCardInfo, but it keeps the existing CardToken so the service updates
        /// that stored card; the log uses LogTypeId 8 and records PsRecurringPaymentId.
        /// </summary>
        public bool UpdateCardInfo()
        {
            bool success = false;

            UpdateCardInfoRequest request = new UpdateCardInfoRequest();
            using (cBBSP BBSP = new cBBSP(this.SchoolId, this.PsLoggedInUserId.Value, (int)AppID))
            {
                // Only the request token is renewed here; CardToken is deliberately left as set by
                // the caller.
                Token = Guid.NewGuid();
                request.Token = Token;
                request.DonorIP = DonorIP;
                request.CardToken = CardToken;
                request.Description = Description;
                request.MerchantAccountId = MerchantAccountId;
                request.CallbackURI = ApiRoot + "/api/securepayment/bbsp/";
                request.BillingAddress = BillingAddress;
                if (this.Template != Guid.Empty)
                {
                    request.Template = this.Template;
                }
                else
                    if (BBSP.templateId != null)
                {
                    request.Template = (Guid)BBSP.templateId;
                }

                try
                {
                    this.UpdateCardInfoReply = BBSP.UpdateCardInfo(request);
                    if (this.UpdateCardInfoReply.Success)
                    {
                        this.LogResultCode = "Success";
                    }
                    else
                    {
                        this.LogResultCode = "Failure";
                    }
                    this.LogResultText = this.UpdateCardInfoReply.Message;
                    success = this.UpdateCardInfoReply.Success;
                }
                catch (Exception E)
                {
                    this.LogResultCode = E.GetType().Name;
                    this.LogResultText = E.Message;
                }

                sellaRel.nCCProcessing.PaymentServiceLog logData = new sellaRel.nCCProcessing.PaymentServiceLog();

                logData.school_id = this.SchoolId;
                logData.PaymentAmount = this.Amount;
                logData.LogTypeId = 8;
                logData.ResultCode = this.LogResultCode;
                logData.ResultText = this.LogResultText;
                logData.CallBackURI = request.CallbackURI;
                logData.InvokingURI = this.InvokingURI;
                logData.RecurringPaymentId = this.PsRecurringPaymentId;
                logData.TransPK = this.TransPK;
                logData.AppID = Convert.ToInt32(this.AppID);
                logData.GatewayIndexId = this.GatewayInstanceId;
                logData.FcCcpeSettingId = this.FcCcpeSettingsID;

                logData.ApiRequest = JsonConvert.SerializeObject(request);

                if (this.UpdateCardInfoReply != null)
                {
                    logData.ResultTransactionId = this.UpdateCardInfoReply.Token;
                    logData.ProcessURI = this.UpdateCardInfoReply.ProcessURI;

                    logData.ApiResponse = JsonConvert.SerializeObject(this.UpdateCardInfoReply);
                }
                logData.NotLoadedFromDb();
                this.PsLogId = logData.Create(Convert.ToInt32(this.PsLoggedInUserId));
            }
            return success;
        }

        /// <summary>
        /// Returns true for every gateway except the two members the check names, so None and any
        /// unlisted gateway also count as migratable.
        /// </summary>
        public static bool ShouldMigrateGateway(cEnum.CCGatewayEnum ccGateway)
        {
            // we explicitly exclude Stripe (BBSP) and Other (BBPS only)
            return (ccGateway != cEnum.CCGatewayEnum.Stripe && ccGateway != cEnum.CCGatewayEnum.Other);
        }

        /// <summary>
        /// Parses an XML string with a data root and pwd and sig children; for
        /// "&lt;data&gt;&lt;pwd&gt;A&lt;/pwd&gt;&lt;sig&gt;B&lt;/sig&gt;&lt;/data&gt;" it returns
        /// pwd = "A" and sig = "B". The values come back still encrypted, and a missing node makes
        /// SelectSingleNode return null so reading InnerText throws.
        /// </summary>
        public static Dictionary<string, string> GetPayPalPwdSig(string ppXml)
 { 
   Dictionary<string, string> result = new Dictionary<string, string>(); 
   XmlDocument ppData = new XmlDocument(); 
   ppData.LoadXml(ppXml); 
   result.Add("pwd", ppData.SelectSingleNode("data/pwd").InnerText); 
   result.Add("sig", ppData.SelectSingleNode("data/sig").InnerText); 
   ppData = null; 
   return result; 
 }


        //prepare for migration to Eltelix Payments Service Proxy (BBPS).
        //this will make api calls to create all merchant accounts in the secure gateway for BBPS
        //except for Credit card gateways managed by Stripe i.e. Stripe and Other gateways.
        //newAccountId = Payment Service AccountID
        public static bool CreateAccounts(int schoolId, int masterUserId, bool cleanExisting)
        {
            // Always true when the method returns; any exception from the deletes, decryption or
            // service calls propagates to the caller instead.
            bool success = false;
            List<GatewayAccount> gatewayAccounts = new List<GatewayAccount>();
            //decrypted credentials for the partner gateway for Eltelix Payments Service Proxy
            string ppAcctNum = "";
            string ppAcctPwd = "";
            string ppAcctSig = "";
            string selectedCards = "";
            cEnum.CCGatewayEnum ccGateway = cEnum.CCGatewayEnum.None;
            using (cBBPS bbps = new cBBPS(schoolId, masterUserId))
            {
                //prepare for migration by removing any existing accounts:
                if (cleanExisting)
                {
                    // Clearing first means a rerun does not leave duplicate merchant accounts on
                    // the service side.
                    bbps.DeleteAllMerchantAccounts();
                }

                //this sp returns all active gateway Accounts
                gatewayAccounts = GatewayAccount.GatewayAccountGet(schoolId, masterUserId, 0);
                // Each account is handled on its own; a null reply from the save only skips the id
                // write-back for that account and the loop goes on.
                foreach (GatewayAccount acct in gatewayAccounts)
                {
                    // When GatewayId is null, ccGateway is not reassigned, so it keeps the value
                    // from the previous account, or None for the first.
                    if (acct.GatewayId != null)
                    {
                        ccGateway = (cEnum.CCGatewayEnum)acct.GatewayId;
                    }
                    //migrate active accounts that are for BBPS:
                    if (acct.ActiveInd && acct.GatewayId != null && ShouldMigrateGateway(ccGateway))
                    {
                        ppAcctNum = nTools.cEncryption.DecryptTripleDES(acct.AccountNumber);
                        // For gateway id 5 the password column holds the pwd/sig XML, and each
                        // part is decrypted separately; for the others the whole column is one
                        // encrypted password and ppAcctSig is reset to empty.
                        if (acct.GatewayId.Value == 5)
                        {
                            //pull username and password from union encrypted field i.e. 'pwd' (username) and 'sig' (password) 
                            Dictionary<string, string> ppPwdSig = GetPayPalPwdSig(acct.AccountPassword);
                            ppAcctPwd = nTools.cEncryption.DecryptTripleDES(ppPwdSig["pwd"]);
                            ppAcctSig = nTools.cEncryption.DecryptTripleDES(ppPwdSig["sig"]);
                        }
                        else
                        {
                            ppAcctPwd = nTools.cEncryption.DecryptTripleDES(acct.AccountPassword);
                            ppAcctSig = "";
                        }
                        // The card list is passed on exactly as stored on the gateway account.
                        selectedCards = acct.SelectedCards;
                        //migrate all active merchant accounts in partner gateway to Eltelix payment service proxy (BBPS):
                        clSharedServices.nBBPS.MerchantAccountSaveReply merchantAccountSaveReply = bbps.MerchantAccountSave(ccGateway, (int)acct.AccountId, ppAcctNum, ppAcctPwd, acct.AccountName, acct.MerchantAccountIdentifier, ppAcctSig, selectedCards);
                        //verify bbps api save succeeded and update secure partner gateway with merchant account id (link entry in Payment Service with their secure gateway)
                        if (merchantAccountSaveReply != null)
                        {
                            //update secure partner gateway with merchant account id (this links card data and their secure gateway sensitive data)
                            GatewayAccount.UpdateMerchantIdentifier(schoolId, (int)acct.AccountId, merchantAccountSaveReply.ID);
                        }
                    }
                }
            }
            // The write-back above stores the service's merchant id on the gateway account, which
            // links the two records for later payments.
            success = true;
            return success;
        }

        /// <summary>
        /// Abstract - retrieve transaction response information from current payment
        /// </summary>
        /// <returns></returns>
        public override SecurePaymentResponseCommon GetPaymentResponse()
        {
            // Returns null when no transaction reply has been set; otherwise it maps the reply
            // into the common shape used by the base class.
            SecurePaymentResponseCommon response = null;
            if (this.TransactionResponseReply != null)
            {
                // The card holder's full name from the reply goes into LastName, since the reply
                // has no separate name parts.
                response = new SecurePaymentResponseCommon
                {
                    Amount = this.TransactionResponseReply.Amount,

                    LastName = this.TransactionResponseReply.CreditCardHolder,

                    CreditCardLast4 = this.TransactionResponseReply.CreditCardLast4,

                    CreditCardExpiry = this.TransactionResponseReply.CreditCardExpiry,

                    CreditCardIIN = this.TransactionResponseReply.CreditCardIIN,

                    // donor billing address
                    BillingAddress = this.TransactionResponseReply.BillingAddress,
                    BillingCity = this.TransactionResponseReply.BillingCity,
                    BillingState = this.TransactionResponseReply.BillingState,
                    BillingPostCode = this.TransactionResponseReply.BillingPostCode,
                    BillingCountry = this.TransactionResponseReply.BillingCountry,
                    BillingPhone = this.TransactionResponseReply.BillingPhone,
                    BillingEmail = this.TransactionResponseReply.BillingEmail,
                };
            }
            return response;
        }

 /// <summary>
 /// Writes one transaction log row from the payment's current state; the result text is always the
 /// fixed value "Successful", and PsLoggedInUserId must have a value for the casts.
 /// </summary>
 public static void TransactionLogSave(BbSecurePayment sp) 
 { 
   sellaRel.nCCProcessing.TransactionLog logData = new sellaRel.nCCProcessing.TransactionLog(); 
   logData.InstanceId = sp.GatewayInstanceId; 
   logData.TransactionPk = sp.TransPK; 
   logData.TransactionLastName = sp.LogCardHolderName; 
   // The school's server date is fetched twice, once for the transaction date and once for the
   // handled date, so the two can differ slightly.
   logData.TransactionDate = SchoolServerDate.SchoolServerDateGet(sp.SchoolId, (int)sp.PsLoggedInUserId); 
   logData.TransactionId = sp.GatewayReferenceNumber; 
   logData.TransactionResult = "Successful"; 
   logData.ChargeAmount = Convert.ToDouble(sp.Amount); 
   logData.ChargeComment = sp.ChargeComment; 
   logData.PaymentHandledDate = SchoolServerDate.SchoolServerDateGet(sp.SchoolId, (int)sp.PsLoggedInUserId); 
   logData.ClientIPAddress = sp.DonorIP; 
   logData.school_id = sp.SchoolId; 
   logData.last_modify_user_id = (int)sp.PsLoggedInUserId; 
   logData.PsLogId = sp.PsLogId; 
   logData.PsRecurringPaymentId = sp.PsRecurringPaymentId; 
   logData.NotLoadedFromDb(); 
   logData.Create((int)sp.PsLoggedInUserId); 
 }

        /// <summary>
        /// Writes a failure row that holds the result code and text, the payment XML and the
        /// transaction reply as JSON; TransactionResponseReply is read directly for the card
        /// fields.
        /// </summary>
        public static void FailureLogSave(BbSecurePayment sp)
        {
            sellaRel.nCCProcessing.FailureLog logData = new sellaRel.nCCProcessing.FailureLog();

            logData.InstanceId = sp.GatewayInstanceId;
            // String plus char plus string concatenates, so "Failure" and "Declined" become
            // "Failure Declined".
            logData.ReasonMessage = sp.LogResultCode + ' ' + sp.LogResultText;
            logData.ClientIPAddress = sp.DonorIP;
            logData.school_id = sp.SchoolId;
            logData.last_modify_user_id = sp.PsLoggedInUserId;
            logData.TransPK = sp.TransPK;
            logData.XmlInfo1 = sp.GeneratePaymentXml();

            logData.XmlInfo2 = JsonConvert.SerializeObject(sp.TransactionResponseReply);

            logData.PsLogId = sp.PsLogId;

            // Enum.GetName returns null when the IIN value has no matching IINCodes member, so the
            // stored name is then null.
            logData.TransRespCreditCardIIN = Enum.GetName(typeof(cEnum.IINCodes), sp.TransactionResponseReply.CreditCardIIN);
            logData.TransRespCreditCardHolder = sp.TransactionResponseReply.CreditCardHolder;
            logData.TransRespCreditCardLast4 = sp.TransactionResponseReply.CreditCardLast4;
            //format e.g. 201712 (yyyymm) as mm/yyyy
            if (!string.IsNullOrEmpty(sp.TransactionResponseReply.CreditCardExpiry) && sp.TransactionResponseReply.CreditCardExpiry.Length >= 6)
            {
                // Expiry "201712" (yyyymm) becomes "12/2017"; values shorter than six characters
                // leave the field unset.
                logData.TransRespCreditCardExpiry = sp.TransactionResponseReply.CreditCardExpiry.Substring(4, 2) + "/" + sp.TransactionResponseReply.CreditCardExpiry.Substring(0, 4);
            }

            logData.NotLoadedFromDb();
            logData.Create((int)sp.PsLoggedInUserId);
        }

        //save recurring payment information.
        //return newly inserted record id
        static private int RecurringSave(BbSecurePayment sp)
        {
            // Builds a recurring payment row from the instance and its transaction reply and
            // returns the id that Create gives back.
            int psRecurringPaymentId = 0;

            sellaRel.nCCProcessing.RecurringPayment recurringSaveObj = new sellaRel.nCCProcessing.RecurringPayment();

            recurringSaveObj.school_id = sp.SchoolId;
            recurringSaveObj.CardHolderName = sp.TransactionResponseReply.CreditCardHolder;
            recurringSaveObj.UserId = sp.PsLoggedInUserId;
            recurringSaveObj.StartDate = sp.RecurrStartDate;
            recurringSaveObj.EndDate = sp.RecurrEndDate;
            recurringSaveObj.FrequencyId = Convert.ToInt32(sp.RecurrFreq);
            // The reply's IIN value fills both the payment type id and the IIN code.
            recurringSaveObj.PsPaymentTypeId = sp.TransactionResponseReply.CreditCardIIN;
            recurringSaveObj.IINCode = sp.TransactionResponseReply.CreditCardIIN;
            recurringSaveObj.PaymentAmount = sp.Amount;
            recurringSaveObj.CardIdentifier = sp.TransactionResponseReply.CreditCardToken;
            recurringSaveObj.GateWaySettingsId = sp.FcCcpeSettingsID;
            recurringSaveObj.AppId = (int)sp.AppID;
            recurringSaveObj.TransPk = sp.TransPK;
            recurringSaveObj.GatewayIndexId = sp.GatewayInstanceId;

            //get card information
            recurringSaveObj.LastFour = sp.TransactionResponseReply.CreditCardLast4;
            recurringSaveObj.StreetAddress = sp.TransactionResponseReply.BillingAddress;
            recurringSaveObj.City = sp.TransactionResponseReply.BillingCity;
            recurringSaveObj.State = sp.TransactionResponseReply.BillingState;
            recurringSaveObj.PostCode = sp.TransactionResponseReply.BillingPostCode;
            recurringSaveObj.Country = sp.TransactionResponseReply.BillingCountry;

            recurringSaveObj.BillingEmail = sp.TransactionResponseReply.BillingEmail;
            recurringSaveObj.BillingPhone = sp.TransactionResponseReply.BillingPhone;

            // Only year and month of the service's expiry are kept, for example "20171231" is
            // stored as "201712".
            recurringSaveObj.ExpirationYyyyMm = GetYyyyMm(sp.TransactionResponseReply.CreditCardExpiry);

            recurringSaveObj.NotLoadedFromDb();
            psRecurringPaymentId = recurringSaveObj.Create((int)sp.PsLoggedInUserId);
            return psRecurringPaymentId;
        }

        /// <summary>
        /// Needs TransactionResponseReply to be set, because every card and billing field is read
        /// from it; iinCode is passed through unchanged.
        /// </summary>
        public sellaRel.nCCProcessing.SecurePaymentTransactionResponse TransactionResponseUpdate(string iinCode)
        {
            TransactionResponseReply tr = this.TransactionResponseReply;

            sellaRel.nCCProcessing.SecurePaymentTransactionResponse response = new sellaRel.nCCProcessing.SecurePaymentTransactionResponse
            {
                AppId = Convert.ToInt32(AppID),
                TransPk = this.TransPK,
                TransId = tr.ReferenceNumber,
                Amount = Amount,

                PsRecurringPaymentId = PsRecurringPaymentId,

                CreditCardHolder = tr.CreditCardHolder,
                CreditCardLast4 = tr.CreditCardLast4,
                CardIdentifier = tr.CreditCardToken,
                CreditCardExpiry = GetYyyyMm(tr.CreditCardExpiry),
                CardNumber = tr.CreditCardLast4,
                CreditCardIIN = tr.CreditCardIIN,

                IINCode = iinCode,

                //donor billing address
                BillingAddress = tr.BillingAddress,
                BillingCity = tr.BillingCity,
                BillingState = tr.BillingState,
                BillingPostCode = tr.BillingPostCode,
                BillingCountry = tr.BillingCountry,

                CartNumber = this.CartNumber,
            };

            // Phone and email are copied only when they hold non-space text, so blank or
            // whitespace-only values leave the response fields at their defaults.
            if (tr.BillingPhone != null && tr.BillingPhone.Trim().Length > 0)
            {
                response.BillingPhone = tr.BillingPhone;
            }
            if (tr.BillingEmail != null && tr.BillingEmail.Trim().Length > 0)
            {
                response.BillingEmail = tr.BillingEmail;
            }
            return response;
        }

        /// <summary>
        /// return year month only, bbps returns full date
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string GetYyyyMm(string str)
        {
            // Strings of six or more characters keep their first six, so "20171231" gives
            // "201712"; null, empty or shorter strings come back unchanged.
            if (!string.IsNullOrEmpty(str) && str.Length > 5)
            {
                return str.Substring(0, 6);
            }
            return str;
        }
    }
}
