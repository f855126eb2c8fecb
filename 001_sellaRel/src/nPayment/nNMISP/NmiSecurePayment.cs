/*
 * Runs card payments through the gateway's three-step flow for one-off charges and recurring
 * subscriptions. Step1 posts a sale or add-subscription request and gets back a form URL whose
 * last path segment is the token. Step3 later completes the payment by posting that token back.
 * Step3 and Cancel do not rely on what Step1 left in the instance: they reload the app category,
 * TransPK, gateway instance, settings id, user and cart from the payment service log entry that
 * Step1 wrote for the same token. Each gateway exchange is stored with its request and response
 * XML, then Step3 writes a transaction or failure log, updates records for the app category and
 * may send notifications.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using sellaRel.nCCProcessing;
using sellaRel.nDataDirect;
using sellaRel.nSchoolInfo;
using clCCProcessing.nUtils;
using clEnum;
using NLog;

namespace sellaRel.nPayment.nNMISP
{
    /// <summary>
    /// Holds both the request inputs and the last gateway outcome; the log writers and
    /// GetPaymentResponse read this instance's fields directly, so those fields must be set before
    /// they run.
    /// </summary>
    public class NmiSecurePayment : SecurePayment
    {
        /// <summary>
        /// Used only to note, in Step3, a repeated completion of a token that already has a
        /// completion log entry.
        /// </summary>
        private static Logger _logger = LogManager.GetCurrentClassLogger();
        
        /// <summary>
        /// Credentials come from the account info; ApiKey is replaced in Step3 by the key looked up
        /// for the restored settings id, and postXMLData overwrites PostUrl on every call.
        /// </summary>
        public string AcctNumber { get; set; }
        public string AcctPassword { get; set; }
        public string ApiKey { get; set; }
        public string PostUrl { get; set; }
        
        /// <summary>
        /// The last request and response XML exchanged with the gateway; both go into the payment
        /// service log after each step.
        /// </summary>
        public string RequestXml { get; set; }
        public string ResponseXml { get; set; }

        /// <summary>
        /// Set by Step3 with the parsed card details, or by Cancel with blank ones;
        /// TransactionLogSave, FailureLogSave and GetPaymentResponse read it.
        /// </summary>
        public nCCProcessing.SecurePaymentTransactionResponse SecurePaymentTransactionResponse { get; set; }
        public string http_result { get; set; }
        public string postStr { get; set; }
        public string FormUrl { get; set; }
        /// <summary>
        /// Gateway transaction id, or subscription id for recurring charges; Step3 reloads it from
        /// the Step1 log entry and overwrites it if the completion response carries one.
        /// </summary>
        public string TransactionId { get; set; }
        /// <summary>
        /// The token cut from the form URL in Step1; Step3 and Cancel take it as a parameter and
        /// use it to find the Step1 log entry.
        /// </summary>
        public string NmiTokenId { get; set; }
        /// <summary>
        /// Billing address parts; a non-empty Line is what makes both request builders write a
        /// billing element.
        /// </summary>
        public string Line { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostCode { get; set; }
        public string Country { get; set; }

        public NmiSecurePayment() {}

        /// <summary>
        /// Copies account credentials, gateway identity and charge details into the instance
        /// without contacting the gateway, so Step1 can be called right after.
        /// </summary>
        public NmiSecurePayment(CCPAccountInfo pCCPAcctInfo, CCPProcessingInfo pCCPProcInfo, string ip, string invokingURI, int userID, string apiRoot)
        {
            this.SchoolId = pCCPAcctInfo.SchoolId;
            this.AcctNumber = pCCPAcctInfo.CCPAcctNumber;
            this.AcctPassword = pCCPAcctInfo.CCPAcctPassword;
            this.ApiKey = pCCPAcctInfo.CCPApiKey;
            this.PostUrl = pCCPAcctInfo.CCPPostUrl;
            this.TransPK = pCCPProcInfo.TransPK;
            this.PsLoggedInUserId = userID;
            this.AppID = pCCPProcInfo.AppCategoryEnum;
            this.Amount = Convert.ToDecimal(pCCPProcInfo.ChargeAmount);
            this.PsLogId = pCCPAcctInfo.PsLogId;
            this.GatewayId = pCCPAcctInfo.GatewayId;
            this.GatewayInstanceId = pCCPAcctInfo.GatewayInstanceId;
            this.GatewayName = pCCPAcctInfo.GatewayName;
            this.Gateway = pCCPAcctInfo.Gateway;
            this.FcCcpeSettingsID = pCCPAcctInfo.FcCcpeSettingsID;
            this.RecurrenceActivated = pCCPAcctInfo.RecurrenceActivated;
            this.RecurringGroupId = pCCPAcctInfo.RecurringGroupId;
            this.DonorIP = ip;
            this.InvokingURI = invokingURI;
            this.ApiRoot = apiRoot;
            
            // Address parts are copied only when a street line is given, so a blank address leaves
            // all five unset and the billing element out of the request.
            if (!string.IsNullOrWhiteSpace(pCCPProcInfo.Address))
            {
                this.Line = pCCPProcInfo.Address;
                this.City = pCCPProcInfo.City;
                this.State = pCCPProcInfo.State;
                this.PostCode = pCCPProcInfo.PostalCode;
                this.Country = pCCPProcInfo.Country;
            }
            // Assigns IsRecurrence and tests the assigned value in the same expression; recurrence
            // dates and frequency are copied only for recurring charges, which is also the only
            // case in which BuildStep1XML reads them.
            if (this.IsRecurrence = pCCPProcInfo.IsRecurrence)
            {
                this.RecurrStartDate = pCCPProcInfo.RecurrStartDate;
                this.RecurrEndDate = pCCPProcInfo.RecurrEndDate;
                this.RecurrFreq = pCCPProcInfo.RecurrFreq;
            }
            this.ChargeComment = pCCPProcInfo.ChargeComment;
            this.InvoiceNum = pCCPProcInfo.InvoiceNum;
        }

        /// <summary>
        /// Builds and posts the step-one XML; on result 1 it keeps the transaction or subscription
        /// id, the form URL and the token cut from it. Returns true only for result 1; an exception
        /// is caught and its type name and message become the logged result code and text.
        /// </summary>
        public bool Step1()
        {
            var retval = false;
            var result = "0";

            // BuildStep1XML also sets CallbackURI, which the log entry below stores, so it must
            // run before the log is written.
            RequestXml = BuildStep1XML();
            // A null resolver keeps the parser from fetching external DTDs or entities named in
            // the response.
            var xmldoc = new XmlDocument { XmlResolver = null };

            try
            {
                // postXMLData returns null on a non-200 success status, and LoadXml then throws;
                // error statuses throw inside the post itself. The catch turns every case into a
                // logged failure with retval false.
                ResponseXml = postXMLData(RequestXml);
                xmldoc.LoadXml(ResponseXml);
                var resultNode = xmldoc.SelectSingleNode("response/result");
                if (resultNode != null)
                {
                    result = resultNode.InnerText;
                    if (xmldoc.SelectSingleNode("response/result-code") != null)
                    {
                        LogResultCode = xmldoc.SelectSingleNode("response/result-code").InnerText;
                    }
                    if (xmldoc.SelectSingleNode("response/result-text") != null)
                    {
                        LogResultText = xmldoc.SelectSingleNode("response/result-text").InnerText;
                    }
                }

                // Success is the result text 1; any other value, or a missing result node, leaves
                // retval false while the log entry is still written.
                if (result == "1")
                {
                    var str = "transaction";
                    // Recurring requests come back with a subscription-id element instead of a
                    // transaction-id.
                    if (IsRecurrence) str = "subscription";
                    if (xmldoc.SelectSingleNode("response/" + str + "-id") != null)
                    {
                        TransactionId = xmldoc.SelectSingleNode("response/" + str + "-id").InnerText;
                    }
                    if (xmldoc.SelectSingleNode("response/form-url") != null)
                    {
                        // The token is the last path segment of the form URL and is the key by
                        // which Step3 and Cancel find this log entry.
                        FormUrl = xmldoc.SelectSingleNode("response/form-url").InnerText;
                        // store tokenId as well
                        NmiTokenId = StripTokenFromUrl();
                    }
                    retval = true;
                }
            }
            catch (Exception ex)
            {
                LogResultCode = ex.GetType().Name;
                LogResultText = ex.Message;
            }

            //Save data to special tables (PaymentsLog)
            var paymentServiceLog = new PaymentServiceLog
            {
                school_id = SchoolId,
                PaymentAmount = Amount,
                LogTypeId = 11,
                ResultCode = LogResultCode,
                ResultText = LogResultText,
                CallBackURI = CallbackURI,
                InvokingURI = InvokingURI,
                TransPK = TransPK,
                AppID = Convert.ToInt32(AppID),
                GatewayIndexId = GatewayInstanceId,
                FcCcpeSettingId = FcCcpeSettingsID,
                ApiRequest = RequestXml,
                ApiResponse = ResponseXml,
                PsLoggedInUserId = PsLoggedInUserId,
                TransactionId = TransactionId,
                NmiTokenId = NmiTokenId,
                ProcessURI = FormUrl,
                CartNumber = CartNumber
            };
            paymentServiceLog.NotLoadedFromDb();
            // Written on success and failure alike with log type 11, the type Step3 and Cancel
            // search by token; the returned id replaces PsLogId.
            PsLogId = paymentServiceLog.Create(Convert.ToInt32(PsLoggedInUserId));

            return retval;
        }

        /// <summary>
        /// Returns the text after the last '/': a form URL ending in /abc123 yields abc123. An
        /// empty FormUrl, or one ending in '/', yields an empty string.
        /// </summary>
        private string StripTokenFromUrl()
        {
            //https://secure.nmi.com/api/v2/three-step/$tokenid
            var _tokenId = "";
            if (!string.IsNullOrEmpty(FormUrl) && FormUrl.Length > FormUrl.LastIndexOf('/'))
            {
                _tokenId = FormUrl.Substring(FormUrl.LastIndexOf('/') + 1);
            }

            return _tokenId;
        }

        /// <summary>
        /// Writes either a sale element for one charge or an add-subscription element for recurring
        /// charges. Each carries the API key, the redirect URL, the description and the order id,
        /// plus a billing block when an address line is set.
        /// </summary>
        public string BuildStep1XML()
        {
            // CallbackURI is sent as redirect-url here and also stored in the Step1 log entry,
            // which is why Step1 must build the XML first.
            this.CallbackURI = this.ApiRoot + "/api/securepayment/nmisp/";
            // Invariant culture keeps '.' as the decimal separator whatever the server locale, so
            // an amount of 12.50 is never written as 12,50.
            var culture = CultureInfo.InvariantCulture;
            var builder = new StringBuilder("");
            // OmitXmlDeclaration drops the XML declaration even though WriteStartDocument is
            // called; CheckCharacters makes the writer throw on characters XML cannot hold, and
            // that exception escapes to the caller of Step1.
            var writerSettings = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };

            using (XmlWriter xmlWriter = XmlWriter.Create(builder, writerSettings))
            {
                xmlWriter.WriteStartDocument();

                // For single charge
                if (!IsRecurrence)
                {
                    xmlWriter.WriteStartElement("sale");

                    xmlWriter.WriteStartElement("api-key");
                    xmlWriter.WriteString(this.ApiKey);
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteStartElement("redirect-url");
                    xmlWriter.WriteString(this.CallbackURI);
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteStartElement("amount");
                    xmlWriter.WriteString(this.Amount.ToString(culture.NumberFormat));
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteStartElement("order-description");
                    xmlWriter.WriteString(this.ChargeComment);
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteStartElement("order-id");
                    xmlWriter.WriteString(this.InvoiceNum);
                    xmlWriter.WriteEndElement();

                    if (!string.IsNullOrEmpty(this.Line))
                    {
                        xmlWriter.WriteStartElement("billing");

                        xmlWriter.WriteStartElement("address1");
                        xmlWriter.WriteString(this.Line);
                        xmlWriter.WriteEndElement();

                        xmlWriter.WriteStartElement("city");
                        xmlWriter.WriteString(this.City);
                        xmlWriter.WriteEndElement();

                        xmlWriter.WriteStartElement("state");
                        xmlWriter.WriteString(this.State);
                        xmlWriter.WriteEndElement();

                        xmlWriter.WriteStartElement("postal");
                        xmlWriter.WriteString(this.PostCode);
                        xmlWriter.WriteEndElement();

                        xmlWriter.WriteStartElement("country");
                        xmlWriter.WriteString(this.Country);
                        xmlWriter.WriteEndElement();

                        xmlWriter.WriteEndElement();
                    }
                }

                // For recurring charge
                if (IsRecurrence)
                {
                    // Yearly payment count is the year difference plus one when the end month and
                    // day fall on or after the start's. For a start on day 15 of month 3 and an
                    // end on day 20 of month 3 two years later: 2, then equal months with 20 >= 15
                    // gives 3. With end day 10 it stays 2.
                    var monthsDiff_Years = RecurrEndDate.Year - RecurrStartDate.Year;
                    if (RecurrEndDate.Month > RecurrStartDate.Month) monthsDiff_Years++;
                    else if (RecurrEndDate.Month == RecurrStartDate.Month && RecurrEndDate.Day >= RecurrStartDate.Day) monthsDiff_Years++;
                    // Monthly payment count is the month difference plus one when the end day is
                    // on or after the start day. With the same dates: 0 + 12 * 2 = 24, and 20 >=
                    // 15 gives 25. With end day 10 it stays 24.
                    var ndiff = RecurrEndDate.Month - RecurrStartDate.Month + 12 * (RecurrEndDate.Year - RecurrStartDate.Year);
                    if (RecurrEndDate.Day >= RecurrStartDate.Day) ndiff++;

                    xmlWriter.WriteStartElement("add-subscription");

                    xmlWriter.WriteStartElement("api-key");
                    xmlWriter.WriteString(this.ApiKey);
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteStartElement("redirect-url");
                    xmlWriter.WriteString(this.CallbackURI);
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteStartElement("order-description");
                    xmlWriter.WriteString(this.ChargeComment);
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteStartElement("order-id");
                    xmlWriter.WriteString(this.InvoiceNum);
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteStartElement("start-date");
                    // The start date is written as eight digits, year then month then day, with no
                    // separators.
                    xmlWriter.WriteString(RecurrStartDate.ToString("yyyyMMdd"));
                    xmlWriter.WriteEndElement();
                    
                    // The plan element holds payments, amount, month-frequency and day-of-month.
                    // Billing is written after the plan closes, as its sibling inside
                    // add-subscription.
                    xmlWriter.WriteStartElement("plan");

                    xmlWriter.WriteStartElement("payments");
                    
                    // payments receives whichever count computed above matches the frequency: the
                    // year-based count for Yearly, the month-based count for Monthly.
                    switch (RecurrFreq)
                    {
                        case clEnum.cEnum.CCRecurrFrequency.Yearly:
                            xmlWriter.WriteString(monthsDiff_Years.ToString(culture));
                            break;
                        case clEnum.cEnum.CCRecurrFrequency.Monthly:
                            xmlWriter.WriteString(ndiff.ToString(culture));
                            break;
                    }
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteStartElement("amount");
                    xmlWriter.WriteString(this.Amount.ToString(culture.NumberFormat));
                    xmlWriter.WriteEndElement();


                    xmlWriter.WriteStartElement("month-frequency");
                    // Twelve months between yearly charges, one between monthly charges.
                    switch (RecurrFreq)
                    {
                        case clEnum.cEnum.CCRecurrFrequency.Yearly:
                            xmlWriter.WriteString("12");
                            break;
                        case clEnum.cEnum.CCRecurrFrequency.Monthly:
                            xmlWriter.WriteString("1");
                            break;
                    }
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteStartElement("day-of-month");
                    // Charges fall on the start date's day of month, written without padding, so
                    // day 5 becomes 5 rather than 05.
                    xmlWriter.WriteString(RecurrStartDate.Day.ToString(culture));
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteEndElement();

                    if (!string.IsNullOrEmpty(this.Line))
                    {
                        xmlWriter.WriteStartElement("billing");

                        xmlWriter.WriteStartElement("address1");
                        xmlWriter.WriteString(this.Line);
                        xmlWriter.WriteEndElement();

                        xmlWriter.WriteStartElement("city");
                        xmlWriter.WriteString(this.City);
                        xmlWriter.WriteEndElement();

                        xmlWriter.WriteStartElement("state");
                        xmlWriter.WriteString(this.State);
                        xmlWriter.WriteEndElement();

                        xmlWriter.WriteStartElement("postal");
                        xmlWriter.WriteString(this.PostCode);
                        xmlWriter.WriteEndElement();

                        xmlWriter.WriteStartElement("country");
                        xmlWriter.WriteString(this.Country);
                        xmlWriter.WriteEndElement();

                        xmlWriter.WriteEndElement();
                    }
                    
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndDocument();
                // Close flushes everything into builder before builder is read below.
                xmlWriter.Close();
            }
            
            return builder.ToString();
        }

        /// <summary>
        /// Completes the payment for a token: posts complete-action with the settings' API key,
        /// logs the outcome and updates records for the app category. Returns true on result 1. It
        /// also returns true, without contacting the gateway or logging, when the token already has
        /// a completion log entry.
        /// </summary>
        public bool Step3(string tokenId)
        {
            var retval = false;
            var doTransLogForReference = false;
            var result = "0";
            // This blank object is what remains if the method returns early or the post returns no
            // body; otherwise it is replaced by the one Step3ParseResponse builds.
            SecurePaymentTransactionResponse = new nCCProcessing.SecurePaymentTransactionResponse();
            NmiTokenId = tokenId;

            // A null user id becomes 0 so that .Value can be read in the lookups and log writers
            // below.
            PsLoggedInUserId = PsLoggedInUserId ?? 0;

            var hasNewUserId = false;
            if (NmiTokenId != null)
            {
                // A log entry of type 12, the type this method writes, means Step3 already ran for
                // this token. A repeated completion therefore returns true without posting or
                // logging again.
                var priorCompletedLog = PaymentServiceLog.PaymentServiceLogGetDetailByToken(SchoolId, PsLoggedInUserId.Value, Guid.Empty, NmiTokenId, 12);
                if (priorCompletedLog != null)
                {
                    _logger.Info(string.Format("Duplicate token found for completed transaction: SchoolId:{0}, Token:{1}", SchoolId, NmiTokenId));
                    return true;
                }
                // The type-11 entry written by Step1 supplies the context. The nullable ids
                // replace current values only when present, while TransactionId, FcCcpeSettingsID
                // and CartNumber are always taken over.
                var priorInitializedLog = PaymentServiceLog.PaymentServiceLogGetDetailByToken(SchoolId, PsLoggedInUserId.Value, Guid.Empty, NmiTokenId, 11);
                InvokingURI = priorInitializedLog.InvokingURI;
                if (priorInitializedLog.AppID != null)
                {
                    AppID = (cEnum.AppCategoryEnum)priorInitializedLog.AppID.Value;
                }
                if (priorInitializedLog.TransPK != null)
                {
                    TransPK = priorInitializedLog.TransPK.Value;
                }
                if (priorInitializedLog.GatewayIndexId != null)
                {
                    GatewayInstanceId = priorInitializedLog.GatewayIndexId.Value;
                }
                if (priorInitializedLog.GivingGroupOrRegId != null)
                {
                    GivingGroupOrRegId = priorInitializedLog.GivingGroupOrRegId.Value;
                }
                // hasNewUserId decides whether SendNotifications runs on success. It is true when
                // the Step1 entry recorded a user, or for Registration, Giving and ContactUs
                // charges, which the code treats as guest donations.
                if (priorInitializedLog.PsLoggedInUserId != null)
                {
                    hasNewUserId = true;
                    PsLoggedInUserId = priorInitializedLog.PsLoggedInUserId.Value;
                }
                else if ((AppID == cEnum.AppCategoryEnum.Registration || AppID == cEnum.AppCategoryEnum.Giving || AppID == cEnum.AppCategoryEnum.ContactUs) //guest donation
                )
                {
                    hasNewUserId = true;
                }
                TransactionId = priorInitializedLog.TransactionId;
                FcCcpeSettingsID = priorInitializedLog.FcCcpeSettingId;
                CartNumber = priorInitializedLog.CartNumber;
            }
            // The API key is looked up by school and by the settings id restored above, replacing
            // any ApiKey the instance held. BuildStep3XML reads it, so this lookup must come
            // first.
            var fcCcpeSettingsApiKey = SpWrapper.FcCcpeSettingsApiKeyGet(SchoolId, FcCcpeSettingsID);
            ApiKey = (string)fcCcpeSettingsApiKey["ApiKey"];
            RequestXml = BuildStep3XML(tokenId);
            var xmldoc = new XmlDocument { XmlResolver = null };

            try
            {
                ResponseXml = postXMLData(RequestXml);
                xmldoc.LoadXml(ResponseXml);
                var resultNode = xmldoc.SelectSingleNode("response/result");
                if (resultNode != null)
                {
                    result = resultNode.InnerText;
                    // Result 1 alone sets retval; result code and text are still recorded for any
                    // result.
                    if (result == "1")
                    {
                        retval = true;
                    }
                    if (xmldoc.SelectSingleNode("response/result-code") != null)
                    {
                        this.LogResultCode = xmldoc.SelectSingleNode("response/result-code").InnerText;
                    }
                    if (xmldoc.SelectSingleNode("response/result-text") != null)
                    {
                        this.LogResultText = xmldoc.SelectSingleNode("response/result-text").InnerText;
                    }
                    // When the gateway says the transaction was previously completed, no failure
                    // log is written below for this call.
                    if (this.LogResultText.ToLower().Contains("transaction previously completed"))
                    {
                        doTransLogForReference = true;
                    }
                    var transactionOrSubscription = "transaction";
                    // Recurring completions report a subscription-id instead of a transaction-id.
                    if (IsRecurrence) transactionOrSubscription = "subscription";
                    if (xmldoc.SelectSingleNode("response/" + transactionOrSubscription + "-id") != null)
                    {
                        TransactionId = xmldoc.SelectSingleNode("response/" + transactionOrSubscription + "-id").InnerText;
                    }
                    // Amount and ChargeComment take the gateway's values, so the logs record what
                    // the gateway completed rather than what the caller passed in.
                    if (xmldoc.SelectSingleNode("response/amount") != null)
                    {
                        Amount = decimal.Parse(xmldoc.SelectSingleNode("response/amount").InnerText, CultureInfo.InvariantCulture);
                    }
                    if (xmldoc.SelectSingleNode("response/order-description") != null)
                    {
                        ChargeComment = xmldoc.SelectSingleNode("response/order-description").InnerText;
                    }
                }
            }
            catch (Exception ex)
            {
                LogResultCode = ex.GetType().Name;
                LogResultText = ex.Message;
            }
            // Save data to special tables (PaymentsLog)
            if (ResponseXml != null)
            {
                SecurePaymentTransactionResponse = Step3ParseResponse(SchoolId,
                    (int)AppID,
                    TransPK,
                    PsLoggedInUserId.Value,
                    "",
                    ResponseXml
                );
            }

            // Card holder and last four come from the response object parsed just above; the entry
            // is written whether the charge succeeded or not.
            var paymentServiceLog = new PaymentServiceLog
            {
                school_id = SchoolId,
                PaymentAmount = Amount,
                LogTypeId = 12,
                ResultCode = LogResultCode,
                ResultText = LogResultText,
                TransPK = TransPK,
                AppID = Convert.ToInt32(AppID),
                GatewayIndexId = GatewayInstanceId,
                FcCcpeSettingId = FcCcpeSettingsID,
                ApiRequest = RequestXml,
                ApiResponse = ResponseXml,
                PsLoggedInUserId = PsLoggedInUserId,
                TransactionId = TransactionId,
                NmiTokenId = NmiTokenId,
                CardHolderName = SecurePaymentTransactionResponse.CreditCardHolder,
                LastFour = SecurePaymentTransactionResponse.CreditCardLast4
            };
            paymentServiceLog.NotLoadedFromDb();
            // PsLogId must hold this entry's id before the transaction or failure log is written,
            // since both store it.
            PsLogId = paymentServiceLog.Create(Convert.ToInt32(PsLoggedInUserId));

            var doTransLog = true;
            // MyCommittees charges get neither a transaction nor a failure log; their outcome goes
            // to UpdateoAFromResponse below, with retval passed along, whether the charge
            // succeeded or not.
            if (AppID == cEnum.AppCategoryEnum.MyCommittees) doTransLog = false;
            if (doTransLog)
            {
                if (retval) TransactionLogSave(this);
                else if (!doTransLogForReference) FailureLogSave(this);
            }
            if (retval)
            {
                // Registration, Giving, ContactUs and RenewMembership use UpdateoMFromResponse;
                // the donation, survey donation and survey pledge categories use
                // UpdateoBFromResponse. Both run only on success.
                if (AppID == cEnum.AppCategoryEnum.Registration || AppID == cEnum.AppCategoryEnum.Giving || AppID == cEnum.AppCategoryEnum.ContactUs || AppID == cEnum.AppCategoryEnum.RenewMembership)
                {
                    SecurePaymentTransactionResponse.UpdateoMFromResponse(SchoolId, PsLoggedInUserId.Value);
                }
                //Donation
                if (AppID == cEnum.AppCategoryEnum.Donation || AppID == cEnum.AppCategoryEnum.SurveyDonation || AppID == cEnum.AppCategoryEnum.SurveyPledge)
                {
                    SecurePaymentTransactionResponse.UpdateoBFromResponse(SchoolId, PsLoggedInUserId.Value);
                }
                if (hasNewUserId)
                {
                    SendNotifications(this);
                }
            }

            //Committees
            if (AppID == cEnum.AppCategoryEnum.MyCommittees)
            {
                SecurePaymentTransactionResponse.UpdateoAFromResponse(SchoolId, PsLoggedInUserId.Value, retval);
            }
            return retval;
        }

        /// <summary>
        /// Builds the complete-action request from just the API key and the token. ApiKey must
        /// already be set, as Step3 does before calling.
        /// </summary>
        public string BuildStep3XML(string tokenId)
        {
            var builder = new StringBuilder("");
            var writerSettings = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };
            using (XmlWriter xmlWriter = XmlWriter.Create(builder, writerSettings))
            {
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement("complete-action");

                // api key
                xmlWriter.WriteStartElement("api-key");
                xmlWriter.WriteString(this.ApiKey);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("token-id");
                xmlWriter.WriteString(tokenId);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
                xmlWriter.Close();
            }

            return builder.ToString();
        }

        /// <summary>
        /// Records an abandoned payment for a token without contacting the gateway. It restores
        /// context from the Step1 entry as Step3 does and sets result code NotProcessed with blank
        /// card details. It then writes a failure log unless the category is MyCommittees or
        /// Donation. A null token does nothing.
        /// </summary>
        public void Cancel(string tokenId)
        {
            // Populate from PaymentsLog
            NmiTokenId = tokenId;
            
            PsLoggedInUserId = PsLoggedInUserId ?? 0;

            if (NmiTokenId != null)
            {
                var priorLog = PaymentServiceLog.PaymentServiceLogGetDetailByToken(SchoolId, PsLoggedInUserId.Value, Guid.Empty, NmiTokenId, 11);
                InvokingURI = priorLog.InvokingURI;
                if (priorLog.AppID != null) 
                {
                    AppID = (cEnum.AppCategoryEnum) (priorLog.AppID.Value);
                }
                if (priorLog.TransPK != null)
                {
                    TransPK = priorLog.TransPK.Value;
                }
                if (priorLog.GatewayIndexId != null)
                {
                    GatewayInstanceId = priorLog.GatewayIndexId.Value;
                }
                if (priorLog.GivingGroupOrRegId != null)
                {
                    GivingGroupOrRegId = priorLog.GivingGroupOrRegId.Value;
                }
                if (priorLog.PsLoggedInUserId != null)
                {
                    PsLoggedInUserId = priorLog.PsLoggedInUserId.Value;
                }
                TransactionId = priorLog.TransactionId;
                FcCcpeSettingsID = priorLog.FcCcpeSettingId;
                CartNumber = priorLog.CartNumber;

                // Prepare for log reference
                LogResultCode = "NotProcessed";
                LogResultText = "";
                // FailureLogSave reads card fields from this object, so it must exist before that
                // call. With IIN 0, the failure log stores whatever name IINCodes gives 0, or null
                // if none.
                SecurePaymentTransactionResponse = new nCCProcessing.SecurePaymentTransactionResponse();
                SecurePaymentTransactionResponse.CreditCardIIN = 0;
                SecurePaymentTransactionResponse.CreditCardHolder = null;
                SecurePaymentTransactionResponse.CreditCardLast4 = null;
                SecurePaymentTransactionResponse.CreditCardExpiry = null;
                var doTransLog = true;
                if (AppID == cEnum.AppCategoryEnum.MyCommittees 
                    || AppID == cEnum.AppCategoryEnum.Donation 
                ) doTransLog = false;
                if (doTransLog) FailureLogSave(this);
            }
        }

        /// <summary>
        /// Builds a response object from appId, transPk, the CartNumber field and the completion
        /// XML. Elements missing from the XML leave the matching fields at their defaults. A null
        /// or malformed responseXml makes LoadXml throw to the caller.
        /// </summary>
        public nCCProcessing.SecurePaymentTransactionResponse Step3ParseResponse(int schoolId, int appId, int transPk, int userId, string iinCode, string responseXml)
        {
            var xmldoc = new XmlDocument { XmlResolver = null };
            var cardNumber = "";
            var expiryDate = "";
            var securePaymentTransactionResponse = new nCCProcessing.SecurePaymentTransactionResponse
            {
                AppId = appId,
                TransPk = transPk,
                CartNumber = CartNumber
            };

            xmldoc.LoadXml(responseXml);
            if (xmldoc.SelectSingleNode("response/transaction-id") != null)
            {
                    securePaymentTransactionResponse.TransId = xmldoc.SelectSingleNode("response/transaction-id").InnerText;
            }
            if (xmldoc.SelectSingleNode("response/amount") != null)
            {
                    securePaymentTransactionResponse.Amount = decimal.Parse(xmldoc.SelectSingleNode("response/amount").InnerText, CultureInfo.InvariantCulture);
            }
            // subscription-id is read after transaction-id, so for a recurring charge it is the
            // value kept in TransId.
            if (xmldoc.SelectSingleNode("response/subscription-id") != null)
            {
                    securePaymentTransactionResponse.TransId = xmldoc.SelectSingleNode("response/subscription-id").InnerText;
            }

            // The holder is set only when both name elements exist, joined with one space into a
            // single full-name string.
            if (xmldoc.SelectSingleNode("response/billing/first-name") != null && xmldoc.SelectSingleNode("response/billing/last-name") != null)
            {
                    securePaymentTransactionResponse.CreditCardHolder = xmldoc.SelectSingleNode("response/billing/first-name").InnerText + " " + xmldoc.SelectSingleNode("response/billing/last-name").InnerText;
            }
            if (xmldoc.SelectSingleNode("response/billing/cc-number") != null)
            {
                cardNumber = xmldoc.SelectSingleNode("response/billing/cc-number").InnerText;
            }
            // Card details are taken only for values longer than four characters. The whole
            // returned value goes into CardNumber and the last four into CreditCardLast4, and its
            // first character picks the IIN.
            if (cardNumber.Length > 4)
            {
                securePaymentTransactionResponse.CardNumber = cardNumber;
                securePaymentTransactionResponse.CreditCardLast4 = Right(cardNumber, 4);
                securePaymentTransactionResponse.CreditCardIIN = GetIinFromCardNumber(cardNumber);
                securePaymentTransactionResponse.IINCode = Enum.GetName(typeof(cEnum.IINCodes), securePaymentTransactionResponse.CreditCardIIN);
            }
            if (xmldoc.SelectSingleNode("response/billing/cc-exp") != null)
            {
                expiryDate = xmldoc.SelectSingleNode("response/billing/cc-exp").InnerText;
                // Expiry is converted only when it has exactly four characters; for example 0927
                // becomes 202709. Any other length leaves CreditCardExpiry unset.
                if (expiryDate.Length == 4)
                {
                    // nmi format: mmyy
                    // bb format: yyyymm
                    securePaymentTransactionResponse.CreditCardExpiry = "20" + expiryDate.Substring(2, 2) + expiryDate.Substring(0, 2);
                }
            }

           
            return securePaymentTransactionResponse;
        }

        /// <summary>
        /// Maps the first character to an IINCodes value: 4, 5, 6 and 3 give Visa, Mastercard,
        /// Discover and AmEx. Anything else, an empty string or null returns 0.
        /// </summary>
        public static int GetIinFromCardNumber(string cardNumber)
        {
            var iinCode = 0;

            if (Left(cardNumber, 1) == "4") iinCode = (int)cEnum.IINCodes.Visa;
            else if (Left(cardNumber, 1) == "5") iinCode = (int)cEnum.IINCodes.Mastercard;
            else if (Left(cardNumber, 1) == "6") iinCode = (int)cEnum.IINCodes.Discover;
            else if (Left(cardNumber, 1) == "3") iinCode = (int)cEnum.IINCodes.AmEx;

            return iinCode;
        }

        /// <summary>
        /// Posts the XML and returns the response body on HTTP 200, null on other success statuses.
        /// Error statuses make GetResponse throw, which Step1 and Step3 catch. Being virtual, it
        /// can be replaced by a subclass.
        /// </summary>
        public virtual string postXMLData(string requestXml)
        {
            // PostUrl is set to the fixed three-step endpoint on every call, replacing the value
            // copied from the account info.
            this.PostUrl = "https://secure.nmi.com/api/v2/three-step";

            HttpWebRequest objRequest = (HttpWebRequest)WebFactory.GetWeb().Create(PostUrl);
            // ContentLength must be the byte count of this same array, or the request body and its
            // declared length will disagree.
            byte[] byteArray = Encoding.UTF8.GetBytes(requestXml);

            // Set the ContentType property of the request
            objRequest.ContentType = "text/xml; encoding='utf-8'";
            objRequest.ContentLength = byteArray.Length;
            // Write the request Method
            objRequest.Method = "POST";

            // Write the request parameters into the request
            Stream dataStream = objRequest.GetRequestStream();
            dataStream.Write(byteArray, 0, byteArray.Length);
            dataStream.Close();

            //Get the response from the server
            using (HttpWebResponse objResponse = (HttpWebResponse)objRequest.GetResponse())
            {
                if (objResponse.StatusCode == HttpStatusCode.OK)
                {
                    Stream rstream = objResponse.GetResponseStream();
                    using (var sr = new StreamReader(rstream))
                    {
                        return sr.ReadToEnd();
                    }
                }
            }

            return null;
        }

        public string GetPaymentFormUrl()
        {
            // The token becomes the TransId query value, so NmiTokenId must already be set by
            // Step1, Step3 or Cancel.
            return this.ApiRoot + "/app/SecurePayment/PaymentForm?TransId=" + NmiTokenId;
        }

        /// <summary>
        /// Returns null until Step3 or Cancel has set the response. The full holder name goes into
        /// LastName; FirstName is left unset.
        /// </summary>
        public override SecurePaymentResponseCommon GetPaymentResponse()
        {
            SecurePaymentResponseCommon securePaymentResponseCommon = null;
            if (this.SecurePaymentTransactionResponse != null)
            {
                securePaymentResponseCommon = new SecurePaymentResponseCommon
                {
                    Amount = this.SecurePaymentTransactionResponse.Amount,
                    LastName = this.SecurePaymentTransactionResponse.CreditCardHolder,
                    CreditCardLast4 = this.SecurePaymentTransactionResponse.CreditCardLast4,
                    CreditCardExpiry = this.SecurePaymentTransactionResponse.CreditCardExpiry,
                    CreditCardIIN = this.SecurePaymentTransactionResponse.CreditCardIIN,
                    BillingAddress = this.SecurePaymentTransactionResponse.BillingAddress,
                    BillingCity = this.SecurePaymentTransactionResponse.BillingCity,
                    BillingState = this.SecurePaymentTransactionResponse.BillingState,
                    BillingPostCode = this.SecurePaymentTransactionResponse.BillingPostCode,
                    BillingCountry = this.SecurePaymentTransactionResponse.BillingCountry,
                    BillingPhone = this.SecurePaymentTransactionResponse.BillingPhone,
                    BillingEmail = this.SecurePaymentTransactionResponse.BillingEmail
                };
            }
            return securePaymentResponseCommon;
        }

        /// <summary>
        /// Returns up to maxLength leading characters; null and empty come back unchanged. A
        /// negative length counts as its absolute value, so Left("abcdef", -2) gives "ab".
        /// </summary>
        public static string Left(string value, int maxLength)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            maxLength = Math.Abs(maxLength);

            return (value.Length <= maxLength
                       ? value
                       : value.Substring(0, maxLength)
                   );
        }

        /// <summary>
        /// Returns up to maxLength trailing characters, so Right("abcdef", 4) gives "cdef". A
        /// string no longer than maxLength is returned whole.
        /// </summary>
        public static string Right(string value, int maxLength)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            maxLength = Math.Abs(maxLength);

            return (value.Length <= maxLength ? value : value.Substring(value.Length - maxLength, maxLength));
        }

        /// <summary>
        /// Writes a Successful transaction log from the instance's fields. It needs
        /// SecurePaymentTransactionResponse, PsLoggedInUserId and the PsLogId of the entry just
        /// written, which links the two logs. Both dates come from the school's server date.
        /// </summary>
        public static void TransactionLogSave(NmiSecurePayment sp)
        {
            var transactionLog = new TransactionLog
            {
                InstanceId = sp.GatewayInstanceId,
                TransactionPk = sp.TransPK,
                TransactionLastName = sp.SecurePaymentTransactionResponse.CreditCardHolder,
                TransactionDate = SchoolServerDate.SchoolServerDateGet(sp.SchoolId, sp.PsLoggedInUserId.Value),
                TransactionId = sp.TransactionId,
                TransactionResult = "Successful",
                ChargeAmount = (double)sp.Amount,
                ChargeComment = sp.ChargeComment,
                PaymentHandledDate = SchoolServerDate.SchoolServerDateGet(sp.SchoolId, sp.PsLoggedInUserId.Value),
                ClientIPAddress = sp.DonorIP,
                school_id = sp.SchoolId,
                last_modify_user_id = sp.PsLoggedInUserId.Value,
                PsLogId = sp.PsLogId,
                PsRecurringPaymentId = sp.PsRecurringPaymentId
            };
            transactionLog.NotLoadedFromDb();
            transactionLog.Create(sp.PsLoggedInUserId.Value);
        }

        /// <summary>
        /// ReasonMessage joins code and text with one space, so code NotProcessed with empty text
        /// gives "NotProcessed ". Card fields come from SecurePaymentTransactionResponse, which
        /// must not be null.
        /// </summary>
        public static void FailureLogSave(NmiSecurePayment sp)
        {
            var failureLog = new FailureLog
            {
                InstanceId = sp.GatewayInstanceId,
                ReasonMessage = sp.LogResultCode + ' ' + sp.LogResultText,
                ClientIPAddress = sp.DonorIP,
                school_id = sp.SchoolId,
                last_modify_user_id = sp.PsLoggedInUserId,
                TransPK = sp.TransPK,
                PsLogId = sp.PsLogId,
                TransRespCreditCardIIN = Enum.GetName(typeof(clEnum.cEnum.IINCodes), sp.SecurePaymentTransactionResponse.CreditCardIIN),
                TransRespCreditCardHolder = sp.SecurePaymentTransactionResponse.CreditCardHolder,
                TransRespCreditCardLast4 = sp.SecurePaymentTransactionResponse.CreditCardLast4
            };

            // The yyyymm expiry from Step3ParseResponse is shown as mm/yyyy, so 202709 becomes
            // 09/2027. Empty or shorter values leave the field unset.
            if (!string.IsNullOrEmpty(sp.SecurePaymentTransactionResponse.CreditCardExpiry) && sp.SecurePaymentTransactionResponse.CreditCardExpiry.Length >= 6)
            {
                failureLog.TransRespCreditCardExpiry = sp.SecurePaymentTransactionResponse.CreditCardExpiry.Substring(4, 2) + "/" + sp.SecurePaymentTransactionResponse.CreditCardExpiry.Substring(0, 4);
            }
            failureLog.NotLoadedFromDb();
            failureLog.Create(sp.PsLoggedInUserId.Value);
        }
    }
}
