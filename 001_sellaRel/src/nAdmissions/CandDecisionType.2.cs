/*
 * Data object for a candidate decision type, holding an id, a display name and a sort order, each
 * mapped from its database column by a DALColumn attribute.
 */
using quateBex;
using System.Runtime.Serialization;
using sellaRel.nTools;

namespace sellaRel.nAdmissions
{
    class CandDecisionType : BaseObj, quateBex.nBusObjInterfaces.nAdmissions.ICandDecisionType
    {
        [DataMember]
        [DALColumn("cand_decision_id")]
        public int CandDecisionTypeId { get; set; }
        [DataMember]
        [DALColumn("type_short_description")]
        public string CandDecisionTypeName { get; set; }
        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder { get; set; }
    }
}
