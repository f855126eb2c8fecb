/*
 * Holds one online application payment record (applicant name, address, fee, payment and handling
 * fields) and offers static calls that read and update these records through the database provider
 * for a given school id. Both reads send the same provider query: one filters by handled flag and
 * reconcile type to return a list, and the other selects a single application id. UpdateHandled
 * logs the action and then saves the handled flag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using clEnum;
using Newtonsoft.Json;

namespace sellaRel.nOnlineApplication
{
    /// <summary>
    /// KnownType lets the data contract serializer accept the concrete PaymentGateway class behind
    /// the interface-typed PaymentGateway property.
    /// </summary>
    [DataContract(Namespace = "")]
    [KnownType(typeof(PaymentGateway))]
    public class Application : BaseObj
    {
        [DALColumn("reconcile_fee_type")]
        [DataMember]
        public int? ReconcileType { get; set; }

        [DALColumn("oa_application_id")]
        [DataMember]
        public int? ApplicationDataId { get; set; }

        [DataMember]
        [DALColumn("form_name")]
        public string FormName { get; set; }

        [DataMember]
        [DALColumn("firstname")]
        public string FirstName { get; set; }

        [DataMember]
        [DALColumn("lastname")]
        public string LastName { get; set; }

        [DALColumn("fee_amount")]
        [DataMember]
        public int? FeeAmount { get; set; }

        [DALColumn("amt_paid")]
        [DataMember]
        public int? AmountPaid { get; set; }

        [DALColumn("date_paid")]
        [DataMember]
        public DateTime? DatePaid { get; set; }

        [DALColumn("addressline1")]
        [DataMember]
        public string AddressLine1 { get; set; }

        [DALColumn("addressline2")]
        [DataMember]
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

        [DataMember]
        [DALColumn("zip")]
        public string Zip { get; set; }

        [DataMember]
        [DALColumn("country")]
        public string Country { get; set; }

        [DataMember]
        [DALColumn("acctnum")]
        public string AccountNumber { get; set; }

        [DataMember]
        [DALColumn("trans_id")]
        public string TransactionId { get; set; }

        [DataMember]
        [DALColumn("trans_result")]
        public string TransactionResult { get; set; }

        [DataMember]
        [DALColumn("payment_method")]
        public string CreditCard { get; set; }

        [DataMember]
        [DALColumn("handled_ind")]
        public int? Handled { get; set; }

        [DataMember]
        [DALColumn("handled_status")]
        public int? HandledStatus { get; set; }

        [DataMember]
        [DALColumn("cc_status")]
        public int? CCStatus { get; set; }

        [DALColumn("failed_msg")]
        [DataMember]
        public string FailedMsg { get; set; }

        [DataMember]
        [DALColumn("candidate_name")]
        public string CandidateName { get; set; }

        /// <summary>
        /// TypeNameHandling.Objects makes Json.NET write the object's type name, which it needs to
        /// rebuild a concrete class for this interface type on read. DALSubInfo names that same
        /// concrete class.
        /// </summary>
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DataMember]
        [DALSubInfo(typeof(PaymentGateway))]
        public quateBex.nBusObjInterfaces.nOnlineApplication.IPaymentGateway PaymentGateway { get; set; }

        /// <summary>
        /// The application id argument is passed as null, so no single record is selected. Null
        /// filter values are passed on to the provider as null.
        /// </summary>
        public static List<Application> ApplicationGet(int schoolId, int loggedInUserId, bool? handledInd, int? reconcileType)
        {
            var retValue = cCBO.FillList<Application>(DbProviderFactory.GetDbProvider(schoolId).ApplicationGet(null, handledInd, loggedInUserId, reconcileType));
            return retValue;
        }

        /// <summary>
        /// Sends the same provider query with only the application id set and both filters null,
        /// and builds one Application with FillType instead of a list.
        /// </summary>
        public static Application ApplicationGet(int schoolId, int loggedInUserId, int applicationDataId)
        {
            var retValue = cCBO.FillType<Application>(DbProviderFactory.GetDbProvider(schoolId).ApplicationGet(applicationDataId, null, loggedInUserId, null));
            return retValue;
        }

        public static int UpdateHandled(int schoolId, int loggedInUserId, int applicationDataId, bool handledInd)
        {
            // The action is logged before the save, so the log entry exists even if the save
            // throws.
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "Application.UpdateObject", cEnum.ActionType.UPDATE);
            DbProviderFactory.GetDbProvider(schoolId).ApplicationSave(
                    applicationDataId,
                    handledInd);
            // Returns the id it was given, not anything read back from the provider.
            return applicationDataId;
        }
    }
}
