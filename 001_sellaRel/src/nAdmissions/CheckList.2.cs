/*
 * Data object for a checklist with an id and a name; two column names, short_description and
 * checklist_name, are listed for the name.
 */
using quateBex;
using System.Runtime.Serialization;

namespace sellaRel.nAdmissions
{
    class CheckList : BaseObj, quateBex.nBusObjInterfaces.nAdmissions.ICheckList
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
