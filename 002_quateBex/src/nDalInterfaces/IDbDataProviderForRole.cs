/*
 * Covers role lookups by user, a filtered role search, adding and removing members,
 * vendor-integration role lists, an audit list from a start date, and full role views.
 */
using System.Data;
using clBOI = quateBex.nBusObjInterfaces;

using clEnum;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForRole
    {
        IDataReader DirectoryRoleListGetByUserId(int UserId);
        IDataReader RoleListGetByUserId(int UserId);
        /// <summary>
        /// RoleID, UserID, ParentRoleId and RoleTypeID may each be null, while the three bools are
        /// always required. ActiveInd, IncludeSystemRoles and IncludePastRoles share a type, so
        /// their order is not checked.
        /// </summary>
        IDataReader RoleGet(int? RoleID,
                                     int? UserID,
                                     int? ParentRoleId,
                                     int? RoleTypeID,
                                     bool ActiveInd,
                                     bool IncludeSystemRoles,
                                     bool IncludePastRoles);
        /// <summary>
        /// Members are added in bulk from one XML string but removed one user at a time.
        /// </summary>
        void RoleMemberAdd(int RoleID, string memberXML, int ModifyUserID);
        void RoleMemberRemove(int RoleID, int UserID, int ModifyUserID);
        IDataReader RoleListVendorInstanceGet(int vendorId, cEnum.IntgIntegrationType integrationType);

        IDataReader RoleAuditList(int loggedInUserId, string roles,
            System.DateTime startDate);

        IDataReader RoleAll();
        IDataReader PersonasRoles(int UserId);
        DataSet RoleView();
    }
}
