/*
 * Holds one admissions event type: an id, a short description used as its name, and a sort order.
 * Each is bound to a database column by DALColumn and marked DataMember.
 */
using Newtonsoft.Json;
using System.Web;

using System.Xml.Serialization;
using System.Runtime.Serialization;
using clEnum.cEnum;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;



namespace sellaRel.nAdmissions
{
    internal class EventType : BaseObj, IEventType
    {
        [DALColumn("si_adm_event_type_id")]
        [DataMember]
        public int EventTypeId { get; set; }


        [DALColumn("short_description")]
        [DataMember]
        public string EventTypeName { get; set; }


        [DALColumn("sort_order")]
        [DataMember]
        public int SortOrder { get; set; }

    }
}
