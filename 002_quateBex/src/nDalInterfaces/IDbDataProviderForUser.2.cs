/*
 * Gives users full read and write access across several areas: profile detail, directory search
 * and paging, inserts and saves, profile publish masks, admin checks, enrollments, host
 * cross-reference rows, audit logs, photos, starting pages, vendor sync queries and login devices.
 * Reads return live IDataReader objects that the caller owns and must dispose, with a few DataSet
 * exceptions that are already loaded. Writes generally take the acting user's id first and the
 * target object or id after it. Several areas split one user across calls, such as main, misc,
 * parameter and school-defined saves, so a full save means calling each one.
 */
using System;
using System.Data;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex.nBusObjInterfaces.nIntegration;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nSecurity;
using clEnum.cEnum;

namespace quateBex.nDalInterfaces
{
    #region DataProvdierInterface
    /// <summary>
    /// User data provider.  Manipulate user objects for CRUD operations.
    /// </summary>
    public interface IDbDataProviderForUser
    {
        // User Details
        IDataReader UserDetail(int userID, string hostID, int? viewerID);    
        /// <summary>
        /// Takes only the user id. UserDetail also takes hostID and a nullable viewerID.
        /// </summary>
        IDataReader WhUserDetail(int userID);

        // User Information
        IDataReader UserGet(string LastName, string FirstName, string middlename, string email, string maidenname, string nickname,
                            string gradYear, DateTime ModifiedDate, int StartPage, int PageSize);
        /// <summary>
        /// Unlike UserGet, which pages by StartPage and PageSize, the directory takes a startUser
        /// to endUser range, a string roleId and a usePublish switch.
        /// </summary>
        IDataReader UserGetDirectory(int ploggedInUserId, 
                             string   roleId,
                             string   LastName,
                             string   FirstName,
                             string   email,
                             string   maidenname,
                             string   gradYear,
                             string   endGradYear,
                             int startUser,
                             int endUser,
                             bool     usePublish);

        /// <summary>
        /// The field to search is given as a string, so the column is chosen at run time. Passing
        /// an unknown field name compiles without error.
        /// </summary>
        IDataReader UserSearch( string searchField, string searchValue, 
                                string roleId, int  excludeUserId);

        int UserInsert(int modifyUserId, IUser user);
        int UserExtendedInsert(int modifyUserId, IUserExtended user);
        /// <summary>
        /// Takes flat fields rather than an IUser. listAsParent, parentalAccess and
        /// relationshipTypeId are nullable, and userId is passed alongside modifyUserId.
        /// </summary>
        int CreateUserAndRelationship(    string firstName, string lastName, string userName
                                        , string middleName, string prefix, string suffix
                                        , string maidenName, string nickName, string email
                                        , string tempPassword, int relId, int? listAsParent
                                        , int? parentalAccess, int modifyUserId, int userId
                                        , int? relationshipTypeId );

        void UserUpdate(int modifyUserId, IUser user);

        void UserExendedUpdate(int modifyUserId, IUserExtended user);

        /// <summary>
        /// Both parameters are int and the acting user comes first. Swapping them still compiles.
        /// </summary>
        void UserDelete(int ModifyUserId, int UserId);



        /// <summary>
        /// Pages by pageNum and pageSize. byBaseRole switches how roleId is applied.
        /// </summary>
        IDataReader UserGetLimited(int roleId, bool byBaseRole, int pageNum, int pageSize);
        
        /// <summary>
        /// Returns a loaded DataSet for the given int mask.
        /// </summary>
        DataSet ProfilePublishFieldListGet(int profPubMask);

        IDataReader ProfilePublishDefaultMasksGet(int roleID, int otherRoleID);
        /// <summary>
        /// One call serves several operations chosen by the int action. Fields arrive as a string.
        /// </summary>
        void ProfilePublishDefaultMasksSave(int roleID, int otherRoleID, int userID, 
                    string publishFields, int action, int lastModify);

        IDataReader ProfileRelationshipMasksGet(int roleID, int role2ID);
        void ProfileFieldMasksSave(int roleID, string profileFields, string email, string region_ddlb, int lastModify);
        IDataReader ProfileFieldMasksGet(int roleID);
        /// <summary>
        /// restrictAll is an int, not a bool. Remove takes only the role pair and the modifier.
        /// </summary>
        void ProfileRelationshipMasksSave(int roleID, int otherRoleID, string profileFields, int restrictAll, int lastModify);
        void ProfileRelationshipMasksRemove(int roleID, int otherRoleID, int lastModify);

        /// <summary>
        /// Returns a bool directly, so no reader needs disposing.
        /// </summary>
        bool UserIsAdmin(       int userID, int taskID);
        bool UserIsAdminInCategory(int userID);

        /// <summary>
        /// Each of these field readers takes the subject userID and a second showID. The mentor and
        /// mentee variants share that shape.
        /// </summary>
        IDataReader ProfileUserFields(  int userID, int showID);

        IDataReader PublishedUserFields( int userID, int showID);
        IDataReader PublishedUserFieldsMentor(int userID, int showID);
        IDataReader PublishedUserFieldsMentee(int userID, int showID);

        IDataReader UserProfileFields(  int userID);

        IDataReader PublishedUserRoleFields(int userID, int roleID);

        IDataReader UserDirectorySettingsView();

        /// <summary>
        /// Parameters are capitalised here, unlike most calls in this interface.
        /// </summary>
        IDataReader UserInternetGet(int SchoolID, int UserID);
        void UserEmailUpdate(IUser User);

        /// <summary>
        /// Enrollment details for the school year arrive as one XML string.
        /// </summary>
        void EnrollTeacherInSchoolYear(int schoolId, int userId, string xmlString, int loggedInUserId);

        IDataReader EnrollmentsGetById(int schoolId, int userId);
        /// <summary>
        /// Enrollment is chosen by a schoolYearLabel string plus a currentEnrollment flag.
        /// </summary>
        IDataReader UserGroupChildrenGet(int userId, string schoolYearLabel, bool currentEnrollment);

        IDataReader XrefUserInfoView(int userId);
        void XrefUserInfoInsert(int userId, string hostId, int userTypeId);
        /// <summary>
        /// Takes both the old and new hostId and userTypeId, so the caller must keep the previous
        /// values to update a row.
        /// </summary>
        void XrefUserInfoUpdate(int userId, string hostId, string oldHostId, int userTypeId, int oldUserTypeId);
        /// <summary>
        /// Deletion needs the full userId, hostId and userTypeId triple.
        /// </summary>
        void XrefUserInfoDelete(int userId, string hostId, int userTypeId);
        
        // User Save
        int UserSave(int modifyUserId, IUser user);
        /// <summary>
        /// updateSsn decides whether this save also writes that field.
        /// </summary>
        int UserMainSave(int modifyUserId, IUser user, bool updateSsn);
        /// <summary>
        /// Misc, parameter and school-defined fields each have their own save, and all three take
        /// the same IUserExtended.
        /// </summary>
        void UserMiscSave(int modifyUserId, IUserExtended user);
        void UserParameterSave(int modifyUserId, IUserExtended user);
        void UserSchoolDefinedFieldSave(int modifyUserId, IUserExtended user);

        // User audit log
        IDataReader UserAuditLogGet(int schoolId, string roleId, string baseRoleId, DateTime startDate, DateTime endDate, bool downloadInd, bool handleInd, int report);


        // Custom User Defined Fields
        IDataReader CustomUserFieldLabelGet();

        // User Photo
        IDataReader UserPhotoSave(int schoolId, int userId, string photoXml);

        // User Publish
        void PublishSettingsUpdate(string settingsXml);
        /// <summary>
        /// Takes an IPublishParam object. The matching read is keyed only by userId.
        /// </summary>
        void PublishParamsSave(IPublishParam publishParam);
        IDataReader PublishParamsGet(int userId);

        /// <summary>
        /// SearchType is a plain int selecting how SearchValue is matched.
        /// </summary>
        IDataReader UserGetAllForRelationShipAdd(int loggedInUserId, string SearchValue, int SearchType);

        // Viewed
        int UserViewedSave(int schoolId, int viewerId, int pk, int? viewType, int? pfTaskId, int? pfRoleGroupId);

        /// <summary>
        /// Takes only the school and user ids and returns nothing.
        /// </summary>
        void UserMaintainGroups(int schoolId, int userId);

        // USER Starting Page
        IDataReader StartingPageUserListGet(int UserId);

        void StartingPageUserSave(int loggedInUserId, IStartingPageUser sp);
        /// <summary>
        /// newPersonaId is nullable.
        /// </summary>
        void SaveDefaultPersonaId(int schoolId, int userId, int? newPersonaId);

        // User Changed Get
        IDataReader UserChangedGet(string roleId, string baseRoleId, DateTime startDate, DateTime endDate, clEnum.cEnum.IntgVendor vendor, clEnum.cEnum.IntgIntegrationType integrationType, string apiUrl);

        // User Full Sync Get
        IDataReader UserFullSyncGet(string roleId, string baseRoleId, int? marker, clEnum.cEnum.IntgVendor vendor, clEnum.cEnum.IntgIntegrationType integrationType, string apiUrl);

        // User By ExternalId Get
        IDataReader UserByExternalIdGet(string externalUserId, clEnum.cEnum.IntgVendor vendor, clEnum.cEnum.IntgIntegrationType integrationType, string apiUrl);

        // User Count Get
        DataSet UserCountGet(string baseRoleId);

        // User Login Device
        IDataReader UserLoginDeviceList(int userId);
        /// <summary>
        /// A device is keyed by the userId and deviceId pair. Delete takes the same pair plus the
        /// modifier.
        /// </summary>
        IDataReader UserLoginDeviceGet(int userId, int deviceId);
        /// <summary>
        /// Looks up by device key, OS, browser and IP address. When updateLastLogin is true, the
        /// same call is also asked to record the login.
        /// </summary>
        IDataReader UserLoginDeviceValidate(string deviceKey, string os, string browser, string ipAddress, bool updateLastLogin);
        /// <summary>
        /// Takes the whole IUserLoginDevice and returns an int.
        /// </summary>
        int UserLoginDeviceSave(int modifyUserId, IUserLoginDevice loginDevice);
        void UserLoginDeviceDelete(int modifyUserId, int userId, int deviceId);

        IDataReader LoginInfoGet(int userId);

        int LoginInfoSave(int modifyUserId, ILoginInfo loginInfo);

        IDataReader UserInternetGet(int UserID);

        IDataReader UserLanguagesGet(int userId);

        void EnrollTeacherInSchoolYear(int userId, string xmlString, int loggedInUserId);

        IDataReader EnrollmentsGetById(int userId);

        /// <summary>
        /// startDate and endDate bound the log. downloadInd and handleInd are bool flags, and
        /// report is an int passed through.
        /// </summary>
        IDataReader UserAuditLogGet(string roleId, string baseRoleId, System.DateTime startDate, System.DateTime endDate,
            bool downloadInd, bool handleInd, int report);

        IDataReader UserPhotoSave(int userId, string photoXml);

        IDataReader UserGetByRole(string SearchValue, int SearchType, string SearchRoles, int GradYear);

        /// <summary>
        /// viewType, pfTaskId and pfRoleGroupId are nullable, so a view can be saved with only
        /// viewerId and pk.
        /// </summary>
        int UserViewedSave(int viewerId, int pk, int? viewType, int? pfTaskId, int? pfRoleGroupId);

        void UserMaintainGroups(int userId);

        /// <summary>
        /// newPersonaId is nullable, so null can be saved.
        /// </summary>
        void SaveDefaultPersonaId(int userId, int? newPersonaId);

        /// <summary>
        /// Returns a DataSet and, unlike the other sync reads, takes no API URL.
        /// </summary>
        DataSet UserCountGet(string baseRoleId, IntgVendor vendor, IntgIntegrationType integrationType);

        IDataReader AthleticsEnrollmentGetByUserId(int userId);

        IDataReader UserLinkedGet(IntgVendor vendor, IntgIntegrationType integrationType, string apiUrl);
    }

   #endregion
}
