/*
 * Data contract for an admissions checklist, holding an id and a name that can come from either
 * the short_description or the checklist_name column.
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
    public class CheckList : BaseObj, ICheckList
    {
        [DataMember]
        [DALColumn("checklist_id")]
        public int CheckListId { get; set; }
        [DataMember]
        [DALColumn("short_description")]
        [DALColumn("checklist_name")]
        public string Name { get; set; }
    }
}
