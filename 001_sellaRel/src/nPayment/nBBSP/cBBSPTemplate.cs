/*
 * Manages hosted payment-page templates at a remote template web service on behalf of one school.
 * The constructor points the proxy at the HTTPS endpoint and loads the school's
 * merchant user name, password and currency code from its database record. Each later create,
 * update, publish, list or delete call stamps a client-info header on the request and forwards it
 * to a lazily created proxy. The proxy is reached only through IEltelixSecurePaymentTemplates,
 * so an object assigned to TestWebProxy before construction replaces the real web service client,
 * and Dispose releases whichever proxy was used.
 */
namespace sellaRel.nPayment.nBBSP {
    using System;
    using System.Net;
    using Eltelix.AppFx.BBPay.TemplateProxy;


    public class cBBSPTemplate : IDisposable
    {

        #region declare local variables

        /// <summary>
        /// The constructor selects SecureUrl whatever the server_level setting holds.
        /// </summary>
        const string Url = "http://payments.eltelix.com/bbpayservice/additional_services/templateservices.asmx";
        const string SecureUrl = "https://payments.eltelix.com/bbpayservice/additional_services/templateservices.asmx";
        const string ClientAppName = "TorbeRa Products";


        /// <summary>
        /// Static, so it is shared by every instance. It is read only on the first access to
        /// WebProxy, which happens in the constructor, so setting it after an instance exists does
        /// not affect that instance.
        /// </summary>
        internal static IEltelixSecurePaymentTemplates TestWebProxy;
        private IEltelixSecurePaymentTemplates _webProxy;


        /// <summary>
        /// The proxy is created once per instance and cached in _webProxy, so the Url and
        /// Credentials set by the constructor stay on the same object that every later call uses.
        /// </summary>
        private IEltelixSecurePaymentTemplates WebProxy
        {
            get
            {
                if (_webProxy == null)
                {
                    if (TestWebProxy == null)
                    {
                        _webProxy = new EltelixSecurePaymentTemplates();
                    }
                    else
                    {
                        _webProxy = TestWebProxy;
                    }
                }

                return _webProxy;
            }
        }


        public bool testMode = true;
        /// <summary>
        /// Overwritten by GetCreds(int, int) during construction, so afterwards it holds the
        /// school's stored currency code, or USD when the stored code is null.
        /// </summary>
        public string currencyCode = "USD";

        #endregion


        /// <summary>
        ///  API URL set and API User creation when the transaction is initialized
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="masterUserId"></param>

        public cBBSPTemplate(Int32 schoolId, Int32 masterUserId)
        {
            // The HTTPS endpoint is used for every server_level value, including a missing entry.
            WebProxy.Url = SecureUrl;
            // Besides returning the credentials, this call sets currencyCode, because
            // GetCreds(int, int) copies the school's currency into this instance.
            WebProxy.Credentials = GetCreds(schoolId, masterUserId);
        }



        /// <summary>
        /// Wraps a user name and password in a NetworkCredential with no domain; the instance
        /// overload calls it with the values read from the database.
        /// </summary>
        public static NetworkCredential GetCreds(string username, string password)
        {
            var creds = new NetworkCredential(username, password);

            return creds;
        }



        /// <summary>
        ///  Getting merchant username & password
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="masterUserId"></param>
        /// <returns></returns>


        public NetworkCredential GetCreds(int schoolId, int masterUserId)
        {
            // Reads the payment-services record for masterUserId from the school's own database
            // provider. The merchant user name, password and currency code used for all template
            // calls come from this one record.
            nCCProcessing.PaymentServices dcmPs = sellaRel.cCBO.FillType<nCCProcessing.PaymentServices>(DbProviderFactory.GetDbProvider(schoolId).PaymentServicesGet(masterUserId));

            string ccyCode = "USD";
            // For example, a record with a null CurrencyCode leaves USD, while one holding CAD
            // sets CAD.
            if (dcmPs.CurrencyCode != null)
            {
                ccyCode = dcmPs.CurrencyCode;
            }
            this.currencyCode = ccyCode;

            return GetCreds(dcmPs.UserName, dcmPs.Password);
        }


        #region BBSP Template
        /// <summary>
        ///  This method is used to create a template
        /// </summary>
        /// <param name="request">
        /// Eltelix.AppFx.BBPay.TemplateProxy.CreateTemplateRequest contains all required parameters for template creation
        ///  </param>
        /// <returns>
        /// Eltelix.AppFx.BBPay.TemplateProxy.CreateTemplateReply
        /// </returns>

        public CreateTemplateReply CreateTemplate(CreateTemplateRequest request)
        {
            // Every operation sets the header first, so each request carries this application's
            // name, time zone and database name, replacing any header the caller set.
            SetClientInfoHeader(request);
            var ret = WebProxy.CreateTemplate(request);

            return ret;
        }


        /// <summary>
        /// This method is used to update the created template
        /// </summary>
        ///  <param name="request">
        ///  Eltelix.AppFx.BBPay.TemplateProxy.UpdateTemplateRequest contains all required parameters for template update
        ///  </param>
        ///  <returns>
        /// Eltelix.AppFx.BBPay.TemplateProxy.UpdateTemplateReply
        ///  </returns>

        public UpdateTemplateReply UpdateTemplate(UpdateTemplateRequest request)
        {
            SetClientInfoHeader(request);
            var ret = WebProxy.UpdateTemplate(request);

            return ret;
        }

        /// <summary>
        /// Publishes a draft template make it accessible with the proper URL.
        /// If no errors are returned then url connected to template is publicly accessible
        ///  </summary>
        ///  <param name="request">
        ///  Eltelix.AppFx.BBPay.TemplateProxy.PublishTemplateRequest contains all required parameters for publishing
        ///  </param>
        /// <returns>
        /// Eltelix.AppFx.BBPay.TemplateProxy.PublishTemplateReply
        /// </returns>

        public PublishTemplateReply PublishTemplate(PublishTemplateRequest request)
        {
            SetClientInfoHeader(request);
            // The reply is returned as received; errors it reports are left for the caller to
            // inspect, and nothing here throws on them.
            var ret = WebProxy.PublishTemplate(request);

            return ret;
        }

        /// <summary>
        /// List of all templates current associated with web service username
        /// </summary>
        /// <param name="request">
        /// Eltelix.AppFx.BBPay.TemplateProxy.GetTemplateInformationListRequest contains all required parameters for the template list
        ///  </param>
        /// <returns>
        /// Eltelix.AppFx.BBPay.TemplateProxy.GetTemplateInformationListReply
        /// </returns>
        public GetTemplateInformationListReply GetTemplateInformationList(GetTemplateInformationListRequest request)
        {
            SetClientInfoHeader(request);
            // The list covers the account named in the credentials set by the constructor, so the
            // result depends on which school's merchant record was loaded.
            var ret = WebProxy.GetTemplateInformationList(request);

            return ret;
        }


        /// <summary>
        ///  This method is used to delete template by passing templateid
        /// </summary>
        /// <param name="request">Eltelix.AppFx.BBPay.TemplateProxy.DeleteTemplateRequest contains all required parameters for template deletion
        /// </param>
        /// <returns>
        /// Eltelix.AppFx.BBPay.TemplateProxy.DeleteTemplateReply
        /// </returns>


        public DeleteTemplateReply DeleteTemplate(DeleteTemplateRequest request)
        {
            SetClientInfoHeader(request);
            var ret = WebProxy.DeleteTemplate(request);

            return ret;
        }


        /// <summary>
        /// This method is used to add client application header in request
        /// </summary>
        /// <param name="request">
        ///   Eltelix.AppFx.BBPay.TemplateProxy.ServiceRequest 
        /// </param>
        public void SetClientInfoHeader(ServiceRequest request)
        {
            // Assigns a whole new header object rather than filling fields. It sends the machine's
            // standard-time zone name, which stays the same all year.
            request.ClientAppInfo = new ClientAppInfoHeader
            {
                ClientAppName = ClientAppName,
                TimeZone = TimeZone.CurrentTimeZone.StandardName,
                REDatabaseToUse = "BBPay",
            };
        }
    
        /// <summary>
        /// This method is used for dispose and release unmanaged resources
        /// </summary>
        
        public void Dispose()
        {
            // Disposes only a proxy that was actually created. When TestWebProxy was injected,
            // _webProxy refers to it, so that shared object is disposed too.
            if (_webProxy != null)
            {
                _webProxy.Dispose();
            }
            GC.SuppressFinalize(this);
        }

        #endregion


        /// <summary>
        /// Adapts the service's generated client class to IEltelixSecurePaymentTemplates. Each
        /// explicit interface member forwards to the base member of the same name, and IDisposable
        /// is met by the Dispose the base class already has.
        /// </summary>
        internal class EltelixSecurePaymentTemplates : global::Eltelix.AppFx.BBPay.TemplateProxy.EltelixSecurePaymentTemplates, IEltelixSecurePaymentTemplates
        {
            string IEltelixSecurePaymentTemplates.Url
            {
                get { return base.Url; }
                set { base.Url = value; }
            }

            ICredentials IEltelixSecurePaymentTemplates.Credentials
            {
                get { return base.Credentials; }
                set { base.Credentials = value; }
            }

            CreateTemplateReply IEltelixSecurePaymentTemplates.CreateTemplate(CreateTemplateRequest request)
            {
                return base.CreateTemplate(request);
            }

            DeleteTemplateReply IEltelixSecurePaymentTemplates.DeleteTemplate(DeleteTemplateRequest request)
            {
                return base.DeleteTemplate(request);
            }

            UpdateTemplateReply IEltelixSecurePaymentTemplates.UpdateTemplate(UpdateTemplateRequest request)
            {
                return base.UpdateTemplate(request);
            }

            PublishTemplateReply IEltelixSecurePaymentTemplates.PublishTemplate(PublishTemplateRequest request)
            {
                return base.PublishTemplate(request);
            }

            GetTemplateInformationListReply IEltelixSecurePaymentTemplates.GetTemplateInformationList(GetTemplateInformationListRequest request)
            {
                return base.GetTemplateInformationList(request);
            }



        }

        /// <summary>
        /// Holds exactly the members the wrapper uses, so any object implementing it, whether the
        /// real client or another implementation, can be assigned to TestWebProxy.
        /// </summary>
        public interface IEltelixSecurePaymentTemplates : global::System.IDisposable
        {
            string Url { get; set; }
            ICredentials Credentials { get; set; }
                       
            global::Eltelix.AppFx.BBPay.TemplateProxy.CreateTemplateReply CreateTemplate(global::Eltelix.AppFx.BBPay.TemplateProxy.CreateTemplateRequest CreateTemplateRequest);

            global::Eltelix.AppFx.BBPay.TemplateProxy.DeleteTemplateReply DeleteTemplate(global::Eltelix.AppFx.BBPay.TemplateProxy.DeleteTemplateRequest DeleteTemplateRequest);

            global::Eltelix.AppFx.BBPay.TemplateProxy.UpdateTemplateReply UpdateTemplate(global::Eltelix.AppFx.BBPay.TemplateProxy.UpdateTemplateRequest UpdateTemplateRequest);

            global::Eltelix.AppFx.BBPay.TemplateProxy.PublishTemplateReply PublishTemplate(global::Eltelix.AppFx.BBPay.TemplateProxy.PublishTemplateRequest PublishTemplateRequest);

            global::Eltelix.AppFx.BBPay.TemplateProxy.GetTemplateInformationListReply GetTemplateInformationList(global::Eltelix.AppFx.BBPay.TemplateProxy.GetTemplateInformationListRequest GetTemplateInformationListRequest);
        }


    }
}
