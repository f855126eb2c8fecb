/*
 * Covers roles: role lists for a user, a filtered role search, adding and removing members, roles
 * tied to a vendor integration, and audit reads.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using clEnum;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// Data Access Layer - IDbDataProviderForRole Interface
    /// 
    /// Programmer Notes : Data Access Layer - Interface to be used with the Provider Layer to wrap functionality of the BPProvider which uses the
    /// Enterprise Library 
    /// </summary>
    public interface IDbDataProviderForRole
    {
        IDataReader DirectoryRoleListGetByUserId(int UserId);
        IDataReader RoleListGetByUserId(int UserId);

        /// <summary>
        /// RoleID, UserID, ParentRoleId and RoleTypeID are nullable, so each of these filters can
        /// be left unset, while the three bools must always be given.
        /// </summary>
        IDataReader RoleGet(Int32? RoleID, Int32? UserID, Int32? ParentRoleId, Int32? RoleTypeID, Boolean ActiveInd,bool IncludeSystemRoles, bool IncludePastRoles);
        /// <summary>
        /// Members are added from one XML string, so a single call can add many, while removal
        /// takes one user at a time.
        /// </summary>
        void RoleMemberAdd(int RoleID, string memberXML, int ModifyUserID);
        void RoleMemberRemove(int RoleID, int UserID, int ModifyUserID);

        IDataReader RoleListVendorInstanceGet(int vendorId, cEnum.IntgIntegrationType integrationType);

        //Audit
        IDataReader RoleAuditList(int loggedInUserId, string roles, DateTime startDate);
        IDataReader RoleAll();
        /// <summary>
        /// Returns a DataSet, loaded and disconnected, unlike the reader from RoleAll.
        /// </summary>
        DataSet RoleView();
    }
}
