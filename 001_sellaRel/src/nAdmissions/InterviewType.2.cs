/*
 * Holds one interview type as a plain data object with an id, a name and a sort position, each a
 * get/set property marked DataMember and tagged with a DALColumn name.
 */
using Microsoft.VisualBasic;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using System.Runtime.Serialization;

namespace sellaRel.nAdmissions
{
    /// <summary>
    /// With no access modifier the class is internal to its assembly, unlike InterestCategory.
    /// </summary>
    class InterviewType : BaseObj, IInterviewType
    {
        int _InterviewTypeId;
        string _InterviewTypeName;
        int _SortOrder;

        [DataMember]
        [DALColumn("interview_type_id")]
        public int InterviewTypeId
        {
            get { return _InterviewTypeId; }
            set { _InterviewTypeId = value; }
        }

        [DataMember]
        [DALColumn("type_interview_description")]
        public string InterviewTypeName
        {
            get { return _InterviewTypeName; }
            set { _InterviewTypeName = value; }
        }

        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder
        {
            get { return _SortOrder; }
            set { _SortOrder = value; }
        }
    }
}
