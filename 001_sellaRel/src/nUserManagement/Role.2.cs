using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using sellaRel.nBlExceptions;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;
using quateBex.nExceptions;
using clEnum;
using clEnum.Utility;

namespace sellaRel.nUserManagement
{
    [DataContract(Namespace = "")]
    public class Role : BaseObj
       
    {
        public Role()
        {
        }

        public Role(int roleId, string roleDescription)
        {
            role_id = roleId;
            role_description = roleDescription;
        }

        private string _role_description;
      
        private int _parent_role_id;
        private string _parent_role_description;
        private bool _active;
        private bool _enabled_in_podium;

        private string _persona_description;
        private int _PersonaId;

        [DALColumn("role_id")]
        [DALColumn("dd_id")]
        [DataMember(Name = "RoleId")]
        public int role_id
        {
            get
            {
                return internal_id.GetValueOrDefault(0);
            }
            set
            {
                internal_id = value;
            }
        }

        [DALColumn("role_description")]
        [DALColumn("short_description")]
        [DataMember(Name = "RoleName")]
        [DALColumn("role")]
        [DALColumn("dd_description")]
        public string role_description
        {
            get
            {
                return _role_description;
            }
            set
            {
                _role_description = StringUtility.ScrubText(value);
            }
        }
        [DALColumn("parent_role_id")]
        [DALColumn("base_role_id")]
       [DataMember(Name = "BaseRoleId")]
        public int base_role_id
        {
            get
            {
                return _parent_role_id;
            }
            set
            {
                _parent_role_id = value;
            }
        }

        [DataMember(Name = "BaseRoleName")]
        public string base_role_description
        {
            get
            {
                return _parent_role_description;
            }
            set
            {
                _parent_role_description = StringUtility.ScrubText(value);
            }
        }

        [DataMember(Name = "IsEnabled")]
        [DALColumn("role_active")]
        public bool enabled_in_podium
        {
            get
            {
                return _enabled_in_podium;
            }
            set
            {
                _enabled_in_podium = value;
            }
        }

        [DALColumn("persona_description")]
         [DataMember(Name = "PersonaDesc")]
        public string persona_description
        {
            get
            {
                return _persona_description;
            }
            set
            {
                _persona_description = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        [DALColumn("persona_id")]
        public int PersonaId
        {
            get
            {
                return _PersonaId;
            }
            set
            {
                _PersonaId = value;
            }
        }


        [DataMember]
        [DALColumn("active")]
        [WebApiNotExposed]
        public bool enabled_ind
        {
            get
            {
                return _active;
            }
            set
            {
                _active = value;
            }
        }

        [DataMember]
        public bool base_role_ind { get; set; }

        [WebApiNotExposed]
        [DALColumn("is_public")]
        public bool IsPublic { get; set; }

        [WebApiNotExposed]
        public string role_data { get; set; }

        [WebApiNotExposed]
        [DALColumn("hide")]
        [DataMember]
        public int Hide { get; set; }

        public static List<Role> RoleListGetByUserId(int schoolId, int userId)
        {
            cLogger.LogBLAction(schoolId, userId, "RoleListGetByUserId");
            if (userId < 1)
            {
                throw new cBLException("User ID must be not null and greater than zero.", ExceptionCode.MissingParams);
            }
            List<Role> list = FillList<Role>((DbProviderFactory.GetDbProvider(schoolId)).RoleListGetByUserId(userId));
            return list;
        }

        public static bool RoleIdInRoleList(int roleIdToCheck, IEnumerable<Role> roleList)
        {
            return roleList.Any(item => (item.role_id == roleIdToCheck) || (item.base_role_id == roleIdToCheck));
        }

        public static List<Role> DirectoryRoleListGetByUserId(int schoolId, int userId)
        {
            cLogger.LogBLAction(schoolId, userId, "DirectoryRoleListGetByUserId");
            if (userId < 1)
            {
                throw new cBLException("User ID must be not null and greater than zero.", ExceptionCode.MissingParams);
            }
            List<Role> roleList = FillList<Role>((DbProviderFactory.GetDbProvider(schoolId)).DirectoryRoleListGetByUserId(userId));
            roleList = RemoveConsecutiveDuplicateRoles(roleList, schoolId);
            return roleList;
        }

        /// <summary>
        /// Filters out roles whose role id repeats the role id directly before it, keeping the first
        /// instance of each run, and sets the school id on every role that is kept.
        /// </summary>
        private static List<Role> RemoveConsecutiveDuplicateRoles(List<Role> roleList, int schoolId)
        {
            List<Role> rolesFiltered = new List<Role>();
            int lastDetno = 0;
            foreach (Role r in roleList)
            {
                if (r.role_id == lastDetno)
                {
                    continue;
                }
                r.school_id = schoolId;
                rolesFiltered.Add(r);
                lastDetno = r.role_id;
            }
            return rolesFiltered;
        }

        /// <summary>
        /// Gets a role detail from the database.
        /// </summary>
        /// <param name="schoolId">The school ID is the ID of the school the role will be got.</param>
        /// <param name="roleId">The role ID is the role ID of the role record.</param>
        /// <returns>Returns the Role object.</returns>
        public static Role RoleDetail(int schoolId, int roleId)
        {
            cLogger.LogBLAction(schoolId, 0, "RoleDetail");
            return FillType<Role>((DbProviderFactory.GetDbProvider(schoolId)).RoleGet(roleId, null, null, null, true, true, true));
        }

        public static List<Role> RoleGet(int schoolId, int? userId)
        {
            cLogger.LogBLAction(schoolId, 0, "RoleGet");
            return FillList<Role>((DbProviderFactory.GetDbProvider(schoolId)).RoleGet(null, userId, null, null, true, true, true));
        }

        /// <summary>
        /// Gets a list of roles from the database.
        /// </summary>
        /// <param name="schoolId">The school ID is the ID of the school the roles will be got.</param>
        /// <param name="UserID">The user ID is the user ID of the user record.</param>
        /// <param name="ParentRoleId">The Parent role ID is the id of the parent role of user roles.</param>
        /// <param name="ActiveInd">If true gets active roles, otherwiese gets not active roles.</param>
        /// <param name="IncludeSystemRoles">If true includes system roles otherwise dose not include system roles.</param>
        /// <param name="IncludePastRoles">Gets the past roles.</param>
        /// <returns>Returns the list of Role object.</returns>
        public static List<Role> RoleGet(int schoolId, int? UserID, int? ParentRoleId, int? RoleTypeId, bool ActiveInd, bool IncludeSystemRoles, bool IncludePastRoles)
        {
            cLogger.LogBLAction(schoolId, 0, "RoleGet");
            if (UserID == null && ParentRoleId == null && RoleTypeId == null)
            {
                throw new cBLException("UserID or ParentRoleId or RoleTypeId must be present.", ExceptionCode.BadParams);
            }
            return FillList<Role>((DbProviderFactory.GetDbProvider(schoolId)).RoleGet(null, UserID, ParentRoleId, RoleTypeId, ActiveInd, IncludeSystemRoles, IncludePastRoles));

        }
        /// <summary>
        ///  Returns a list of roles by vendor instanceId
        /// </summary>
        public static List<Role> RoleListVendorInstanceGet(int schoolId, int vendorId, cEnum.IntgIntegrationType integrationType)
        {
            cLogger.LogBLAction(schoolId, 0, "RoleListVendorInstanceGet");
            return FillList<Role>((DbProviderFactory.GetDbProvider(schoolId)).RoleListVendorInstanceGet(vendorId, integrationType));
        }

        /// <summary>
        /// Gets a list of all the roles in the system.
        /// </summary>
        public static List<Role> RoleAll(int schoolId)
        {
            IDataReader reader = (DbProviderFactory.GetDbProvider(schoolId)).RoleAll();
            cList<Role> roleList = FillList<Role>(reader);
            return roleList;
        }

        public static List<Role> RoleView(int SchoolId)
        {
            return FillList<Role>((DbProviderFactory.GetDbProvider(SchoolId)).RoleView().CreateDataReader());
        }



        public class Factory : IBaseFactory<IBaseObj>
        {
            public IBaseObj getById(int SchoolId, int loggedInUserId, int objId, cEnum.eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                return RoleDetail(SchoolId, objId);
            }

            public IBaseObj getById(int SchoolId, int loggedInUserId, object objId, cEnum.eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                throw new NotSupportedException();
            }
        }
    }
}
