/*
 * Reads a user's roles for one vendor integration from a school's database, after logging the
 * request and checking the user id. Each role carries a parent role and an external id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quateBex;
using clEnum;
using clEnum.cEnum;
using quateBex.nDalInterfaces;
using sellaRel.Integration.IntenalEApiApp;
using sellaRel.Integration.District;
using sellaRel.nBlExceptions;

namespace sellaRel.nVendor
{
    public class VendorRole: BaseObj
    {
        private int _user_id;
        private ParentRoleEnum _parent_role;
        private string _external_id;

        public int user_id { get { return _user_id; } set { _user_id = value; } }
        /// <summary>
        /// Backed by internal_id: an unset value reads as 0, and setting role_id sets internal_id.
        /// </summary>
        public int role_id { get { if (internal_id.HasValue) return internal_id.Value; else return 0; } set { internal_id = value; } }
        public ParentRoleEnum parent_role_id { get { return _parent_role; } set { _parent_role = value; } }
        public string external_id { get { return _external_id; } set { _external_id = value; } }

        /// <summary>
        /// The action is logged before the argument check, so a rejected call is still logged. A
        /// userId of 0 or less throws cBLException with InvalidInputAgrument, and a null reader
        /// yields null.
        /// </summary>
        public static List<VendorRole> VendorRolesUserGet(int schoolId, int modUserId, IntgVendor vendorId, int userId, IntgIntegrationType intgTypeId)
        {
            //Log Business Action
            quateBex.cLogger.LogBLAction(schoolId, modUserId, "VendorRolesUserGet", ActionType.Select);

            //Check Arguments
            if (!(userId > 0))
                throw new cBLException("userId must be greater than zero.", ExceptionCode.InvalidInputAgrument);
            IDataReader roles = quateBex.DbProviderFactory.GetDbProvider(schoolId).VendorRolesUserGet((int) vendorId, intgTypeId, userId);
            if (roles != null)
            {
                List<VendorRole> userRoles = cCBO.FillList<VendorRole>(roles);
                return userRoles;
            }
            return null;
        }
        
    }
}
