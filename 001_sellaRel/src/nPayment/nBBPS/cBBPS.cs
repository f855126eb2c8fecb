/*
 * Wraps a payment web service behind a swappable proxy interface so that a school's merchant
 * accounts can be configured. The constructors point the proxy at the HTTPS endpoint, attach
 * network credentials (loaded from the school's stored payment-service record or passed in
 * directly) and read the test-mode app setting. MerchantAccountSave looks up the gateway that
 * matches the chosen enum and the instance's currency. It keeps only the caller's selected card
 * types from that gateway, saves the account with up to ten renaming attempts on name clashes, and
 * writes a log row with the password and extra field values blanked. DeleteAllMerchantAccounts
 * removes every service-side account that no local gateway account refers to.
 */
using System;
using System.Data;
using System.Linq;
using System.Net;
using sellaRel.nCCProcessing;
using sellaRel.nOnlineApplication;
using quateBex;
using clEnum;
using Newtonsoft.Json;
using quateBex.nDalInterfaces;
using System.Configuration;

namespace sellaRel.nPayment.nBBPS
{
    /// <summary>
    /// Each instance holds one lazily created proxy, and the fields the constructor fills
    /// (currencyCode, testMode, SchoolId, LoggedInUserId) steer every later request. Build it with
    /// the constructor that fills the fields a method needs.
    /// </summary>
    public class cBBPS : IDisposable
    {
        #region webservice PaymentServices
        private const string Url = "http://payment.service.eltelixhost.com/bbps/additional_services/PaymentProcessing.asmx";
        private const string SecureUrl = "https://payment.service.eltelixhost.com/bbps/additional_services/PaymentProcessing.asmx";
        private const string ClientAppName = "TorbeRa Products";

        /// <summary>
        /// When this is set before an instance first reads WebProxy, that instance uses this shared
        /// object instead of a new service client. Because it is static, it affects every instance
        /// created while it is set.
        /// </summary>
        internal static IPaymentService TestWebProxy;
        private IPaymentService _webProxy;
        public Guid? templateId;
        /// <summary>
        /// Creates the proxy on first access and reuses it afterward, so the Url and Credentials
        /// set in the constructor stay on the object every later call goes through.
        /// </summary>
        private IPaymentService WebProxy
        {
            get
            {
                if (_webProxy == null)
                {
                    if (TestWebProxy == null)
                        _webProxy = new PaymentService();
                    else
                        _webProxy = TestWebProxy;
                }
                return _webProxy;
            }
        }
        #endregion
        #region 10 Log stuff
        public int SchoolId { get; set; }
        public int? LoggedInUserId { get; set; }
        /// <summary>
        /// Filled from the last non-duplicate exception caught in MerchantAccountSave and copied
        /// into that save's log row. A successful first try does not clear them, so they can carry
        /// values from an earlier call on the same instance.
        /// </summary>
        public String LogResultCode { get; set; }
        public String LogResultText { get; set; }
        public string LogTransactionId { get; set; }
        public string LogCardHolderName { get; set; }
        public string LogRequest { get; set; }
        public string LogResult { get; set; }
        public int LogTypeId { get; set; }
        #endregion 10 log stuff
        #region get/set credentials
        public String Username { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// SetProperties appends one asterisk per character of the stored password, giving a mask
        /// of the same length; a 6-character password yields ******.
        /// </summary>
        public string FakePassword { get; set; }
        /// <summary>
        /// Starts on and is only ever switched off by IsTest, so test mode is the default.
        /// </summary>
        public bool testMode = true;
        /// <summary>
        /// Replaced by the stored currency in SetProperties; it decides which gateway currency and
        /// which IATS gateway MerchantAccountSave picks.
        /// </summary>
        public string currencyCode = "USD";

        #endregion get/set _
        #region constructors
        /// <summary>
        /// Reads the stored record twice: once through GetCreds for the proxy login, and once in
        /// SetProperties for currency, template and login fields. With no record, credentials are
        /// null and only SchoolId and LoggedInUserId change from their defaults.
        /// </summary>
        public cBBPS(int schoolId, int masterUserId)
        {
            WebProxy.Url = SecureUrl;
            WebProxy.Credentials = GetCreds(schoolId, masterUserId);
            SetProperties(schoolId, masterUserId);
            IsTest();          
        }

        /// <summary>
        /// Reads no stored record, so SchoolId stays 0, LoggedInUserId stays null and currencyCode
        /// stays USD. DeleteAllMerchantAccounts needs LoggedInUserId assigned by the caller before
        /// it is used on such an instance.
        /// </summary>
        public cBBPS(string username, string password)
        {
            WebProxy.Url = SecureUrl;
            WebProxy.Credentials = (new NetworkCredential(username, password));
            IsTest();            
        }

        #endregion contructors
        #region functions
        /// <summary>
        /// Falls back to USD when the record has no currency code. When no record exists at all,
        /// every credential property is left as it was.
        /// </summary>
        public void SetProperties(int schoolId, int masterUserId)
        {
            var currency = "USD";
            SchoolId = schoolId;
            LoggedInUserId = masterUserId;
            var paymentKeys = cCBO.FillType<PaymentServices>(
                    DbProviderFactory.GetDbProvider(schoolId).PaymentServicesGet(masterUserId));
            if (paymentKeys != null)
            {
                if (paymentKeys.CurrencyCode != null)
                {
                    currency = paymentKeys.CurrencyCode;
                }
                currencyCode = currency;
                templateId = paymentKeys.TemplateId;
                Username = paymentKeys.UserName;
                Password = paymentKeys.Password;
                for (var i = 0; i < paymentKeys.Password.Length; i++)
                    FakePassword += "*";
            }
        }
        public static NetworkCredential GetCreds(string username, string password)
        {
            return (new NetworkCredential(username, password));
        }
        /// <summary>
        /// Returns null when the school has no stored payment-service record, which leaves the
        /// proxy with no credentials.
        /// </summary>
        public static NetworkCredential GetCreds(int schoolId, int masterUserId)
        {
            var paymentKeys = cCBO.FillType<PaymentServices>(
                    DbProviderFactory.GetDbProvider(schoolId).PaymentServicesGet(masterUserId));
            if (paymentKeys == null)
                return null;
            
            return (GetCreds(paymentKeys.UserName, paymentKeys.Password));
        }

        private void IsTest()
        {
            // Only the values "0" or "false" (in any casing) turn test mode off. Any other value,
            // or a missing setting, keeps requests in TEST process mode; the null check
            // short-circuits before ToLower is reached.
            if (ConfigurationManager.AppSettings["ccpe_testmode"] != null && ConfigurationManager.AppSettings["ccpe_testmode"] == "0" | ConfigurationManager.AppSettings["ccpe_testmode"].ToLower() == "false")
            {
                testMode = false;
            }
        }
        #endregion functions
        #region requests and replies
        #region Merchant Account(s)
        /// <summary>
        /// Create/update a merchant account
        /// </summary>
        /// <param name="ccGateway"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="description"></param>
        /// <param name="gatewayGuid"></param>
        /// <param name="apiSignature"></param>
        /// <returns>The updated object (included Guid id)</returns>
        public clSharedServices.nBBPS.MerchantAccountSaveReply MerchantAccountSave(cEnum.CCGatewayEnum ccGateway, int settingsId, string userName, string password, string description, Guid gatewayGuid, string apiSignature, string selCards = "")
        {
            var gateway = GetGatewayInfo(ccGateway);
            var request = new clSharedServices.nBBPS.MerchantAccountSaveRequest();
            var reply = new clSharedServices.nBBPS.MerchantAccountSaveReply();
            // GetGatewayInfo returns an empty GatewayDetail rather than null when nothing matches,
            // so the empty Name is what catches an unknown gateway.
            if (gateway == null || string.IsNullOrEmpty(gateway.Name))
                throw new Exception("Unable to get the gateway for " + ccGateway +
                                            " from BB Secure Payments");
            CreateClientInfoHeader(request);
            request.GatewayID = gateway.ID;
            // Takes the ID of the gateway currency whose ISO 4217 code equals currencyCode; if
            // several match, the last one wins. If none match, the ID stays Guid.Empty and the
            // save is refused below.
            foreach (var currency in gateway.Currencies)
            {
                if (currency.ISO4217 == currencyCode)
                    request.GatewayCurrencyID = currency.ID;
            }
            if (request.GatewayCurrencyID == Guid.Empty)
                throw new Exception("Unable to find requested currency " + currencyCode +
                                            " for this gateway " + ccGateway);

            request.Name = description;
            request.VendorID = userName;
            request.Password = password;
            // Only PayPal sends the API signature, as an APISIGNATURE additional field; for every
            // other gateway apiSignature is ignored.
            if (ccGateway == cEnum.CCGatewayEnum.PayPal)
            {
                request.AdditionalFields = new[]
                                            { 
                                            new clSharedServices.nBBPS.FieldData(){
                                                FieldID = "APISIGNATURE"
                                                , Value = apiSignature
                                            }
                                        }; 
            }
            // With Guid.Empty no ID is sent, so the request names no existing account.
            if (gatewayGuid != Guid.Empty)
                request.ID = gatewayGuid;

            // Outside test mode Processmode keeps whatever default the request object has.
            if (testMode)
                request.Processmode = clSharedServices.nBBPS.PROCESSMODECODES.TEST;

            var cardDetails = GetGatewayCardInfo(gateway.ID);
            var cardCount = 0;
            // With no selection, card IDs 1 to 4 are accepted. Otherwise selCards is a
            // comma-separated list of cEnum.IINCodes values, so "1,3" becomes {1, 3}, and each
            // entry must parse as an integer or Convert.ToInt32 throws.
            var selCardIds =  new[]{1,2,3,4 };
            if (selCards.Length > 0)
            {
                var selCardsArr = selCards.Split(',');
                selCardIds = new Int32[selCardsArr.Length];
                for (var n1 = 0; n1 <= selCardsArr.GetUpperBound(0); n1++)
                    selCardIds[n1] = Convert.ToInt32(selCardsArr[n1]);
            }
            // Sized for every card the gateway offers, then trimmed by Array.Resize to the number
            // actually kept.
            var cards = new clSharedServices.nBBPS.CreditCard[cardDetails.GetUpperBound(0) + 1];
            foreach (clSharedServices.nBBPS.GatewayCardDetail cardDetail in cardDetails)
            {
                // Turns a gateway card name into an IINCodes member name by removing spaces and
                // apostrophes and fixing Mastercard's casing to MasterCard. A name with no
                // matching enum member makes Enum.Parse throw, which aborts the save.
                var theCard = cardDetail.Name.Replace(" ", "").Replace("'", "");
                if (theCard == "Mastercard") theCard = "MasterCard";                
                var selCardId = (int)Enum.Parse(typeof(cEnum.IINCodes), theCard);
                // Cards whose enum value is not in the selection are skipped; kept cards stay in
                // the gateway's order.
                if (Array.IndexOf(selCardIds, selCardId) > -1)
                {
                    var card = new clSharedServices.nBBPS.CreditCard();
                    card.GatewayPaymentCardID = cardDetail.GatewayCardID;
                    cards[cardCount] = card;
                    cardCount++;
                }
            }
            Array.Resize(ref cards, cardCount);
            request.Cards = cards;
            // Makes up to ten attempts. A name clash, raised either as DuplicateNameException or
            // as a message about an already specified merchant account, retries with the attempt
            // number appended: a clash on the first try retries as "Main(1)", then "Main(2)". Any
            // other exception is rethrown at once. If all ten attempts clash, the loop ends
            // without throwing and reply is still the empty object created above.
            var tries = 1;
            var success = false;
            while (tries <= 10 && !success)
            {
                try
                {
                    reply = WebProxy.MerchantAccountSave(request);
                    success = true;
                }
                catch (DuplicateNameException)
                {
                    request.Name = description + "(" + tries + ")";
                }
                catch (Exception ex)
                {
                    LogResultCode = ex.GetType().Name;
                    LogResultText = ex.Message;
                    if (ex.Message.Contains("merchant account") && ex.Message.Contains("already specified"))
                        request.Name = description + "(" + tries + ")";
                    else
                    {
                        success = true;
                        throw;
                    }
                }
                tries++;
            }
            // Blanks the password and every additional field value (the PayPal signature) before
            // the request is serialized into the log row below.
            request.Password = null;
            if (request.AdditionalFields != null)
                foreach (var field in request.AdditionalFields)
                    field.Value = null;
            // Written only when the loop finishes without rethrowing. It records the settings ID,
            // the masked request JSON and, when present, the reply's ID and JSON.
            var log = new PaymentServiceLog()
            {
                school_id = SchoolId
                , LogTypeId = 10
                , ResultCode = LogResultCode
                , ResultText = LogResultText
                , FcCcpeSettingId = settingsId
                , ApiRequest = JsonConvert.SerializeObject(request)
                , PsLoggedInUserId = LoggedInUserId
            };
            if (reply != null)
            {
                log.ResultTransactionId = reply.ID;
                log.ApiResponse = JsonConvert.SerializeObject(reply);
            }
            log.NotLoadedFromDb();
            // A null LoggedInUserId is passed as 0 here.
            log.Create(Convert.ToInt32(LoggedInUserId));
            return reply;
        }
        //Get gateway info -- specific to which gateway we are using (pNum)
        public clSharedServices.nBBPS.GatewayDetail GetGatewayInfo(cEnum.CCGatewayEnum ccGateway)
        {
            var request = new clSharedServices.nBBPS.GatewayDetailListRequest();
            CreateClientInfoHeader(request);
            request.IncludePaypal = true;
            var reply = WebProxy.GatewayDetailList(request);
            // Returns the first gateway whose name contains the text for the chosen enum. For IATS
            // the match depends on currencyCode: USD picks IATS-US, CAD picks IATS-Canada, and any
            // other currency finds nothing. An enum value not listed never matches.
            foreach (var gateway in reply.Details)
            {
                switch (ccGateway)
                {
                    case cEnum.CCGatewayEnum.AuthorizeNet:
                        if (gateway.Name.Contains("Authorize.Net"))
                            return gateway;
                        break;
                    case cEnum.CCGatewayEnum.BBMerchantServices:
                        if (gateway.Name.Contains("Eltelix Merchant Services") || gateway.Name.Contains("BBMS"))
                            return gateway;
                        break;
                    case cEnum.CCGatewayEnum.Iats:
                        if ((currencyCode == "USD" &&  gateway.Name.Contains("IATS-US"))
                            || (currencyCode == "CAD" && gateway.Name.Contains("IATS-Canada")))
                            return gateway;
                        break;
                    case cEnum.CCGatewayEnum.PayPal:
                        if (gateway.Name.Contains("PayPal"))
                            return gateway;
                        break;
                    case cEnum.CCGatewayEnum.Sage:
                        if (gateway.Name.Contains("Sage"))
                            return gateway;
                        break;
                    default:
                        break;
                }
            }
            return new clSharedServices.nBBPS.GatewayDetail();
        }
        /// <summary>
        /// Returns the service's card details for one gateway as a plain Array, which
        /// MerchantAccountSave sizes with GetUpperBound and walks with foreach.
        /// </summary>
        private Array GetGatewayCardInfo(Guid gid)
        {
            var request = new clSharedServices.nBBPS.GatewayCardDetailsRequest();
            CreateClientInfoHeader(request);
            request.GatewayID = gid;
            var reply = WebProxy.GatewayCardDetails(request);
            return reply.Details;
        }
        public void DeleteAllMerchantAccounts()
        {
            // Needs SchoolId and a non-null LoggedInUserId, because Value is read directly.
            var paymentAccounts = GatewayAccount.GatewayAccountGet(SchoolId, LoggedInUserId.Value
                                            , 0);
            var request = new clSharedServices.nBBPS.MerchantAccountListRequest();
            CreateClientInfoHeader(request);
            var reply = WebProxy.MerchantAccountList(request);
            if (reply != null)
            {
                foreach (var merchant in reply.Details)
                {
                    // A merchant whose ID matches no local MerchantAccountIdentifier is deleted
                    // with its own request. A failing delete throws and leaves the remaining
                    // merchants unchecked.
                    if (paymentAccounts.Count(item => item.MerchantAccountIdentifier == merchant.ID) == 0)
                    {
                        var del = new clSharedServices.nBBPS.MerchantAccountDeleteRequest();
                        CreateClientInfoHeader(del);
                        del.ID = merchant.ID;
                        WebProxy.MerchantAccountDelete(del);
                    }
                }
            }
        }
        /// <summary>
        /// Builds the same header as CreateClientInfoHeader inline and returns the service reply
        /// unchanged.
        /// </summary>
        public clSharedServices.nBBPS.UserInfoReply GetUserInfo()
        {
            var request = new clSharedServices.nBBPS.UserInfoRequest();
            request.ClientAppInfo = new clSharedServices.nBBPS.ClientAppInfoHeader();
            request.ClientAppInfo.ClientAppName = ClientAppName;
            request.ClientAppInfo.TimeZone = TimeZone.CurrentTimeZone.StandardName;
            var reply = WebProxy.UserInfo(request);
            return reply;
        }
        #endregion #MerchantAccounts

        #endregion request and reply       
        #region common
        /// <summary>
        /// Replaces any header already on the request with one naming this client app and the
        /// server's standard time zone name; every call except UserInfo goes through here.
        /// </summary>
        public void CreateClientInfoHeader(clSharedServices.nBBPS.ServiceRequest request)
        {
            request.ClientAppInfo = new clSharedServices.nBBPS.ClientAppInfoHeader();
            request.ClientAppInfo.ClientAppName = ClientAppName;
            request.ClientAppInfo.TimeZone = TimeZone.CurrentTimeZone.StandardName;
        }
        /// <summary>
        /// Save or Update the credentials of a school in our db
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="currency"></param>
        /// <param name="schoolid"></param>
        /// <param name="loggedInUserId"></param>
        public void SaveBBPSCreds(string username, string password, string currency, int schoolid, int loggedInUserId)
        {
            // Writes only to the school's database. This instance's Username, Password,
            // currencyCode and proxy credentials are not refreshed, so the saved values take
            // effect only in a new instance.
            DbProviderFactory.GetDbProvider(schoolid).PaymentServicesSave(loggedInUserId, username, password, currency);
        }
        #endregion common
        #region IDisposable
        public void Dispose()
        {
            // Disposes only a proxy this instance actually used, including a shared TestWebProxy
            // it picked up.
            if (_webProxy != null)
                _webProxy.Dispose();
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable
        #region interface
        #region paymentservice
        /// <summary>
        /// Wrapper to make the original code testable and let us mock it out.
        /// </summary>
        internal class PaymentService : clSharedServices.nBBPS.PaymentService, IPaymentService
        {
            #region IPaymentService Members
            /// <summary>
            /// These explicit implementations resolve Url and Credentials to the inherited client's
            /// properties, so cBBPS works only through IPaymentService while the real client stays
            /// underneath.
            /// </summary>
            string IPaymentService.Url
            {
                get
                {
                    return Url;
                }
                set
                {
                    base.Url = value;
                }
            }

            ICredentials IPaymentService.Credentials
            {
                get
                {
                    return Credentials;
                }
                set
                {
                    base.Credentials = value;
                }
            }

            /// <summary>
            /// Each service method below passes the request to the inherited method of the same
            /// name and returns its reply unchanged.
            /// </summary>
            clSharedServices.nBBPS.MerchantAccountSaveReply IPaymentService.MerchantAccountSave(clSharedServices.nBBPS.MerchantAccountSaveRequest MerchantAccountSaveRequest)
            {
                var result = MerchantAccountSave(MerchantAccountSaveRequest);
                return result;
            }

            clSharedServices.nBBPS.GatewayDetailListReply IPaymentService.GatewayDetailList(clSharedServices.nBBPS.GatewayDetailListRequest GatewayDetailListRequest)
            {
                var result = GatewayDetailList(GatewayDetailListRequest);
                return result;
            }

            clSharedServices.nBBPS.GatewayCardDetailsReply IPaymentService.GatewayCardDetails(clSharedServices.nBBPS.GatewayCardDetailsRequest GatewayCardDetailsRequest)
            {
                var result = GatewayCardDetails(GatewayCardDetailsRequest);
                return result;
            }

            clSharedServices.nBBPS.MerchantAccountListReply IPaymentService.MerchantAccountList(clSharedServices.nBBPS.MerchantAccountListRequest MerchantAccountListRequest)
            {
                var result = MerchantAccountList(MerchantAccountListRequest);
                return result;
            }

            clSharedServices.nBBPS.MerchantAccountDeleteReply IPaymentService.MerchantAccountDelete(clSharedServices.nBBPS.MerchantAccountDeleteRequest MerchantAccountDeleteRequest)
            {
                var result = MerchantAccountDelete(MerchantAccountDeleteRequest);
                return result;
            }

            clSharedServices.nBBPS.UserInfoReply IPaymentService.UserInfo(clSharedServices.nBBPS.UserInfoRequest UserInfoRequest)
            {
                var result = UserInfo(UserInfoRequest);
                return result;
            }
            #endregion IPaymentService           
        }
        /// <summary>
        /// Interface governing the service calls
        /// </summary>
        public interface IPaymentService : IDisposable
        {
            /// <summary>
            /// Any implementation, real or test, must accept Url and Credentials assignments, since
            /// the constructors set both before any call. It must also be disposable, because
            /// Dispose calls it.
            /// </summary>
            string Url { get; set; }
            ICredentials Credentials { get; set; }

            #region service definitions
            clSharedServices.nBBPS.MerchantAccountSaveReply MerchantAccountSave(clSharedServices.nBBPS.MerchantAccountSaveRequest MerchantAccountSaveRequest);           
            clSharedServices.nBBPS.GatewayDetailListReply GatewayDetailList(clSharedServices.nBBPS.GatewayDetailListRequest GatewayDetailListRequest);           
            clSharedServices.nBBPS.GatewayCardDetailsReply GatewayCardDetails(clSharedServices.nBBPS.GatewayCardDetailsRequest GatewayCardDetailsRequest);           
            clSharedServices.nBBPS.MerchantAccountListReply MerchantAccountList(clSharedServices.nBBPS.MerchantAccountListRequest MerchantAccountListRequest);           
            clSharedServices.nBBPS.MerchantAccountDeleteReply MerchantAccountDelete(clSharedServices.nBBPS.MerchantAccountDeleteRequest MerchantAccountDeleteRequest);           
            clSharedServices.nBBPS.UserInfoReply UserInfo(clSharedServices.nBBPS.UserInfoRequest UserInfoRequest);
            #endregion service definitions
        }
        #endregion paymentservice
        #endregion Interface
    }
}
