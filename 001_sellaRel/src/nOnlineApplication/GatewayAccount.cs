/*
 * Reads payment gateway accounts for a school and updates an account's merchant identifier. Each
 * call goes through the school's database provider, cast to either a forms-commerce or a
 * payment-services interface. GatewayAccountGet filters by category, while GatewayList takes no
 * filter argument.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using quateBex.nDalInterfaces;

namespace sellaRel.nOnlineApplication
{
    /// <summary>
    /// KnownType registers PaymentGateway with the data contract serializer for this contract.
    /// </summary>
    [DataContract(Namespace = ""), KnownType(typeof(PaymentGateway))]
    public class GatewayAccount : BaseObj, IGatewayAccount
    {
        /// <summary>
        /// Carries two column names, so either id or account_id can fill it, depending on the
        /// result set.
        /// </summary>
        [DALColumn("id"), DALColumn("account_id"), DataMember]

        public Int32? AccountId { get; set; }
        [DALColumn("gateway_id"), DataMember]
        public Int32? GatewayId { get; set; }
        /// <summary>
        /// AccountNumber and AccountPassword have no DataMember, so data contract serialization
        /// leaves them out, though they are still filled from columns.
        /// </summary>
        [DALColumn("account_num")]
        public String AccountNumber { get; set; }
        [DALColumn("account_pwd")]
        public String AccountPassword { get; set; }
        [DALColumn("gateway_description"), DALColumn("short_description"), DataMember]
        public String AccountName { get; set; }
        [DataMember, DALColumn("active_ind")]
        public Boolean ActiveInd { get; set; }
        [DALColumn("recurrence_activated"), DataMember]
        public Boolean RecurrenceActivated { get; set; }
        [DALColumn("merchant_account_identifier"), DataMember]
        public Guid MerchantAccountIdentifier { get; set; }
        [DALColumn("selected_cards"), DataMember]
        public String SelectedCards { get; set; }
        [DALColumn("oa_application_payment_option"), DataMember]
        public String OnlineFormSelectedCards { get; set; }

        public static List<GatewayAccount> GatewayAccountGet(Int32 schoolId, Int32 loggedInUserId, Int32 categoryId)
        {
            var provider = DbProviderFactory.GetDbProvider(schoolId);
            return cCBO.FillList<GatewayAccount>(((IDbDataProviderForFormsCommerce)provider).GatewayAccountGet(categoryId));
        }

        public static void UpdateMerchantIdentifier(Int32 schoolId, Int32 Id, Guid merchantAccountId)
        {
            // schoolId is used both to choose the provider and as an argument to the update
            // itself.
            var provider = DbProviderFactory.GetDbProvider(schoolId);
            ((IDbDataProviderForFormsCommerce)provider).GatewayMerchantIdentifierUpdate(schoolId, Id, merchantAccountId);
        }

        public static List<GatewayAccount> GatewayList(Int32 schoolId, Int32 loggedInUserId)
        {
            var provider = DbProviderFactory.GetDbProvider(schoolId);
            return cCBO.FillList<GatewayAccount>(((IDbDataProviderForPaymentServices)provider).GatewayList());
        }
    }
}
