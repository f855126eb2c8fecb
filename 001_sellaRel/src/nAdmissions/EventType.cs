/*
 * Data contract for an admissions event type, holding an id, a short description as its name, and
 * a sort order, each tied to a DALColumn name.
 */
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;

namespace sellaRel.nAdmissions
{
    [DataContract]
    public class EventType : BaseObj, IEventType
    {
        [DataMember]
        [DALColumn("si_adm_event_type_id")]
        public int EventTypeId { get; set; }
        [DataMember]
        [DALColumn("short_description")]
        public string EventTypeName { get; set; }
        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder { get; set; }
    }
}
