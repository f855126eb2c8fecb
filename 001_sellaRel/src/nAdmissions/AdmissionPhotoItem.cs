/*
 * Extends PhotoItem for admissions by redeclaring DeleteInd, so it maps the delete column and is
 * serialized.
 */
using sellaRel.nMedia;
using quateBex;
using quateBex.nDalInterfaces;
using System.Runtime.Serialization;
using System.Web.SessionState;

namespace sellaRel.nAdmissions
{
    [DataContract]
    public class AdmissionPhotoItem : PhotoItem
    {
        [DALColumn("delete")]
        [DataMember]
        public bool DeleteInd { get; set; }
    }
}
