/*
 * Declares the user data calls. It covers detail and search, insert, update and delete, login info
 * and login devices, profile field and publish masks, published field views, enrollments,
 * cross-reference host ids, audit logs, starting pages, personas, and sync reads keyed by vendor,
 * integration type and API URL. Reads return IDataReader objects the caller must close, and a few
 * return DataSet. Many writes take an IUser or IUserExtended plus the modifying user's id.
 */
using System;
using System.Data;
using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex.nBusObjInterfaces.nSecurity;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using clEnum.cEnum;

namespace quateBex.nDalInterfaces
{
	/// <summary>
	/// User object datacalls
	/// </summary>
    public interface IDbDataProviderForUser
    {
        /// <summary>
        /// viewerID is nullable, so detail can be read with no viewer. hostID is a string passed
        /// alongside the int userID.
        /// </summary>
        IDataReader UserDetail(int userID, string hostID, int? viewerID);
        IDataReader WhUserDetail(int userID);
        /// <summary>
        /// Results are paged by StartPage and PageSize, and ModifiedDate is a non-nullable
        /// DateTime, so the caller must always pass one.
        /// </summary>
        IDataReader UserGet(string LastName, string FirstName, string middlename,
            string email, string maidenname, string nickname, string gradYear,
            System.DateTime ModifiedDate, int StartPage, int PageSize);
        /// <summary>
        /// The range is set by startUser and endUser rather than a page number. roleId is a string
        /// here, unlike the int roleId of UserGetLimited.
        /// </summary>
        IDataReader UserGetDirectory(int ploggedInUserId, string roleId, string LastName, string FirstName, string email,
            string maidenname, string gradYear, string endGradYear, int startUser, int endUser, bool usePublish);
        IDataReader UserSearch(string searchField, string searchValue, string roleId, int excludeUserId);
        int UserInsert(int modifyUserId, IUser user);
        int UserExtendedInsert(int modifyUserId, IUserExtended user);
        /// <summary>
        /// Every field is passed as a separate argument rather than as an IUser. listAsParent,
        /// parentalAccess and relationshipTypeId are nullable, so they can be left unset, and the
        /// call returns an int.
        /// </summary>
        int CreateUserAndRelationship(string firstName, string lastName, string userName, string middleName, string prefix,
            string suffix, string maidenName, string nickName, string email, string tempPassword, int relId, int? listAsParent,
            int? parentalAccess, int modifyUserId, int userId, int? relationshipTypeId);
        void UserUpdate(int modifyUserId, IUser user);
        void UserExendedUpdate(int modifyUserId, IUserExtended user);
        void UserDelete(int ModifyUserId, int UserId);
        IDataReader UserGetLimited(int roleId, bool byBaseRole, int pageNum, int pageSize);
        IDataReader LoginInfoGet(int userId);
        int LoginInfoSave(int modifyUserId, ILoginInfo loginInfo);
        DataSet ProfilePublishFieldListGet(int profPubMask);
        IDataReader ProfilePublishDefaultMasksGet(int roleID, int otherRoleID);
        void ProfilePublishDefaultMasksSave(int roleID, int otherRoleID, int userID, string publishFields, int action, int lastModify);
        IDataReader ProfileRelationshipMasksGet(int roleID, int role2ID);
        void ProfileFieldMasksSave(int roleID, string profileFields, string email, string region_ddlb, int lastModify);
        IDataReader ProfileFieldMasksGet(int roleID);
        void ProfileRelationshipMasksSave(int roleID, int otherRoleID, string profileFields, int restrictAll, int lastModify);
        /// <summary>
        /// Remove takes only the role pair and the modifying user, with no field list.
        /// </summary>
        void ProfileRelationshipMasksRemove(int roleID, int otherRoleID, int lastModify);
        /// <summary>
        /// Both admin checks return bool, and only this one takes a taskID.
        /// </summary>
        bool UserIsAdmin(int userID, int taskID);
        bool UserIsAdminInCategory(int userID);
        IDataReader ProfileUserFields(int userID, int showID);
        /// <summary>
        /// The published field reads share the userID and showID signature, and the Mentor and
        /// Mentee variants take the same arguments.
        /// </summary>
        IDataReader PublishedUserFields(int userID, int showID);
        IDataReader PublishedUserFieldsMentor(int userID, int showID);
        IDataReader PublishedUserFieldsMentee(int userID, int showID);
        IDataReader UserProfileFields(int userID);
        IDataReader PublishedUserRoleFields(int userID, int roleID);
        IDataReader UserDirectorySettingsView();
        IDataReader UserInternetGet(int UserID);
        IDataReader UserLanguagesGet(int userId);
        void UserEmailUpdate(IUser User);
        void EnrollTeacherInSchoolYear(int userId, string xmlString, int loggedInUserId);
        IDataReader EnrollmentsGetById(int userId);
        /// <summary>
        /// The year is chosen by a string label rather than an id, and currentEnrollment is a plain
        /// bool.
        /// </summary>
        IDataReader UserGroupChildrenGet(int userId, string schoolYearLabel, bool currentEnrollment);
        IDataReader XrefUserInfoView(int userId);
        void XrefUserInfoInsert(int userId, string hostId, int userTypeId);
        /// <summary>
        /// Update takes both the old and the new host id and user type, so the caller must still
        /// hold the old values.
        /// </summary>
        void XrefUserInfoUpdate(int userId, string hostId, string oldHostId, int userTypeId, int oldUserTypeId);
        void XrefUserInfoDelete(int userId, string hostId, int userTypeId);
        int UserSave(int modifyUserId, IUser user);
        /// <summary>
        /// This adds an updateSsn flag to the plain UserSave above and also returns an int.
        /// </summary>
        int UserMainSave(int modifyUserId, IUser user, bool updateSsn);
        void UserMiscSave(int modifyUserId, IUserExtended user);
        void UserParameterSave(int modifyUserId, IUserExtended user);
        void UserSchoolDefinedFieldSave(int modifyUserId, IUserExtended user);
        IDataReader CustomUserFieldLabelGet();
        /// <summary>
        /// startDate and endDate bound the log. downloadInd and handleInd are bool flags, and
        /// report is an int passed through.
        /// </summary>
        IDataReader UserAuditLogGet(string roleId, string baseRoleId, System.DateTime startDate, System.DateTime endDate,
            bool downloadInd, bool handleInd, int report);
        IDataReader UserPhotoSave(int userId, string photoXml);
        void PublishSettingsUpdate(string settingsXml);
        void PublishParamsSave(IPublishParam publishParam);
        IDataReader PublishParamsGet(int userId);
        IDataReader UserGetAllForRelationShipAdd(int loggedInUserId, string SearchValue, int SearchType);
        IDataReader UserGetByRole(string SearchValue, int SearchType, string SearchRoles, int GradYear);
        /// <summary>
        /// viewType, pfTaskId and pfRoleGroupId are nullable, so a view can be saved with only
        /// viewerId and pk.
        /// </summary>
        int UserViewedSave(int viewerId, int pk, int? viewType, int? pfTaskId, int? pfRoleGroupId);
        void UserMaintainGroups(int userId);
        IDataReader StartingPageUserListGet(int UserId);
        void StartingPageUserSave(int loggedInUserId, IStartingPageUser sp);
        /// <summary>
        /// newPersonaId is nullable, so null can be saved.
        /// </summary>
        void SaveDefaultPersonaId(int userId, int? newPersonaId);
        /// <summary>
        /// The sync reads share vendor, integration type and API URL. This one adds a date range,
        /// the full sync below takes a nullable marker, and the external lookup takes the external
        /// id string.
        /// </summary>
        IDataReader UserChangedGet(string roleId, string baseRoleId, DateTime startDate, DateTime endDate,
            IntgVendor vendor, IntgIntegrationType integrationType, string apiUrl);
        IDataReader UserFullSyncGet(string roleId, string baseRoleId, int? marker, IntgVendor vendor, IntgIntegrationType integrationType, string apiUrl);
        IDataReader UserByExternalIdGet(string externalUserId, IntgVendor vendor, IntgIntegrationType integrationType, string apiUrl);
        /// <summary>
        /// Returns a DataSet and, unlike the other sync reads, takes no API URL.
        /// </summary>
        DataSet UserCountGet(string baseRoleId, IntgVendor vendor, IntgIntegrationType integrationType);
        IDataReader UserLoginDeviceList(int userId);
        IDataReader UserLoginDeviceGet(int userId, int deviceId);
        /// <summary>
        /// Validates from the device key, OS, browser and IP address, with updateLastLogin passed
        /// as a flag alongside them.
        /// </summary>
        IDataReader UserLoginDeviceValidate(string deviceKey, string os, string browser, string ipAddress, bool updateLastLogin);
        /// <summary>
        /// Save returns an int, and delete needs both the user id and the device id.
        /// </summary>
        int UserLoginDeviceSave(int modifyUserId, IUserLoginDevice loginDevice);
        void UserLoginDeviceDelete(int modifyUserId, int userId, int deviceId);
        IDataReader AthleticsEnrollmentGetByUserId(int userId);
        IDataReader UserLinkedGet(IntgVendor vendor, IntgIntegrationType integrationType, string apiUrl);
    }
}
