/*
 * Data contract for a delivery method type, pairing its id with a name taken from
 * type_short_description.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using System.Runtime.Serialization;

namespace sellaRel.nAdmissions
{
    [DataContract]
    public class DeliveryMethodType : BaseObj, IDeliveryMethodType
    {
        [DataMember]
        [DALColumn("delivery_method_type_id")]
        public int Id { get; set; }
        [DataMember]
        [DALColumn("type_short_description")]
        public string Name { get; set; }
    }
}
