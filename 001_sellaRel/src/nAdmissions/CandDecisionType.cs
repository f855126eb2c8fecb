/*
 * Data contract for a candidate decision type: an id, a short name and a sort order, each tied to
 * a DALColumn name and serialized as a DataMember.
 */
using quateBex;
using clEnum;
using sellaRel.nBlExceptions;
using quateBex.nDalInterfaces;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace sellaRel.nAdmissions
{
    [DataContract]
	public class CandDecisionType : BaseObj, ICandDecisionType
    {
        [DataMember]
        [DALColumn("cand_decision_id")]
        public int CandDecisionTypeId {get; set;}
        [DataMember]
        [DALColumn("type_short_description")]
        public string CandDecisionTypeName {get; set;}
        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder {get; set;}
    }
}
