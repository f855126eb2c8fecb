/*
 * Sends card-not-present charges, card tokenizing, card updates and transaction-response requests
 * to a secure payments service through a swappable proxy interface. The school constructor points
 * the proxy at the HTTPS endpoint and loads credentials from the school's stored payment-service
 * record; that load also sets currencyCode and templateId. Each public call stamps a client-info
 * header onto the caller's request, with the app name chosen from AppId, sends it, and returns the
 * service reply unchanged.
 */
using System;
using System.Net;
using sellaRel.nCCProcessing;
using quateBex;
using Eltelix.AppFx.BBPay.ServiceProxy;
using System.Configuration;
using System.Globalization;

namespace sellaRel.nPayment.nBBSP
{
    /// <summary>
    /// One proxy per instance. For the header to carry an app name other than the default, AppId
    /// must be set (through the three-argument constructor or directly) before a call.
    /// </summary>
    public class cBBSP : IDisposable
    {
        #region webservice PaymentServices
        private const string Url = "http://payments.eltelix.com/bbpayservice/additional_services/paymentservices.asmx";
        private const string SecureUrl = "https://payments.eltelix.com/bbpayservice/additional_services/paymentservices.asmx";
        private const string ClientAppName = "BBSP Consumer";       

        /// <summary>
        /// When set before an instance first reads WebProxy, this shared object replaces the real
        /// service client for that instance and is disposed along with it.
        /// </summary>
        internal static IEltelixSecurePayments TestWebProxy;
        private IEltelixSecurePayments _webProxy;
        public Guid? templateId;
        public int AppId;
        /// <summary>
        /// Created on first access and reused, so the Url and Credentials set in the constructor
        /// apply to every later call.
        /// </summary>
        private IEltelixSecurePayments WebProxy
        {
            get
            {
                if (_webProxy == null)
                {
                    if (TestWebProxy == null)
                        _webProxy = new EltelixSecurePayments();
                    else
                        _webProxy = TestWebProxy;
                }
                return _webProxy;
            }
        }
        #endregion
        #region get/set credentials
        public bool testMode = true;
        /// <summary>
        /// Overwritten during construction by GetCreds with the stored currency, or with USD when
        /// none is stored.
        /// </summary>
        public string currencyCode = "USD";
        #endregion get/set 
        #region constructors
        /// <summary>
        /// Calls the virtual GetCreds, which besides returning the login also fills currencyCode
        /// and templateId from the stored record.
        /// </summary>
        public cBBSP(int schoolId, int masterUserId)
        {
            WebProxy.Url = SecureUrl;
            WebProxy.Credentials = GetCreds(schoolId, masterUserId);
        }
        /// <summary>
        /// Only a positive appId is kept; zero or a negative value leaves AppId at 0, which
        /// GetAppName maps to the default name.
        /// </summary>
        public cBBSP(int schoolId, int masterUserId, int appId) : this(schoolId, masterUserId)
        {
            if (appId > 0)
                AppId = appId;
        }
        public static NetworkCredential GetCreds(string username, string password)
        {
            return (new NetworkCredential(username, password));
        }
        /// <summary>
        /// The school must have a stored payment-service record, because its fields are read
        /// without a null check.
        /// </summary>
        public virtual NetworkCredential GetCreds(int schoolId, int masterUserId)
        {
            var paymentKeys = cCBO.FillType<PaymentServices>(
                    DbProviderFactory.GetDbProvider(schoolId).PaymentServicesGet(masterUserId));
            // Falls back to USD when the record has no currency code; a stored code such as CAD is
            // used as is.
            var currency = "USD";
            if (paymentKeys.CurrencyCode != null)
            {
                currency = paymentKeys.CurrencyCode;
            }
            currencyCode = currency;
            templateId = paymentKeys.TemplateId;
            return GetCreds(paymentKeys.UserName, paymentKeys.Password);
        }
        #endregion 
        #region Card related
        /// <summary>
        /// Processes a card-not-present payment transaction. Using the credit card information.
        /// </summary>
        /// <param name="paymentRequest">Required - Eltelix.AppFx.BBPay.ServiceProxy.CardNotPresentRequest.
        /// Processor-specific request to process a card-not-present payment transaction. A card-not-present transaction contains all the payment information for the transaction.</param>
        /// <returns>Eltelix.AppFx.BBPay.ServiceProxy.CardNotPresentReply - Eltelix.AppFx.BBPay.ServiceProxy.Reply.
        /// Returns the transaction response code, text, and Eltelix Secure Payments transaction identifiers (JSyncTransactionIdentifier, TransactionIdentifier, Authorization codes(AuthorizationCode, CvdCode, AvsCode, AvsErrorCode, CtrPreamble, CtrMessage), isProcessed, transactionApproved, isDeclined, isRejected, isContacted, isError). Contains returned information to successfully process a gift or recurring gift.
        /// </returns>
        public CardNotPresentReply CardNotPresent(CardNotPresentRequest paymentRequest)
        {
            // Mutates the caller's request by replacing its header, then sends it. The reply is
            // passed back without checking its result flags, so the caller must inspect it.
            SetClientInfoHeader(paymentRequest);
            var reply = WebProxy.CardNotPresent(paymentRequest);
            return reply;
        }
        /// <summary>
        /// Tokenizes card information such as: credit card number and expiration date. By tokenizing the credit card information. You are able to process the card pnum times.
        /// </summary>
        /// <param name="paymentRequest">Required - Eltelix.AppFx.BBPay.ServiceProxy.StoreCardInfoRequest.
        /// Processor-specific request to tokenize card information such as: credit card number and expiration date. By tokenizing the credit card information. You are able to process the card pnum times.
        /// </param>
        /// <returns>Eltelix.AppFx.BBPay.ServiceProxy.StoreCardInfoReply - Eltelix.AppFx.BBPay.ServiceProxy.Reply.
        /// Contains the transaction response code, text, and Eltelix Secure Payments transaction identifiers (JSyncTransactionIdentifier, TransactionIdentifier, Authorization codes(AuthorizationCode, CvdCode, AvsCode, AvsErrorCode, CtrPreamble, CtrMessage), isProcessed, transactionApproved, isDeclined, isRejected, isContacted, isError). 
        /// </returns>
        public StoreCardInfoReply StoreCardInfo(StoreCardInfoRequest paymentRequest)
        {
            // Same flow as CardNotPresent: a fresh header goes on the caller's request, and the
            // tokenizing reply is returned unexamined.
            SetClientInfoHeader(paymentRequest);
            var reply = WebProxy.StoreCardInfo(paymentRequest);
            return reply;
        }
        /// <summary>
        /// Update stored credit card information for individuals and households. Used in conjunction with Eltelix Secure Payments.
        /// </summary>
        /// <param name="request">Required - Eltelix.AppFx.BBPay.ServiceProxy.UpdateCardInfoRequest
        /// Contains the Eltelix Secure Payments email address, recurring gift template Guid identifier (TemplateIdentifier), 
        /// credit card information (CardNumber, NameOnCard, CardExpirationDate, PaymentDeviceIdentifier, Cvv2, PaymentServicesCredentials),
        /// billing address (FirstName, LastName, Address1, Address2, City, State, Country, ZipCode, Phone), and shipping address information (FirstName, LastName, Address1, Address2, City, State, Country, ZipCode).
        ///</param>
        ///<returns>Eltelix.AppFx.BBPay.ServiceProxy.UpdateCardInfoReply - Eltelix.AppFx.BBPay.ServiceProxy.Reply.
        /// Returns the transaction response code, text, and Eltelix Secure Payments transaction identifiers (JSyncTransactionIdentifier, TransactionIdentifier, Authorization codes(AuthorizationCode, CvdCode, AvsCode, AvsErrorCode, CtrPreamble, CtrMessage), isProcessed, transactionApproved, isDeclined, isRejected, isContacted, isError). Contains returned information to successfully update card info.
        /// </returns>
        public UpdateCardInfoReply UpdateCardInfo(UpdateCardInfoRequest request)
        {
            // The reply is returned as is; no result code is checked or logged here.
            SetClientInfoHeader(request);
            var reply = WebProxy.UpdateCardInfo(request);
            return reply;
        }
        /// <summary>
        /// Sends a transaction response request to Eltelix Secure Payments.
        /// </summary>
        /// <param name="request">Required - Eltelix.AppFx.BBPay.ServiceProxy.TransactionResponseRequest</param>
        /// <returns>Eltelix.AppFx.BBPay.ServiceProxy.TransactionResponseReply</returns>
        public TransactionResponseReply TransactionResponse(TransactionResponseRequest request)
        {
            // Uses the same header as the other calls, so AppId also decides the app name this
            // request reports.
            SetClientInfoHeader(request);
            var reply = WebProxy.TransactionResponse(request);
            return reply;
        }
        #endregion
        #region common
        /// <summary>
        /// Culture and UI culture come from the current thread and the time zone from the server's
        /// standard time zone name. REDatabaseToUse is always BBPay.
        /// </summary>
        public void SetClientInfoHeader(ServiceRequest request)
        {
            request.ClientAppInfo = new ClientAppInfoHeader();
            request.ClientAppInfo.ClientAppName = GetAppName();
            request.ClientAppInfo.ClientCulture = CultureInfo.CurrentCulture.Name;
            request.ClientAppInfo.ClientUICulture = CultureInfo.CurrentUICulture.Name;
            request.ClientAppInfo.TimeZone = TimeZone.CurrentTimeZone.StandardName;
            request.ClientAppInfo.REDatabaseToUse = "BBPay";
        }
        /// <summary>
        /// Maps a few AppId values to one of three fixed names, and any unlisted value, including
        /// the default 0, yields onProducts. For example, AppId 95 gives onBoard, 15 gives
        /// onMessage and 42 falls through to onProducts.
        /// </summary>
        public string GetAppName()
        {
            var retVal = "onProducts";
            switch (AppId)
            {
                case 14:
                    retVal = "onMessage";
                    break;
                case 15:
                    retVal = "onMessage";
                    break;
                case 16:
                    retVal = "onProducts";
                    break;
                case 17:
                    retVal = "onMessage";
                    break;
                case 95:
                    retVal = "onBoard";
                    break;
                case 96:
                    retVal = "onProducts";
                    break;
                case 97:
                    retVal = "onBoard";
                    break;
                case 114:
                    retVal = "onBoard";
                    break;
            }
            return retVal;
        }
        #endregion common
        #region IDisposable
        public void Dispose()
        {
            // Disposes only a proxy this instance actually used; an instance that never made a
            // call disposes nothing.
            if (_webProxy != null)
                _webProxy.Dispose();
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable
        #region interface
        #region blacksecurepayments
        /// <summary>
        /// Wrapper to make the original code testable and let us mock it out.
        /// </summary>
        internal class EltelixSecurePayments : Eltelix.AppFx.BBPay.ServiceProxy.EltelixSecurePayments, IEltelixSecurePayments
        {
            #region IPaymentService Members
            /// <summary>
            /// Both accessors go to the inherited client's properties, so setting Url through the
            /// interface changes the endpoint the real client calls.
            /// </summary>
            string IEltelixSecurePayments.Url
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
            System.Net.ICredentials IEltelixSecurePayments.Credentials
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
            CardNotPresentReply IEltelixSecurePayments.CardNotPresent(CardNotPresentRequest CardNotPresentRequest)
            {
                var result = CardNotPresent(CardNotPresentRequest);
                return result;
            }
            StoreCardInfoReply IEltelixSecurePayments.StoreCardInfo(StoreCardInfoRequest StoreCardInfoRequest)
            {
                var result = StoreCardInfo(StoreCardInfoRequest);
                return result;
            }
            UpdateCardInfoReply IEltelixSecurePayments.UpdateCardInfo(UpdateCardInfoRequest UpdateCardInfoRequest)
            {
                var result = UpdateCardInfo(UpdateCardInfoRequest);
                return result;
            }
            TransactionResponseReply IEltelixSecurePayments.TransactionResponse(TransactionResponseRequest TransactionResponseRequest)
            {
                var result = TransactionResponse(TransactionResponseRequest);
                return result;
            }
            #endregion IpaymentService           
        }
        /// <summary>
        /// Interface governing the service calls
        /// </summary>
        public interface IEltelixSecurePayments : IDisposable
        {
            /// <summary>
            /// A test double must accept Url and Credentials assignments, since the constructor
            /// sets both before any call.
            /// </summary>
            string Url { get; set; }
            System.Net.ICredentials Credentials { get; set; }
            #region service definitions
            CardNotPresentReply CardNotPresent(CardNotPresentRequest CardNotPresentRequest);
            StoreCardInfoReply StoreCardInfo(StoreCardInfoRequest StoreCardInfoRequest);
            UpdateCardInfoReply UpdateCardInfo(UpdateCardInfoRequest UpdateCardInfoRequest);
            TransactionResponseReply TransactionResponse(TransactionResponseRequest TransactionResponseRequest);
            #endregion definitions
        }
        #endregion blacksecurepayments
        #endregion Interface
    }
}
