/*
 * Extends the relationship settings shape with three fields for vendor sync: the user id, an
 * internal key, and the related user's vendor-side id. Each is mapped from its own column and
 * exposed as a data member.
 */
using System.Security;
using System.Web;
using System.Web.Script.Serialization;
using System.Runtime.Serialization;
using BLL = quateBex;
using DAL = quateBex;
using clEnum.cEnum;
using sellaRel.nBlExceptions;
using quateBex.nDalInterfaces;
using sellaRel.nAuthorization;
using quateBex;
using sellaRel.nUserManagement;

namespace sellaRel.nSync
{
    [DataContract]
    public class RelationshipSync : RelationshipExtended
    {
        [DataMember]
        [DALColumn("user_id")]
        public int UserId { get; set; }

        [DataMember]
        [DALColumn("internal_key_id")]
        public string UniqueId { get; set; }

        [DALColumn("vendor_external_id_user")]
        [DataMember]
        public string RelatedUserVendorId { get; set; }
    }
}
