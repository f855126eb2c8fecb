/*
 * Data object for a delivery method type: an integer id and a name, mapped from
 * delivery_method_type_id and type_short_description.
 */
using quateBex;
using System.Runtime.Serialization;

namespace sellaRel.nAdmissions
{
    class DeliveryMethodType : BaseObj, quateBex.nBusObjInterfaces.nAdmissions.IDeliveryMethodType
    {
        [DataMember]
        [DALColumn("delivery_method_type_id")]
        public int Id { get; set; }
        [DataMember]
        [DALColumn("type_short_description")]
        public string Name { get; set; }
    }
}
