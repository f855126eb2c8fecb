/*
 * Holds one admission decision type as the data layer maps it from the columns named in its
 * attributes, and is serialized as a data contract. It adds no behaviour of its own beyond the
 * base class. Its two flags are read from columns about showing an accepted candidate's decline
 * reason and decline school.
 */
using System.Runtime.Serialization;
namespace sellaRel.nAdmissions
{
    [DataContract]
    public class AdmDecisionType : BaseObj, quateBex.nBusObjInterfaces.nAdmissions.IAdmDecisionType
    {

        [quateBex.DALColumn("adm_decision_type_id")]
        [DataMember]
        public int AdmDecisionTypeId { get; set; }
        [quateBex.DALColumn("short_description")]
        [DataMember]
        public string AdmDecisionTypeName { get; set; }
        [quateBex.DALColumn("sort_order")]
        [DataMember]
        public int SortOrder { get; set; }
        [quateBex.DALColumn("display_accepted_candidate_decline_reason")]
        [DataMember]
        public bool DisplayDeclineReason { get; set; }
        [quateBex.DALColumn("display_accepted_candidate_decline_school")]
        [DataMember]
        public bool DisplayDeclineSchool { get; set; }

        public AdmDecisionType() { }

    }
}
