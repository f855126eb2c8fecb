/*
 * Holds one interview type (id, name and sort order), each property mapped to a result column by
 * DALColumn and marked for DataContract serialization.
 */
using System.Runtime.Serialization;
using quateBex;
using nBusObjInterfaces = quateBex.nBusObjInterfaces.nAdmissions;

namespace sellaRel.nAdmissions
{
    [DataContract]
    public class InterviewType : BaseObj, nBusObjInterfaces.IInterviewType
    {
        #region Properties
        [DALColumn("interview_type_id")]
        [DataMember]
        public int InterviewTypeId { get; set; }

        [DALColumn("type_interview_description")]
        [DataMember]
        public string InterviewTypeName { get; set; }

        [DALColumn("sort_order")]
        [DataMember]
        public int SortOrder { get; set; }
        #endregion
    }
}
