/*
 * Carries one roster change for RosterManagementSave, where a set OwnerType makes the entry an
 * owner and no OwnerType makes it a member. Nullable fields are left out of the saved XML when
 * null. SortOrder, OwnerType and RoleId are also left out when 0.
 */
using System;
using quateBex;
using clEnum;
using sellaRel.nUserManagement;
using System.Runtime.Serialization;

namespace sellaRel.nGroups
{
    [DataContract()]
    public class RosterMember
    {
        [DataMember()]
        public int UserId { get; set; }
        [DataMember()]
        public int? SortOrder { get; set; }
        [DataMember()]
        public DateTime EnrollDate { get; set; }
        [DataMember()]
        public bool? Head { get; set; }
        [DataMember()]
        public int? OwnerType { get; set; }
        [DataMember()]
        public int? RoleId { get; set; }
        [DataMember()]
        public bool DeleteInd { get; set; }
        [DataMember()]
        public int? DropType { get; set; }
        [DataMember()]
        public string DropComment { get; set; }
        [DataMember()]
        public DateTime? DropDate { get; set; }
        [DataMember()]
        public Int32? RoomId { get; set; }
        [DataMember()]
        public Int32? SectionId { get; set; }
    }
}
