/*
 * Holds one relationship between two users, plus the static operations that create, delete and
 * read such relationships for a school. Create and delete first require the caller to be an admin
 * in the school's category, unless the caller is the external-system id. They then validate the
 * ids and type and hand the work to the school's data provider. The nested ByIds filter builds
 * predicates for searching lists of relationships by user ids and relationship id.
 */
using System.Collections.Generic;
using quateBex;
using System;
using clEnum.cEnum;
using System.Runtime.Serialization;
using System.Web;
using quateBex.nDalInterfaces;
using sellaRel.nTools;

namespace sellaRel.nUserManagement
{
    [DataContract]
    public class Relationship : BaseObj
    {
        /// <summary>
        /// Filter for List&lt;Relationship&gt; searches. Each criterion left null matches anything,
        /// so the parameterless constructor yields a Match that accepts every relationship and a
        /// NotMatch that accepts none.
        /// </summary>
        public class ByIds
        {
            private int? _userId1;
            private int? _userId2;
            private eUserRelationship? _relId;

            public ByIds()
            {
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

            /// <summary>
            /// Public delegate field bound in both constructors to _Match, in the Predicate form
            /// that List.Find, FindAll and RemoveAll take.
            /// </summary>
            public Predicate<Relationship> Match;

            /// <summary>
            /// Users match on either side, so ByIds(5, 9, null) accepts a relationship with
            /// user_id1 9 and user_id2 5; with both ids set, both must appear. When a relationship
            /// id is given, it is compared with rel.rel_id, whose Value is read and so must be set.
            /// </summary>
            private bool _Match(Relationship rel)
            {
                bool retBool = Convert.ToBoolean(!(_userId1.HasValue) || (_userId1.Equals(rel.user_id1) || _userId1.Equals(rel.user_id2)));

                retBool = Convert.ToBoolean(retBool && (!(_userId2.HasValue) || (_userId2.Equals(rel.user_id2) || _userId2.Equals(rel.user_id1))));

                bool relMatch = Convert.ToBoolean(!(_relId.HasValue) || ((int)_relId.Value).Equals((int)rel.rel_id.Value));

                retBool = retBool && relMatch;

                return retBool;
            }

            public Predicate<Relationship> NotMatch;

            private bool _NotMatch(Relationship rel)
            {
                return !_Match(rel);
            }
        }

        /// <summary>
        /// Caller id that bypasses the admin check in create and delete. RelationshipExtended hides
        /// it with a constant of the same value, which its own methods compare against.
        /// </summary>
        public const int UserIdForExternalSystem = 100045;

        #region properties

        private string _short_description1;

        [DALColumn("short_description")]
        [DALColumn("short_description1")]
        [DataMember(Name = "User1RoleName")]
        public string short_description1
        {
            get
            {
                return _short_description1;
            }
            set
            {
                // Assigned text passes through ScrubText before storage, so reads return the
                // scrubbed form rather than the value set.
                _short_description1 = StringUtility.ScrubText(value);
            }
        }

        private string _short_description2;

        [DataMember(Name = "User2RoleName")]
        public string short_description2
        {
            get
            {
                return _short_description2;
            }
            set
            {
                // Scrubbed the same way as short_description1.
                _short_description2 = StringUtility.ScrubText(value);
            }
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
            get
            {
                return _rel_type;
            }
            set
            {
                _rel_type = value;
            }
        }

        /// <summary>
        /// Relationship id, separate from rel_type; ByIds compares against this value.
        /// </summary>
        private byte? _rel_id;

        [DataMember(Name = "RelationshipId")]
        public byte? rel_id
        {
            get
            {
                return _rel_id;
            }
            set
            {
                _rel_id = value;
            }
        }

        private bool? _parental_access;

        [DataMember(Name = "ParentAccess")]
        [WebApiNotExposed]
        [DALColumn("parental_access_ind")]
        public bool? give_parental_access
        {
            get { return _parental_access; }
            set { _parental_access = value; }
        }

        private bool? _list_as_parent;

        [WebApiNotExposed]
        [DataMember(Name = "ListAsParent")]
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

        #endregion

        #region crud

        /// <summary>
        /// Shared by both create overloads and by delete. Ids below 1, and relationship types with
        /// a value of 0 or less, are rejected with BAD_PARAMETER.
        /// </summary>
        private static void ValidateUserRelationship(int userId1, int userId2, eUserRelationship relationshipType)
        {
            if (userId1 < 1)
                throw new nBlExceptions.cBLException("userId1 must be greater than zero.", nBlExceptions.ExceptionCode.BAD_PARAMETER);

            if (userId2 < 1)
                throw new nBlExceptions.cBLException("userId2 must be greater than zero.", nBlExceptions.ExceptionCode.BAD_PARAMETER);

            if (relationshipType <= 0)
                throw new nBlExceptions.cBLException("relationshipType must be set.", nBlExceptions.ExceptionCode.BAD_PARAMETER);
        }

        /// <summary>
        /// Validates before delegating, so bad arguments fail with BAD_PARAMETER before the admin
        /// check runs. The delegate is called with flag 0 and both optional settings null.
        /// </summary>
        public static void CreateUserRelationship(int schoolId, int loggedInUserId, int userId1, int userId2, eUserRelationship relationshipType)
        {
            ValidateUserRelationship(userId1, userId2, relationshipType);

            CreateUserRelationship(schoolId, loggedInUserId, userId1, userId2, relationshipType, 0, null, null);
        }

        public static void CreateUserRelationship(int schoolId, int loggedInUserId, int userId1, int userId2, eUserRelationship relationshipType, int flag, bool? listAsParent, bool? grantParentalAccess)
        {
            // CreateUserRelationship has a special case in which the user ID that performs the special key will
            // skip the IsUserAdmin check.
            // The integration process uses this special user ID.
            // DO NOT CHANGE THIS USER ID!
            if (loggedInUserId != UserIdForExternalSystem)
            {
                bool isAdmin = nAuthorization.AccessFuncs.UserIsAdminInCategory(schoolId, loggedInUserId);
                if (!isAdmin)
                {
                    throw new nBlExceptions.cBLException("Not authorized.", nBlExceptions.ExceptionCode.INSUFFICIENT_CREDENTIALS);
                }
            }

            // Runs after authorization, so a non-admin caller gets INSUFFICIENT_CREDENTIALS even
            // when the arguments are also invalid.
            ValidateUserRelationship(userId1, userId2, relationshipType);

            ((IDbDataProviderForRelationship)DbProviderFactory.GetDbProvider(schoolId)).RelationshipCreate(userId1,
                                    userId2, relationshipType, flag, listAsParent, grantParentalAccess);
        }


        /// <summary>
        /// Follows the same order as the full create overload: the admin check unless the caller is
        /// the external-system id, then validation, then the provider delete keyed by both users
        /// and the type.
        /// </summary>
        public static void DeleteUserRelationship(int schoolId, int loggedInUserId, int userId1, int userId2, eUserRelationship relationshipType)
        {
            // DeleteUserRelationship has a special case in which the user ID that performs the special key will
            // skip the IsUserAdmin check.
            // The integration process uses this special user ID.
            // DO NOT CHANGE THIS USER ID!
            if (loggedInUserId != UserIdForExternalSystem)
            {
                bool isAdmin = nAuthorization.AccessFuncs.UserIsAdminInCategory(schoolId, loggedInUserId);
                if (!isAdmin)
                {
                    throw new nBlExceptions.cBLException("Not authorized.", nBlExceptions.ExceptionCode.INSUFFICIENT_CREDENTIALS);
                }
            }

            ValidateUserRelationship(userId1, userId2, relationshipType);

            ((IDbDataProviderForRelationship)DbProviderFactory.GetDbProvider(schoolId)).RelationshipDelete(userId1, userId2, relationshipType);
        }
        #endregion

        #region queries

        /// <summary>
        /// Calls the provider with no filter arguments and performs no admin check; only the action
        /// is logged.
        /// </summary>
        public static List<Relationship> RelationshipGet(int schoolId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "RelationshipGet()");

            var reader = ((IDbDataProviderForRelationship)DbProviderFactory.GetDbProvider(schoolId)).RelationshipGet();
            return cCBO.FillList<Relationship>(reader);
        }

        /// <summary>
        /// Pages through relationships for a user, a relationship id, or both.
        /// </summary>
        public static ResultList<Relationship> RelationshipGet(int schoolId, int loggedInUserId, int? userId, int? relId, ResultPager pager)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "RelationshipGet(user)");

            // Invalid argument validation.
            if ((userId == null || userId < 1) && (relId == null || relId < 1))
            {
                // Reached only when neither filter is 1 or more. For example, userId 0 with relId
                // null throws, while userId null with relId 3 passes.
                throw new nBlExceptions.cBLException("User ID OR Relationship ID must be not null and greater than zero.", nBlExceptions.ExceptionCode.NULL_PARAMETER_FOUND);
            }

            // A null pager is replaced by a default ResultPager built from fixed values; its
            // PageIndex and PageSize go to the provider.
            if (pager == null)
                pager = new ResultPager(1000, 1, 1);

            var reader = ((IDbDataProviderForRelationship)DbProviderFactory.GetDbProvider(schoolId)).RelationshipGet
                                                (userId, relId, pager.PageIndex, pager.PageSize);

            return cCBO.FillPagedList<Relationship>(reader);
        }

        #endregion
    }
}
