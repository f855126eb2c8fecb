/*
 * Relationship row shape for sync output, adding the user's id, internal id and the related user's
 * vendor id, mapped from their columns.
 */
using System.Runtime.Serialization;
using sellaRel.nUserManagement;
using quateBex;

namespace sellaRel.nSync
{
    public class RelationshipSync : RelationshipExtended
    {
        [DataMember]
        [DALColumn("user_id")]
        public int UserId { get; set; }

        [DALColumn("internal_id")]
        public string UniqueId { get; set; }

        [DataMember]
        [DALColumn("vendor_external_id_user")]
        public string RelatedUserVendorId { get; set; }
    }
}
