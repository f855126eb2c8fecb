/*
 * Pairs a payment gateway id with its name, each mapped from a database column and exposed through
 * data contract serialization. GatewayAccount names it as a known type.
 */
using System;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nOnlineApplication;

namespace sellaRel.nOnlineApplication
{
    [DataContract(Namespace = "")]
    public class PaymentGateway : BaseObj, IPaymentGateway
    {
        [DataMember, DALColumn("gateway_id")]
        public Int32? GatewayId
        {
            get;
            set;
        }

        [DALColumn("gateway_name"), DataMember]
        public String Name { get; set; }
    }
}
