/*
 * Holds a family relationship between two users and the static calls that create, delete and list
 * such relationships through the school's database provider. Create and delete first pass an admin
 * check, unless the caller is the fixed external-system user id. They then validate both user ids
 * and the relationship type before calling the provider. The nested ByIds class supplies Match and
 * NotMatch predicates for filtering lists of relationships in memory, and the role-name text
 * properties are scrubbed as they are set.
 */
using System;
using System.Collections.Generic;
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
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces.nUserManagement;

namespace sellaRel.nUserManagement
{
    [DataContract]
    public class Relationship : BaseObj
    {
        /// <summary>
        /// A null constructor argument acts as a wildcard, and each user id may match either side
        /// of the relationship.
        /// </summary>
        public class ByIds
        {
            int? _userId1;
            int? _userId2;
            eUserRelationship? _relId;
            public ByIds()
            {
                // With no arguments every filter field stays null, so Match accepts every
                // relationship and NotMatch rejects every one.
                Match = new Predicate<Relationship>(_Match);
                NotMatch = new Predicate<Relationship>(_NotMatch);
            }
            public ByIds(int? userId1, int? userId2, eUserRelationship? rel_id)
            {
                Match = new Predicate<Relationship>(_Match);
                NotMatch = new Predicate<Relationship>(_NotMatch);
                _userId1 = userId1;
                _userId2 = userId2;
                _relId = rel_id;
            }
            public Predicate<Relationship> Match;
            /// <summary>
            /// Example: ByIds(5, null, null) matches a relationship with user_id1 7 and user_id2 5,
            /// because 5 equals user_id2; adding a second id of 7 still matches, since 7 equals
            /// user_id1.
            /// </summary>
            bool _Match(Relationship rel)
            {
                bool m = 
                    Convert.ToBoolean((_userId1 == null)
                    || _userId1.Equals(rel.user_id1) || _userId1.Equals(rel.user_id2));
                bool m2 = 
                    Convert.ToBoolean((_userId2 == null)
                    || _userId2.Equals(rel.user_id2) || _userId2.Equals(rel.user_id1));
                // The enum is compared by its integer value with rel_id. When _relId is set, a
                // relationship whose rel_id is null makes .Value throw InvalidOperationException.
                bool l = Convert.ToBoolean((_relId == null)
                    || Convert.ToInt32(_relId).Equals((int)rel.rel_id.Value));
                if (m && m2 && l)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            public Predicate<Relationship> NotMatch;
            bool _NotMatch(Relationship rel)
            {
                // Negates _Match, so the two predicates always give opposite answers for the same
                // relationship.
                return !_Match(rel);
            }
        }

        /// <summary>
        /// A caller passing this id as loggedInUserId skips the admin check in
        /// CreateUserRelationship and DeleteUserRelationship; any other caller must be an admin.
        /// </summary>
        public const int UserIdForExternalSystem = 100045;


        private string _short_description1;

        [DALColumn("short_description1"), DALColumn("short_description")]
        [DataMember(Name = "User1RoleName")]
        public string short_description1
        {
            get { return _short_description1; }
            set { _short_description1 = StringUtility.ScrubText(value); }
        }

        private string _short_description2;

        [DataMember(Name = "User2RoleName")]
        public string short_description2
        {
            get { return _short_description2; }
            set { _short_description2 = StringUtility.ScrubText(value); }
        }

        private byte? _rel_type_id;
        [WebApiNotExposed]
        [DataMember(Name = "RelationshipTypeId")]
        public byte? rel_type_id
        {
            get
            {
                return _rel_type_id;
            }
            set
            {
                _rel_type_id = value;
            }
        }

        private eUserRelationship _rel_type;
        [DataMember(Name = "Relationship")]
        public eUserRelationship rel_type
        {
            get { return _rel_type; }
            set { _rel_type = value; }
        }

        /// <summary>
        /// Nullable; ByIds matching and RelationshipExtendedSettingsSave read .Value from it and
        /// throw when it is null.
        /// </summary>
        private byte? _rel_id;

        [DataMember(Name = "RelationshipId")]
        public byte? rel_id
        {
            get { return _rel_id; }
            set { _rel_id = value; }
        }

        private bool? _parental_access;

        [WebApiNotExposed]
        [DALColumn("parental_access_ind")]
        [DataMember(Name = "ParentAccess")]
        public bool? give_parental_access
        {
            get { return _parental_access; }
            set { _parental_access = value; }
        }

        private bool? _list_as_parent;

        [DataMember(Name = "ListAsParent")]
        [WebApiNotExposed]
        public bool? list_as_parent
        {
            get { return _list_as_parent; }
            set { _list_as_parent = value; }
        }

        private int? _user_id1;

        [DataMember(Name = "User1Id")]
        public int? user_id1
        {
            get { return _user_id1; }
            set { _user_id1 = value; }
        }

        private int? _user_id2;

        [DataMember(Name = "User2Id")]
        public int? user_id2
        {
            get { return _user_id2; }
            set { _user_id2 = value; }
        }

        private static void ValidateUserRelationship(int userId1, int userId2, eUserRelationship relationshipType)
        {
            // Example: (5, 0, type) fails on userId2, and (5, 8, a relationship type at or below
            // zero) fails on relationshipType; all three failures throw PARAMETER_MISSING.
            if (userId1 < 1)
            {
                throw new cBLException("userId1 must be greater than zero.", ExceptionCode.PARAMETER_MISSING);
            }

            if (userId2 < 1)
            {
                throw new cBLException("userId2 must be greater than zero.", ExceptionCode.PARAMETER_MISSING);
            }

            if (relationshipType <= 0)
            {
                throw new cBLException("relationshipType must be set.", ExceptionCode.PARAMETER_MISSING);
            }
        }

        /// <summary>
        /// Create a relationship between two users, setting either user1 or user2, spouses, grandparents, or children.
        /// By default, checking the box to allow parents to view a user's payments will be enabled for personas of students when a relationship is 
        /// created on the parents side.
        /// Allow to list as a parent will always be checked by default when a non-student is created on another user's screen.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="userId1"></param>
        /// <param name="userId2"></param>
        /// <param name="relationshipType"></param>
        public static void CreateUserRelationship(int schoolId, int loggedInUserId, int userId1, int userId2, eUserRelationship relationshipType)
        {
            // Validating here, before the overload's admin check, makes bad ids fail with
            // PARAMETER_MISSING even for a non-admin caller. Flag 0 and null listAsParent and
            // grantParentalAccess are then passed on.
            ValidateUserRelationship(userId1, userId2, relationshipType);

            CreateUserRelationship(schoolId, loggedInUserId, userId1, userId2, relationshipType, 0, null, null);
        }

        /// <summary>
        /// Create a relationship between two users, setting either user1 or user2, spouses, grandparents, or children.
        /// By default, checking the box to allow parents to view a user's payments will be enabled for personas of students when a relationship is 
        /// created on the parents side.
        /// Allow to list as a parent will always be checked by default when a non-student is created on another user's screen.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="userId1"></param>
        /// <param name="userId2"></param>
        /// <param name="relationshipType"></param>
        /// <param name="listAsParent"></param>
        /// <param name="grantParentalAccess"></param>
        public static void CreateUserRelationship(int schoolId, int loggedInUserId, int userId1, int userId2,
            eUserRelationship relationshipType, int flag, bool? listAsParent, bool? grantParentalAccess)
        {
            // Only the external-system id bypasses AccessFuncs.UserIsAdminInCategory; any other
            // non-admin caller gets PERMISSION_ERROR before the inputs are checked.
            if (loggedInUserId != UserIdForExternalSystem)
            {
                var tmpIsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, loggedInUserId);
                if (!tmpIsAdmin)
                {
                    throw new cBLException("Not authorized.", ExceptionCode.PERMISSION_ERROR);
                }
            }

            ValidateUserRelationship(userId1, userId2, relationshipType);


            // flag, listAsParent and grantParentalAccess reach RelationshipCreate unchanged; null
            // flags are not defaulted here.
            DbProviderFactory.GetDbProvider(schoolId).RelationshipCreate(userId1, userId2, relationshipType, flag, listAsParent, grantParentalAccess);
        }

        /// <summary>
        /// Delete a relationship between two users, removing either user1 or user2, spouses, grandparents, or children.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="userId1"></param>
        /// <param name="userId2"></param>
        /// <param name="relationshipType">User relationship to remove; Parent, Spouse, GrandParent, or Child.</param>
        public static void DeleteUserRelationship(int schoolId, int loggedInUserId, int userId1, int userId2, eUserRelationship relationshipType)
        {
            // Same order as create: authorization first, then validation, then the provider delete
            // for the given pair and type.
            if (loggedInUserId != UserIdForExternalSystem)
            {
                var tmpIsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, loggedInUserId);
                if (!tmpIsAdmin)
                {
                    throw new cBLException("Not authorized.", ExceptionCode.PERMISSION_ERROR);
                }
            }


            ValidateUserRelationship(userId1, userId2, relationshipType);

            DbProviderFactory.GetDbProvider(schoolId).RelationshipDelete(userId1, userId2, relationshipType);
        }

        /// <summary>
        /// The method returns a list of a relationship.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <returns>List</returns>
        public static List<Relationship> RelationshipGet(int schoolId, int loggedInUserId)
        {
            List<Relationship> relationship = new List<Relationship>();
            // Fills every relationship the provider returns; no user filter or permission check is
            // applied in this overload.
            relationship = cCBO.FillList<Relationship>(DbProviderFactory.GetDbProvider(schoolId).RelationshipGet());
            return relationship;
        }

        /// <summary>
        /// GET User Relationship .
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="userId"></param>
        /// <param name="relId"></param>
        /// <param name="pager"></param>
        /// <returns></returns>
        public static ResultList<Relationship> RelationshipGet(int schoolId, int loggedInUserId, int? userId, int? relId, ResultPager pager)
        {

            // At least one filter must be positive. A null userId with relId 3 passes, while
            // userId 0 with a null relId throws GENERIC_ERROR.
            if (userId == null || userId < 1)
            {
                if (relId == null || relId < 1)
                {
                    throw new cBLException("User ID OR Relationship ID must be not null and greater than zero.",
                        ExceptionCode.GENERIC_ERROR);
                }
            }

            if (pager == null)
            {
                // When no pager is given, a default ResultPager(1000, 1, 1) supplies the PageIndex
                // and PageSize read below.
                pager = new ResultPager(1000, 1, 1);
            }

            // Both filters go to the provider as given, so a non-positive one is still sent
            // alongside the valid one.
            return

                cCBO.FillPagedList<Relationship>(
                    DbProviderFactory.GetDbProvider(schoolId).RelationshipGet(userId, relId, pager.PageIndex, pager.PageSize));

        }
    }
}
