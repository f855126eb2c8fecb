/*
 * Maps role rows to Role objects and offers static lookups by id, by user, by vendor instance and
 * for all roles. Each lookup reads through the school's database provider and fills the list with
 * cCBO. The nested Factory lets a generic object lookup fetch one role by integer id. The
 * directory lookup also drops consecutive repeats of a role id and stamps each kept role with the
 * school. role_id is stored in the inherited internal_id, and text properties are scrubbed on set.
 */
using sellaRel.nAuthorization;
using sellaRel.nBlExceptions;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces;
using clEnum.cEnum;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace sellaRel.nUserManagement
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class Role : BaseObj
    {
        public class Factory : IBaseFactory<IBaseObj>
        {
            public IBaseObj getById(int SchoolId, int loggedInUserId, int objId, eTypeOfPermission ePermission, List<string> requestedProperties) 
            {
                // Looks the role up through RoleDetail, which asks for active, system and past
                // roles.
                var obj = Role.RoleDetail(SchoolId, objId);

                return obj;
            }

            public IBaseObj getById(int SchoolId, int loggedInUserId, object objId, eTypeOfPermission ePermission, List<string> requestedProperties)
            {

                // A lookup by a non-integer id always throws NotSupportedException.
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Returns roles filtered by userId
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="userId">Must be greater than zero</param>
        /// <returns></returns>
        public static List<Role> RoleListGetByUserId(int schoolId, int userId)
        {
            // A userId below 1 throws GENERIC_ERROR before the provider is called.
            if (userId < 1)
            {
                throw new cBLException("User ID must be not null and greater than zero.",
                    ExceptionCode.GENERIC_ERROR);
            }

            List<Role> roleList = cCBO.FillList<Role>(DbProviderFactory.GetDbProvider(schoolId).RoleListGetByUserId(userId));

            return roleList;
        }

        /// <summary>
        /// Checks the rolelist for a given Id in role_id or base_role_id
        /// </summary>
        /// <param name="roleIdToCheck"></param>
        /// <param name="roleList"></param>
        /// <returns></returns>
        public static bool RoleIdInRoleList(Int32 roleIdToCheck, IEnumerable<Role> roleList)
        {
            // A role matches on its own id or on its base role id. Checking 4 against a role with
            // role_id 9 and base_role_id 4 returns true, and an empty list returns false.
            return roleList.Any(item => item.role_id == roleIdToCheck || item.base_role_id == roleIdToCheck);
        }

        public static List<Role> DirectoryRoleListGetByUserId(int schoolId, int userId)
        {
            if (userId < 1)
            {
                throw new cBLException("User ID must be not null and greater than zero.",
                    ExceptionCode.GENERIC_ERROR);
            }

            List<Role> roleList = cCBO.FillList<Role>(DbProviderFactory.GetDbProvider(schoolId).DirectoryRoleListGetByUserId(userId));

            // Duplicates are removed only when adjacent, so the provider's row order decides which
            // repeats collapse.
            roleList = RemoveConsecutiveDuplicateRoles(roleList, schoolId);

            return roleList;
        }

        private static List<Role> RemoveConsecutiveDuplicateRoles(List<Role> roleList, int schoolId)
        {
            // Keeps the first of each run of equal role_id values, so ids 3, 3, 5, 3 give 3, 5, 3.
            // currRoleId starts at 0, so a leading role whose role_id is 0 is also dropped.
            List<Role> returnList = new List<Role>();
            int currRoleId = 0;
            foreach (var role in roleList)
            {
                if (role.role_id != currRoleId)
                {
                    // school_id is set only on the roles kept.
                    role.school_id = schoolId;
                    returnList.Add(role);
                    currRoleId = role.role_id;
                }
            }
            return returnList;
        }

        /// <summary>
        /// This method returns a Role, given the unique ID.
        /// </summary>
        /// <returns></returns>
        public static Role RoleDetail(int schoolId, int roleId)
        {
            // The three trues fill ActiveInd, IncludeSystemRoles and IncludePastRoles, in the
            // argument order the seven-argument overload uses. FillType returns a single Role.
            return cCBO.FillType<Role>(DbProviderFactory.GetDbProvider(schoolId).RoleGet(roleId, null, null, null, true, true, true));
        }

        public static List<Role> RoleGet(int schoolId, int? userId = null)
        {
            // Unlike the seven-argument overload, a null userId is passed on without a check, with
            // all three flags true.
            return cCBO.FillList<Role>(DbProviderFactory.GetDbProvider(schoolId).RoleGet(null, userId, null, null, true, true, true));
        }

        public static List<Role> RoleGet(int schoolId, int? UserID, int? ParentRoleId, int? RoleTypeId, bool ActiveInd, bool IncludeSystemRoles, bool IncludePastRoles)
        {
            // At least one of UserID, ParentRoleId and RoleTypeId must be given, or
            // PARAMETER_MISSING is thrown.
            if ((UserID == null) && (ParentRoleId == null) && (RoleTypeId == null))
                throw new cBLException("UserID or ParentRoleId or RoleTypeId must be present.", ExceptionCode.PARAMETER_MISSING);

            return cCBO.FillList<Role>(DbProviderFactory.GetDbProvider(schoolId).RoleGet(null, UserID, ParentRoleId, RoleTypeId, ActiveInd, IncludeSystemRoles, IncludePastRoles));
        }

        /// <summary>
        /// Pass in a vendor id and get a list of roles that are used for this instance..
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="vendorId"></param>
        /// <returns></returns>
        public static List<Role> RoleListVendorInstanceGet(int schoolId, int vendorId, clEnum.cEnum.IntgIntegrationType integrationType)
        {
            List<Role> roleList = cCBO.FillList<Role>(DbProviderFactory.GetDbProvider(schoolId).RoleListVendorInstanceGet(vendorId, integrationType));

            return roleList;
        }

        /// <summary>
        /// Get all roles
        /// 
        /// </summary>
        /// <returns>List of the Roles.</returns>
        public static List<Role> RoleAll(int schoolId)
        {
            var dr = DbProviderFactory.GetDbProvider(schoolId).RoleAll();
            var roleXList = cCBO.FillList<Role>(dr);

            return roleXList;
        }

        public static List<Role> RoleView(int SchoolId)
        {
            var ds = DbProviderFactory.GetDbProvider(SchoolId).RoleView();
            // The provider returns a DataSet here, so it is turned into a reader for
            // cCBO.FillList.
            List<Role> myList = cCBO.FillList<Role>(ds.CreateDataReader());

            return myList;
        }

        public Role() { }
        public Role(int roleId, string roleDescription)
        {
            this.role_id = roleId;
            this.role_description = roleDescription;
        }

        private string _role_description;

        [DataMember(Name = "RoleId"), DALColumn("dd_id"), DALColumn("role_id")]
        public int role_id
        {
            // The id lives in the inherited internal_id. An unset id reads as 0, and setting
            // role_id always makes internal_id non-null.
            get { return this.internal_id.HasValue ? this.internal_id.GetValueOrDefault() : 0; }
            set { this.internal_id = value; }
        }

        
        [DALColumn("dd_description"), DALColumn("role_description"), DALColumn("short_description"), DALColumn("role")]
        [DataMember(Name = "RoleName")]
        public string role_description
        {
            get { return _role_description; }
            // Scrubbed on set, like base_role_description and persona_description.
            set { _role_description = StringUtility.ScrubText(value); }
        }

        private int _parent_role_id;

        [DataMember(Name = "BaseRoleId"), DALColumn("parent_role_id"), DALColumn("base_role_id")]
        public int base_role_id
        {
            // Backed by _parent_role_id, so base role and parent role are the same value.
            get { return _parent_role_id; }
            set { _parent_role_id = value; }
        }

        private string _parent_role_description;

        [DataMember(Name = "BaseRoleName")]
        public string base_role_description
        {
            get { return _parent_role_description; }
            set { _parent_role_description = StringUtility.ScrubText(value); }
        }

        private bool _active;

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("active")]
        public bool enabled_ind
        {
            get { return _active; }
            set { _active = value; }
        }

        private bool _enabled_in_podium;

        [DALColumn("role_active")]
        [DataMember(Name = "IsEnabled")]
        public bool enabled_in_podium
        {
            get { return _enabled_in_podium; }
            set { _enabled_in_podium = value; }
        }
        
        [DataMember]
        public bool base_role_ind
        {
            get;
            set;
        }


        private string _persona_description;

        [DALColumn("persona_description")]
        [DataMember(Name = "PersonaDesc")]
        public string persona_description
        {
            get { return _persona_description; }
            set { _persona_description = StringUtility.ScrubText(value); }
        }

        private int _PersonaId;

        [DataMember]
        [DALColumn("persona_id")]
        public int PersonaId
        {
            get { return _PersonaId; }
            set { _PersonaId = value; }
        }
        [DALColumn("persona_type")]
        [DataMember]
        public int PersonaType
        {
            get;
            set;
        }

        [WebApiNotExposed]
        [DALColumn("is_public")]
        public bool IsPublic { get; set; }

        [WebApiNotExposed]
        public string role_data { get; set; }


        [DALColumn("hide")]
        [DataMember]
        [WebApiNotExposed]
        public int Hide { get; set; }

    }
}
