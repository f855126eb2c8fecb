/*
 * Group data access for one school's database. Each static method gets that school's provider from
 * DbProviderFactory and casts it to IDbDataProviderForGroups. Reads map the provider's result into
 * objects with cCBO.FillList. Writes pass their arguments straight through, except owner and
 * roster saves, which first turn in-memory objects into XML strings with LINQ to XML so the
 * provider gets one string per batch. RosterManagementSave splits a RosterMember list into owners
 * and members and builds a separate document for each.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using sellaRel.nUserManagement;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using System.Xml.Linq;
using System.Linq;

namespace sellaRel.nGroups
{
    /// <summary>
    /// Integration-access entry whose columns are mapped through DALColumn. Its static methods look
    /// up the provider again on every call, so they keep no connection or state between calls.
    /// </summary>
    public class GroupIntegrationAccess : BaseObj
    {
        [DALColumn("vendor_id")]
        public int VendorId { get; set; }

        [DALColumn("vendor_name")]
        public string VendorName { get; set; }

        [DALColumn("selected")]
        public bool Selected { get; set; }

        [DALColumn("pk")]
        public int PK { get; set; }

        [DALColumn("custom_integration")]
        public bool CustomIntegration { get; set; }

        /// <summary>
        /// Returns the access entries for one association and key in one school year, in the order
        /// the provider returns them.
        /// </summary>
        public static List<GroupIntegrationAccess> GroupIntegrationAccessGet(int schoolId, cEnum.AssociationEnum associationId, int pk, string schoolYearLabel)
        {
            var provider = (IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId);

            return cCBO.FillList<GroupIntegrationAccess>(provider.GroupIntegrationAccessGet(associationId, pk, schoolYearLabel));
        }

        /// <summary>
        /// The xml argument reaches the provider unchanged, so the caller must build it in the
        /// format the provider expects.
        /// </summary>
        public static void GroupIntegrationAccessSave(int schoolId, cEnum.AssociationEnum associationId, int pk, string schoolYearLabel, string xml, int lastModifyUserId)
        {
            var provider = (IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId);

            provider.GroupIntegrationAccessSave(associationId, pk, schoolYearLabel, xml, lastModifyUserId);
        }

        public static void GroupIntegrationAccessReset(int schoolId, cEnum.AssociationEnum associationId, int pk, string schoolYearLabel, int lastModifyUserId)
        {
            var provider = (IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId);

            provider.GroupIntegrationAccessReset(associationId, pk, schoolYearLabel, lastModifyUserId);
        }

        /// <summary>
        /// Unlike the other methods, this takes the association as a plain int rather than
        /// cEnum.AssociationEnum.
        /// </summary>
        public static List<GroupIntegrationAccess> GroupIntegrationAccessSectionGet(int schoolId, int associationId, string schoolYearLabel)
        {
            var provider = (IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId);
            var result = cCBO.FillList<GroupIntegrationAccess>(provider.GroupIntegrationAccessSectionGet(associationId, schoolYearLabel));
            
            // FindAll builds a new list holding only the custom integrations. If none match, the
            // result is empty, not null.
            return result.FindAll(item => item.CustomIntegration == true);
        }
    }

    /// <summary>
    /// A role number with its label, as returned by GroupOwnerTypeGet for an offering type.
    /// </summary>
    public class GroupOwnerType
    {
        [DALColumn("role")]
        public int Role { get; set; }

        [DALColumn("role_type")]
        public string RoleType { get; set; }
    }

    public class GroupMember : User
    {
        public enum MemberLevelEnum
        {
            /// <summary>
            /// All - Admin Only
            /// </summary>
            AllAdmin = -99,

            /// <summary>
            /// Used to return All users
            /// </summary>
            All = -1,

            UserIsMember = 1,
            UserIsOwner = 2,
            UserIsMemberOrOwner = 3,
            UserNotMember = 4,
            UserNotOwner = 5,
            UserNotMemberOrOwner = 6,
            Requested = 7,
            Recommended = 8,

            UserIsEditorOfContent = 9,
        }

        public enum AccessBy
        {
            Channel,
            EditPage
        }

        /// <summary>
        /// The values are 0 and 1, and GetGroupMembership sends the int form, so ParentsOfMembers
        /// goes to the provider as 1 and Members as 0.
        /// </summary>
        [Flags]
        public enum MembershipType
        {
            Members,
            ParentsOfMembers
        }

        public enum AddMethod
        {
            /// <summary>
            /// Numbering continues upward from -1, so Manual is 0 and Dynamic is 1.
            /// </summary>
            All = -1,
            Manual,
            Dynamic
        }

        private bool _isAdmin;

        [DALColumn("is_admin")]
        public bool IsAdmin
        {
            get { return _isAdmin; }
            set { _isAdmin = value; }
        }

        /// <summary>
        /// Not column-mapped here. AddGroupOwners writes it as the "type" attribute, so callers set
        /// it on each teacher before saving.
        /// </summary>
        public int OwnerType { get; set; }

        [DALColumn("head")]
        public bool IsHead { get; set; }

        public static List<GroupMember> GetGroupMembership(int schoolId, int userId, cEnum.AssociationEnum associationId, int sectionId, MembershipType membershipType)
        {
            var result = new List<GroupMember>();

            // The flags value goes to the provider as a plain integer.
            result = cCBO.FillList<GroupMember>(((IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId)).GetGroupMembership(associationId, sectionId, Convert.ToInt32(membershipType)));

            return result;
        }

        public static List<GroupMember> GetFaculty(int schoolId, int sectionId, int loggedInUserId)
        {
            // The action is logged before the provider is called, so the log entry exists even if
            // the read then fails.
            cLogger.LogBLAction(schoolId, loggedInUserId, "GetFaculty", cEnum.ActionType.View);
            return cCBO.FillList<GroupMember>((DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForGroups).FacultyView(sectionId));
        }

        public static void RemoveFaculty(int schoolId, int sectionId, int userId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "RemoveFaculty", cEnum.ActionType.Specialized_1);
            (DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForGroups).FacultyDelete(sectionId, userId, loggedInUserId);
        }

        /// <summary>
        /// sectionIds goes through as one string, and the teachers are sent as a single Groupowners
        /// document built by GroupOwnerXml.
        /// </summary>
        public static void AddGroupOwners(int schoolId, string sectionIds, cEnum.OfferingTypeEnum offeringType, IEnumerable<GroupMember> teachers, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "AddGroupOwners", cEnum.ActionType.Specialized_1);
            (DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForGroups).GroupOwnerAdd(sectionIds, offeringType, GroupOwnerXml(teachers), loggedInUserId, "");
        }

        public static List<GroupOwnerType> GetGroupOwnerType(int schoolId, cEnum.OfferingTypeEnum offeringType, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "GetGroupOwnerType", cEnum.ActionType.View);
            return cCBO.FillList<GroupOwnerType>((DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForGroups).GroupOwnerTypeGet(offeringType));
        }

        /// <summary>
        /// An owner with user 12, type 2 and head true gives &lt;Groupowners&gt;&lt;Groupowner
        /// user_id="12" type="2" head="1" /&gt;&lt;/Groupowners&gt;. An empty sequence gives
        /// &lt;Groupowners /&gt;.
        /// </summary>
        private static string GroupOwnerXml(IEnumerable<GroupMember> owners)
        {
            var ownersElement = new XElement("Groupowners");
            ownersElement.Add(owners.Select(GroupOwnerXmlItem));

            return ownersElement.ToString();
        }

        private static XElement GroupOwnerXmlItem(GroupMember owner)
        {
            var ownerElement = new XElement("Groupowner");
            // user_id is nullable here, so a null id is sent as 0.
            ownerElement.SetAttributeValue("user_id", owner.user_id ?? 0);
            ownerElement.SetAttributeValue("type", owner.OwnerType);
            ownerElement.SetAttributeValue("head", owner.IsHead ? 1 : 0);
            return ownerElement;
        }


        /// <summary>
        /// Update the roster members of the section: update/insert owners then update/insert members
        /// </summary>
        public static void RosterManagementSave(int schoolId
            , int sectionId
            , int lastModifyUserId
            , IEnumerable<RosterMember> users
            )
        {
            // The input is turned into a list once, so the two filters below don't enumerate the
            // caller's sequence twice.
            IList<RosterMember> userList = users as IList<RosterMember> ?? users.ToList();
            // Only a null OwnerType makes an entry a member. Any value, including 0, makes it an
            // owner.
            IEnumerable<RosterMember> members = userList.Where(u => u.OwnerType == null);
            IEnumerable<RosterMember> owners = userList.Where(u => u.OwnerType != null);

            ((IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId)).RosterManagementSave(
                sectionId
            , lastModifyUserId
            , RosterManagementOwnersSaveXml(owners)
            , RosterManagementMembersSaveXml(members) 
            );
        }

        /// <summary>
        /// Despite the parameter name, this receives the owner entries, each serialized by
        /// RosterManagementOwnerXmlItem.
        /// </summary>
        private static string RosterManagementOwnersSaveXml(IEnumerable<RosterMember> members)
        {
            var ownersElement = new XElement("owners");
            ownersElement.Add(members.Select(RosterManagementOwnerXmlItem));
            return ownersElement.ToString();
        }

        private static string RosterManagementMembersSaveXml(IEnumerable<RosterMember> members)
        {
            var membersElement = new XElement("members");
            membersElement.Add(members.Select(RosterManagementMemberXmlItem));
            return membersElement.ToString();
        }

        private static XElement RosterManagementOwnerXmlItem(RosterMember owner)
        {
            var ownerElement = new XElement("owner");
            ownerElement.SetAttributeValue("user_id", owner.UserId);
            ownerElement.SetAttributeValue("delete_ind", owner.DeleteInd ? 1 : 0);
            // A null or zero sort order leaves the attribute out, so sort_order appears only for
            // real positions.
            if (owner.SortOrder.HasValue && owner.SortOrder.Value != 0)
            {
                ownerElement.SetAttributeValue("sort_order", owner.SortOrder);
            }

            // head is always written: null or false give 0 and true gives 1.
            if (owner.Head.HasValue)
            {
                ownerElement.SetAttributeValue("head", owner.Head.Value ? 1 : 0);
            }
            else
            {
                ownerElement.SetAttributeValue("head", 0);
            }
            // An owner whose OwnerType is 0 still lands in the owners document, but without an
            // owner_type attribute.
            if (owner.OwnerType.HasValue && owner.OwnerType.Value != 0)
            {
                ownerElement.SetAttributeValue("owner_type", owner.OwnerType);
            }
            // role_id is added only when it is set and nonzero.
            if (owner.RoleId.HasValue && owner.RoleId.Value != 0)
            {
                ownerElement.SetAttributeValue("role_id", owner.RoleId);
            }
            return ownerElement;
        }

        private static XElement RosterManagementMemberXmlItem(RosterMember member)
        {
            var memberElement = new XElement("member");
            memberElement.SetAttributeValue("user_id", member.UserId);
            // The DateTime is written by LINQ to XML in its standard XML date-time text form.
            memberElement.SetAttributeValue("enroll_date", member.EnrollDate);
            memberElement.SetAttributeValue("delete_ind", member.DeleteInd ? 1 : 0);
            // The drop fields are written only for entries marked for deletion. Active members
            // carry only user_id, enroll_date and delete_ind.
            if (member.DeleteInd)
            {
                // A missing drop type is sent as 0.
                memberElement.SetAttributeValue("drop_type", member.DropType ?? 0);
                // SetAttributeValue with a null value adds no attribute, so a null comment leaves
                // drop_comment out.
                memberElement.SetAttributeValue("drop_comment", member.DropComment);
                // A missing drop date is sent as the default DateTime, the minimum value, not left
                // out.
                memberElement.SetAttributeValue("drop_date", member.DropDate ?? new DateTime());
            }

            return memberElement;
        }
    }

    /// <summary>
    /// One roster row as the caller gives it to RosterManagementSave. Whether OwnerType is null
    /// decides if it is saved as an owner or a member.
    /// </summary>
    public class RosterMember
    {
        public int UserId { get; set; }
        public int? SortOrder { get; set; }
        public DateTime EnrollDate { get; set; }
        /// <summary>
        /// Nullable, and a missing value is sent as head 0 for owners.
        /// </summary>
        public bool? Head { get; set; }
        public int? OwnerType { get; set; }
        public int? RoleId { get; set; }
        /// <summary>
        /// When true, the member document gets delete_ind 1 plus the drop fields below.
        /// </summary>
        public bool DeleteInd { get; set; }

        public int? DropType { get; set; }
        public string DropComment { get; set; }
        public DateTime? DropDate { get; set; }
    }
}
