/*
 * Represents a user's place in a group (admin flag, owner type, head flag and room) and holds the
 * static calls that list, add and remove group owners and save roster changes. Reads come back as
 * GroupMember or GroupOwnerType lists filled by DALColumn names. Writes are flattened into XML
 * with LINQ to XML before a single data-layer call. Owners added through AddGroupOwners become one
 * Groupowners document. RosterManagementSave splits RosterMember entries into an owners document
 * and a members document and sends both together.
 */
using System;
using System.Collections;
using quateBex;
using System.Data;
using System.Collections.Generic;
using clEnum;
using sellaRel.nUserManagement;
using System.Xml.Linq;
using System.Linq;
using System.Runtime.Serialization;
using System.Data.SqlClient;
using quateBex.nDalInterfaces;

namespace sellaRel.nGroups
{
    [DataContract()]
    public class GroupMember : User
    {
        private bool _isAdmin;
        [DALColumn("is_admin"), DataMember()]
        public bool IsAdmin
        {
            set { _isAdmin = value; }
            get { return _isAdmin; }
        }

        /// <summary>
        /// Read from the role column; GroupOwnerXmlItem writes it out as the type attribute.
        /// </summary>
        [DALColumn("role"), DataMember()]
        public int OwnerType { get; set; }

        [DALColumn("head"), DataMember()]
        public bool IsHead { get; set; }

        [DALColumn("building_id"), DataMember()]
        public int BuildingId { get; set; }

        [DALColumn("room_id"), DataMember()]
        public int RoomId { get; set; }

        [DataMember()]
        public int SectionId { get; set; }

        public enum AccessBy
        {
            Channel = 0,
            EditPage = 1
        }

        public enum AddMethod
        {
            All = -1,
            Manual = 0,
            Dynamic = 1
        }

        public enum MemberLevelEnum
        {
            AllAdmin = -99,
            All = -1,
            UserIsMember = 1,
            UserIsOwner = 2,
            UserIsMemberOrOwner = 3,
            UserNotMember = 4,
            UserNotOwner = 5,
            UserNotMemberOrOwner = 6,
            Requested = 7,
            Recommended = 8,
            UserIsEditorOfContent = 9
        }

        #region MemberShip

        /// <summary>
        /// The membership value is sent to the data layer as its integer, so Members is 0 and
        /// ParentsOfMembers is 1.
        /// </summary>
        [Flags()]
        public enum MembershipType
        {
            Members = 0,
            ParentsOfMembers = 1
        }


        public static List<GroupMember> GetGroupMembership(int schoolId, int userId, cEnum.AssociationEnum associationId, int sectionId, MembershipType membershipType)
        {
            List<GroupMember> ls = new List<GroupMember>();
            ls = cCBO.FillList<GroupMember>(DbProviderFactory.GetDbProvider(schoolId).GetGroupMembership(associationId, sectionId, Convert.ToInt32(membershipType)));

            return ls;
        }

        #endregion

        #region "Faculty/Admin"

        public static List<GroupMember> GetFaculty(int schoolId, Int32 sectionId, Int32 loggedInUserId)
        {
            return cCBO.FillList<GroupMember>(DbProviderFactory.GetDbProvider(schoolId).FacultyView(sectionId));
        }

        public static void RemoveFaculty(int schoolId, int sectionId, int userId, int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(schoolId).FacultyDelete(sectionId, userId, loggedInUserId);
        }

        /// <summary>
        /// Serializes all teachers into one XML document and adds them as owners to the sections in
        /// sectionIds in a single call.
        /// </summary>
        public static void AddGroupOwners(int schoolId, string sectionIds, cEnum.OfferingTypeEnum offeringType, IEnumerable<GroupMember> teachers, int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(schoolId).GroupOwnerAdd(sectionIds, offeringType, GroupOwnerXml(teachers), loggedInUserId, "");
        }

        #region "Role"
        public static List<GroupOwnerType> GetGroupOwnerType(int schoolId, cEnum.OfferingTypeEnum offeringType, int loggedInUserId)
        {
            return cCBO.FillList<GroupOwnerType>(DbProviderFactory.GetDbProvider(schoolId).GroupOwnerTypeGet(offeringType));
        }

        /// <summary>
        /// Builds one root element with a child per owner. An empty sequence gives an empty root,
        /// "&lt;Groupowners /&gt;".
        /// </summary>
        private static string GroupOwnerXml(IEnumerable<GroupMember> owners)
        {
            XElement ownerXml = new XElement("Groupowners");
            ownerXml.Add(from owner in owners
                         select GroupOwnerXmlItem(owner)
                        );
            return ownerXml.ToString();
        }

        /// <summary>
        /// A null user_id is written as 0. For example, user 42 with OwnerType 3 and IsHead true
        /// becomes &lt;Groupowner user_id="42" type="3" head="1" /&gt;.
        /// </summary>
        private static XElement GroupOwnerXmlItem(GroupMember owner)
        {
            XElement record = new XElement("Groupowner");
            record.SetAttributeValue("user_id", owner.user_id ?? 0);
            record.SetAttributeValue("type", owner.OwnerType);
            record.SetAttributeValue("head", owner.IsHead ? 1 : 0);
            return record;
        }


        #endregion

        #endregion "Faculty/Admin"

        /// <summary>
        /// Materializes the input once so the two deferred filters below don't enumerate the
        /// caller's sequence twice. An entry with any OwnerType value, even 0, goes to owners; an
        /// entry with none goes to members. Both documents are always sent, possibly as empty
        /// roots.
        /// </summary>
        public static void RosterManagementSave(int schoolId, int? sectionId, int lastModifyUserId, IEnumerable<RosterMember> users)
        {
            IList<RosterMember> ul = users as IList<RosterMember> ?? users.ToList();
            var members = ul.Where(u => !u.OwnerType.HasValue);
            var owners = ul.Where(u => u.OwnerType.HasValue);

            DbProviderFactory.GetDbProvider(schoolId).RosterManagementSave(sectionId, lastModifyUserId, RosterManagementOwnersSaveXml(owners), RosterManagementMembersSaveXml(members));
        }

        private static string RosterManagementOwnersSaveXml(IEnumerable<RosterMember> members)
        {
            XElement membersXml = new XElement("owners");
            membersXml.Add(from member in members
                           select RosterManagementOwnerXmlItem(member)
                        );
            return membersXml.ToString();
        }

        private static string RosterManagementMembersSaveXml(IEnumerable<RosterMember> members)
        {
            XElement membersXml = new XElement("members");
            membersXml.Add(from member in members
                           select RosterManagementMemberXmlItem(member)
                        );
            return membersXml.ToString();
        }

        /// <summary>
        /// Optional attributes are left out rather than written empty. sort_order, owner_type and
        /// role_id are written only when neither null nor 0, and section_id only when set. head is
        /// always present and is 0 unless Head is true. For example, UserId 7, Head null, OwnerType
        /// 2 and SortOrder 0 give &lt;owner user_id="7" delete_ind="0" head="0" owner_type="2"
        /// /&gt;.
        /// </summary>
        private static XElement RosterManagementOwnerXmlItem(RosterMember owner)
        {
            XElement record = new XElement("owner");

            record.SetAttributeValue("user_id", owner.UserId);
            record.SetAttributeValue("delete_ind", owner.DeleteInd ? 1 : 0);
            if (owner.SortOrder != null && owner.SortOrder != 0)
            {
                record.SetAttributeValue("sort_order", owner.SortOrder);
            }
            if (owner.Head != null)
            {
                record.SetAttributeValue("head", owner.Head.Value ? 1 : 0);
            }
            else
            {
                record.SetAttributeValue("head", 0);
            }
            if (owner.OwnerType != null && owner.OwnerType != 0)
            {
                record.SetAttributeValue("owner_type", owner.OwnerType);
            }
            if (owner.RoleId != null && owner.RoleId != 0)
            {
                record.SetAttributeValue("role_id", owner.RoleId);
            }
            if (owner.SectionId != null)
            {
                record.SetAttributeValue("section_id", owner.SectionId.Value.ToString());
            }
            return record;
        }

        /// <summary>
        /// enroll_date is always written; the drop details are written only for deleted members.
        /// </summary>
        private static XElement RosterManagementMemberXmlItem(RosterMember member)
        {
            XElement record = new XElement("member");

            record.SetAttributeValue("user_id", member.UserId);
            record.SetAttributeValue("enroll_date", member.EnrollDate);
            record.SetAttributeValue("delete_ind", member.DeleteInd ? 1 : 0);

            if (member.DeleteInd)
            {
                // A missing drop type becomes 0 and a missing drop date becomes the default
                // DateTime. A null DropComment leaves out drop_comment, because SetAttributeValue
                // with a null value adds no attribute.
                record.SetAttributeValue("drop_type", member.DropType ?? 0);
                record.SetAttributeValue("drop_comment", member.DropComment);
                record.SetAttributeValue("drop_date", member.DropDate ?? new DateTime());
            }
            if (member.RoomId != null)
            {
                record.SetAttributeValue("room_id", member.RoomId.Value.ToString());
            }
            return record;
        }


        // Members that only GroupsProvider_Sql.cs had (that copy stays out of the build).
        /// <summary>
        /// Update the roster members of the section: update/insert owners then update/insert members
        /// </summary>
        public static void RosterManagementSave(int schoolId
            , int sectionId
            , int lastModifyUserId
            , IEnumerable<RosterMember> users
            )
        {
            IList<RosterMember> userList = users as IList<RosterMember> ?? users.ToList();
            IEnumerable<RosterMember> members = userList.Where(u => u.OwnerType == null);
            IEnumerable<RosterMember> owners = userList.Where(u => u.OwnerType != null);

            ((IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId)).RosterManagementSave(
                sectionId
            , lastModifyUserId
            , RosterManagementOwnersSaveXml(owners)
            , RosterManagementMembersSaveXml(members) 
            );
        }
    }

    /// <summary>
    /// An owner role choice as returned by GroupOwnerTypeGet for an offering type: the numeric role
    /// and its name.
    /// </summary>
    [DataContract()]
    public class GroupOwnerType
    {
        [DataMember()]
        [DALColumn("role")]
        public int Role { get; set; }

        [DALColumn("role_type")]
        [DataMember()]
        public string RoleType { get; set; }
    }
}
