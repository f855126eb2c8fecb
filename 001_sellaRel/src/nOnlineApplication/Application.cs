using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using clEnum;
using Newtonsoft.Json;
/*
 * Lists online applications with their payer, address, payment and handling fields, and records
 * whether one has been handled. Both ApplicationGet overloads call the same provider method. The
 * list form passes a null application id with the three optional filters, and the single form
 * passes the id with null filters. The payment gateway is exposed through an interface for data
 * contracts and through a private property of the concrete type for Json.NET.
 */
namespace sellaRel.nOnlineApplication
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using quateBex;
    using quateBex.nBusObjInterfaces.nOnlineApplication;
    using quateBex.nDalInterfaces;

    /// <summary>
    /// KnownType lets DataContractSerializer handle the concrete PaymentGateway stored behind the
    /// IPaymentGateway property.
    /// </summary>
    [DataContract(Namespace = "")]
    [KnownType(typeof(PaymentGateway))]
    public class Application : sellaRel.nOnlineForm.OnlineFormData
    {
        [DALColumn("reconcile_form_type")]
        [DataMember]
        public int? ReconcileFormType { get; set; }

        [DataMember]
        [DALColumn("reconcile_type")]
        public int? ReconcileType { get; set; }

        [DataMember]
        [DALColumn("form_name")]
        public string FormName { get; set; }

        [DataMember]
        [DALColumn("firstname")]
        public string FirstName { get; set; }

        [DataMember]
        [DALColumn("lastname")]
        public string LastName { get; set; }

        [DALColumn("amt_paid")]
        [DataMember]
        public decimal? AmountPaid { get; set; }

        [DataMember]
        [DALColumn("date_paid")]
        public DateTime? DatePaid { get; set; }

        [DALColumn("addressline1")]
        [DataMember]
        public string AddressLine1 { get; set; }

        [DataMember]
        [DALColumn("addressline2")]
        public string AddressLine2 { get; set; }

        [DataMember]        
        [DALColumn("addressline3")]        
        public string AddressLine3 { get; set; }

        [DALColumn("city")]
        [DataMember]        
        public string City { get; set; }

        [DALColumn("state")]
        [DataMember]        
        public string State { get; set; }

        [DataMember]        
        [DALColumn("Province")]        
        public string Province { get; set; }

        [DALColumn("zip")]        
        [DataMember]        
        public string Zip { get; set; }

        [DALColumn("country")]        
        [DataMember]        
        public string Country { get; set; }

        [DataMember]        
        [DALColumn("fee_amount")]        
        public decimal? FeeAmount { get; set; }

        [DataMember]        
        [DALColumn("acctnum")]        
        public string AccountNumber { get; set; }

        [DataMember]        
        [DALColumn("trans_id")]        
        public string TransactionId { get; set; }

        [DataMember]        
        [DALColumn("trans_result")]        
        public string TransactionResult { get; set; }

        /// <summary>
        /// CreditCard is filled from the payment_method column.
        /// </summary>
        [DataMember]        
        [DALColumn("payment_method")]        
        public string CreditCard { get; set; }

        /// <summary>
        /// Handled is a non-nullable int, while HandledStatus and PaymentStatus are nullable.
        /// </summary>
        [DALColumn("handled_ind")]        
        [DataMember]        
        public int Handled { get; set; }

        [DataMember]        
        [DALColumn("handled_status")]        
        public int? HandledStatus { get; set; }

        [DataMember]        
        [DALColumn("pmt_status")]        
        public int? PaymentStatus { get; set; }

        [DataMember]        
        [DALColumn("failed_msg")]        
        public string FailedMsg { get; set; }

        [DALColumn("candidate_name")]        
        [DataMember]
        public string CandidateName { get; set; }

        /// <summary>
        /// JsonIgnore hides this interface-typed property from Json.NET, which cannot create an
        /// interface instance when reading.
        /// </summary>
        [DataMember]
        [DALSubInfo(typeof(PaymentGateway))]
        [Newtonsoft.Json.JsonIgnore]
        public IPaymentGateway PaymentGateway { get; set; }

        /// <summary>
        /// Json.NET reads and writes the gateway here, as the concrete type, under the name
        /// PaymentGateway. The getter uses as, so an IPaymentGateway of any other class serializes
        /// as null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("PaymentGateway")]
        private PaymentGateway PaymentGatewayJson
        {
            get { return this.PaymentGateway as PaymentGateway; }
            set { this.PaymentGateway = value; }
        }

        /// <summary>
        /// Returns every application matching the filters, and any null filter is passed on as
        /// null.
        /// </summary>
        public static List<Application> ApplicationGet(int schoolId, int loggedInUserId, int? reconcileFormType, int? reconcileType, int? paymentStatus)
        {
            List<Application> infoList = cCBO.FillList<Application>(((IDbDataProviderForOnlineApplication)DbProviderFactory.GetDbProvider(schoolId)).ApplicationGet(null, loggedInUserId, reconcileFormType, reconcileType, paymentStatus));
            return infoList;
        }

        /// <summary>
        /// Fills a single Application from the same query, with only the application id set.
        /// </summary>
        public static Application ApplicationGet(int schoolId, int loggedInUserId, int applicationDataId)
        {
            Application info = cCBO.FillType<Application>(((IDbDataProviderForOnlineApplication)DbProviderFactory.GetDbProvider(schoolId)).ApplicationGet(applicationDataId, loggedInUserId, null, null, null));
            return info;
        }

        /// <summary>
        /// Sends only applicationDataId and handledInd to ApplicationSave and returns the id it was
        /// given.
        /// </summary>
        public static int UpdateHandled(int schoolId, int loggedInUserId, int applicationDataId, int handledInd)
        {
            ((IDbDataProviderForOnlineApplication)DbProviderFactory.GetDbProvider(schoolId)).ApplicationSave(applicationDataId, handledInd);
            return applicationDataId;
        }

        // Members that only Application.2.cs had (that copy stays out of the build).
        [DALColumn("oa_application_id")]
        [DataMember]
        public int? ApplicationDataId { get; set; }
        [DataMember]
        [DALColumn("cc_status")]
        public int? CCStatus { get; set; }
        public static List<Application> ApplicationGet(int schoolId, int loggedInUserId, bool? handledInd, int? reconcileType)
        {
            var retValue = cCBO.FillList<Application>(DbProviderFactory.GetDbProvider(schoolId).ApplicationGet(null, handledInd, loggedInUserId, reconcileType));
            return retValue;
        }
        public static int UpdateHandled(int schoolId, int loggedInUserId, int applicationDataId, bool handledInd)
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "Application.UpdateObject", cEnum.ActionType.UPDATE);
            DbProviderFactory.GetDbProvider(schoolId).ApplicationSave(
                    applicationDataId,
                    handledInd);
            return applicationDataId;
        }
    }
}
