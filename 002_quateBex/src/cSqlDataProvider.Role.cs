/*
 * Reads role lists and changes role membership through stored procedures scoped by `SchoolId`.
 * `RoleGet` exposes every filter of the `ws_roleget` query. `RoleListGetByUserId` calls the same
 * procedure with a fixed filter set for one user. The directory-access and vendor-role readers use
 * their own procedures. Readers returned here stay open after their command is disposed, so
 * callers must dispose them.
 */
using System;
using System.Data;
using System.Data.Common;
using clEnum;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace quateBex
{
    public partial class cSqlDataProvider
    {
        /// <summary>
        /// Returns directory-access rows for one user in the current school as an open reader.
        /// </summary>
        public IDataReader DirectoryRoleListGetByUserId(int UserId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_user_directory_access"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull(UserId));

                return _db.ExecuteReader(dbCommand);
            }
        }


        /// <summary>
        /// The integration type is cast to its underlying int before `cNull.GetNull`. The procedure
        /// therefore receives the numeric value of the `cEnum.IntgIntegrationType` member.
        /// </summary>
        public IDataReader RoleListVendorInstanceGet(int vendorId, cEnum.IntgIntegrationType integrationType)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.intg_vendor_roles_school_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, cNull.GetNull(vendorId));
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, cNull.GetNull((int)integrationType));
                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader RoleGet(int? RoleID, int? UserID, int? ParentRoleId, int? RoleTypeID, bool ActiveInd, bool IncludeSystemRoles, bool IncludePastRoles)
        {
                        using (DbCommand _dbcmd = _db.GetStoredProcCommand("dbo.ws_roleget"))
            {
                                    _db.AddInParameter(_dbcmd, "@role_id", DbType.Int32, cNull.GetNull((int?)RoleID));
                                    _db.AddInParameter(_dbcmd, "@school_id", DbType.Int32, SchoolId);
                                    _db.AddInParameter(_dbcmd, "@podium", DbType.Boolean, true);
                                    _db.AddInParameter(_dbcmd, "@user_id", DbType.Int32, cNull.GetNull((int?)UserID));
                                    _db.AddInParameter(_dbcmd, "@parent_role_id", DbType.Int32, cNull.GetNull((int?)ParentRoleId));
                                    _db.AddInParameter(_dbcmd, "@role_type_id", DbType.Int32, cNull.GetNull((int?)RoleTypeID));
                                    _db.AddInParameter(_dbcmd, "@active_ind", DbType.Boolean, ActiveInd);
                                    _db.AddInParameter(_dbcmd, "@include_system_roles", DbType.Boolean, IncludeSystemRoles);
                                    _db.AddInParameter(_dbcmd, "@include_past_roles", DbType.Boolean, IncludePastRoles);
                                    return _db.ExecuteReader(_dbcmd);
                                }
        }


        /// <summary>
        /// Calls the same procedure as `RoleGet` with fixed choices: no role, parent or type
        /// filter, active roles only, system roles included and past roles excluded. `UserId` is
        /// bound directly rather than through `cNull.GetNull`.
        /// </summary>
        public IDataReader RoleListGetByUserId(int UserId)
        {
            
                    using (DbCommand _dbcmd = _db.GetStoredProcCommand("dbo.ws_roleget"))
                    {
                                    // `DBNull.Value` is passed explicitly, so these parameters
                                    // reach the procedure as SQL NULL instead of being omitted.
                                    _db.AddInParameter(_dbcmd, "@role_id", DbType.Int32, DBNull.Value);
                                    _db.AddInParameter(_dbcmd, "@school_id", DbType.Int32, SchoolId);
                                    _db.AddInParameter(_dbcmd, "@podium", DbType.Boolean, true);
                                    _db.AddInParameter(_dbcmd, "@user_id", DbType.Int32, UserId);
                                    _db.AddInParameter(_dbcmd, "@parent_role_id", DbType.Int32, DBNull.Value);
                                    _db.AddInParameter(_dbcmd, "@role_type_id", DbType.Int32, DBNull.Value);
                                    _db.AddInParameter(_dbcmd, "@active_ind", DbType.Boolean, true);
                                    _db.AddInParameter(_dbcmd, "@include_system_roles", DbType.Boolean, true);
                                    _db.AddInParameter(_dbcmd, "@include_past_roles", DbType.Boolean, false);
                                    return _db.ExecuteReader(_dbcmd);
                                }
        }

        public void RoleMemberAdd(int RoleID, string memberXML, int ModifyUserID)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.app_role_member_save_single"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@role_id", DbType.Int32, cNull.GetNull(RoleID));
                _db.AddInParameter(dbCommand, "@member_xml", DbType.String, memberXML);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, ModifyUserID);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Removes one user from a role. `RoleID` passes through `cNull.GetNull`, while `UserID`
        /// and `ModifyUserID` are bound directly.
        /// </summary>
        public void RoleMemberRemove(int RoleID, int UserID, int ModifyUserID)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.app_role_member_remove"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@role_id", DbType.Int32, cNull.GetNull(RoleID));
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, UserID);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, ModifyUserID);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        public int StudentRegister(int ModifyUserId, nBusObjInterfaces.nUserManagement.IUserExtended user)
        {

            return 0;
        }
    }
}
