/*
 * Records a failed credit card transaction for later review. It keeps up to six XML payloads, a
 * reason message, the client IP, instance, transaction and log ids, and card details from the
 * response. The only behaviour is the CreateObject override, which stamps the acting user and
 * writes the whole object through the school's forms-commerce database provider.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nCCProcessing;
using quateBex.nDalInterfaces;
using System.Runtime.Serialization;

namespace sellaRel.nCCProcessing
{
    [DataContract]
    public class FailureLog : BaseObj, IFailureLog
    {
        [DataMember]
        
        public string XmlInfo1 { get; set; }
        [DataMember]
        
        public string XmlInfo2 { get; set; }
        [DataMember]
        
        public string XmlInfo3 { get; set; }
        [DataMember]
        
        public string XmlInfo4 { get; set; }
        [DataMember]
        
        public string XmlInfo5 { get; set; }
        [DataMember]
        
        public string XmlInfo6 { get; set; }
        [DataMember]
        
        public string ReasonMessage { get; set; }
        [DataMember]
        
        public string ClientIPAddress { get; set; }
        [DataMember]
        
        public int? InstanceId { get; set; }
        [DataMember]
        
        public int? TransPK { get; set; }
        [DataMember]
        
        public int? PsLogId { get; set; }
        /// <summary>
        /// From the response, only the IIN, holder name, last four digits and expiry are kept. No
        /// property holds a full card number.
        /// </summary>
        [DataMember]
        
        public string TransRespCreditCardIIN { get; set; }
        [DataMember]
        
        public string TransRespCreditCardHolder { get; set; }
        [DataMember]
        
        public string TransRespCreditCardLast4 { get; set; }
        [DataMember]
        
        public string TransRespCreditCardExpiry { get; set; }

        /// <summary>
        /// Sets last_modify_user_id before the save so the stored record carries the acting user.
        /// school_id must hold a value, because reading .Value of an empty nullable throws
        /// InvalidOperationException. The method returns 1 whatever the provider call does.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            this.last_modify_user_id = loggedInUserId;

            ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(school_id.Value)).CreditCardFailureLogSave(this);
            return 1;
        }
    }
}
