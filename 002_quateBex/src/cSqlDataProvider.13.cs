/*
 * Reads and writes content-management records for announcements and their categories, photo
 * categories and albums, video categories, root content groups and form fields. Each method builds
 * one stored-procedure command on the shared _db object and runs it. Every command first gets
 * @school_id from SchoolId, so all reads and writes stay inside the current school without the
 * caller passing it. Results come back in one of three ways: an open IDataReader the caller must
 * read and dispose, a DataSet loaded fully in memory, or an Int32 read from an output parameter
 * after ExecuteNonQuery. The methods keep nothing between calls, so they can be called in any
 * order; related methods line up only through the procedure names and the fixed content ids they
 * share.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Web;

using Microsoft.Practices.EnterpriseLibrary.Data;

using quateBex.nBusObjInterfaces.nContent;
using quateBex.nBusObjInterfaces.nMedia;
using quateBex.nDalInterfaces;

using clEnum;



namespace quateBex
{
    /// <summary>
    /// A DAL Repository for a SQL DBMS
    /// </summary>
    public partial class cSqlDataProvider : nProvider.cSqlDataProviderBase
                                  , IDbDataProvider,
                                    #region Repo interfaces

                                    IDbDataProviderForAthletics,
                                    IDbDataProviderForAuthorization,
                                    IDbDataProviderForCalendar,
                                    IDbDataProviderForAddress,
                                    IDbDataProviderForEducation,
                                    IDbDataProviderForEmergencyContact,
                                    IDbDataProviderForMedia,
                                    IDbDataProviderForOccupation,
                                    IDbDataProviderForPhone,
                                    IDbDataProviderForRelationship,
                                    IDbDataProviderForRole,
                                    IDbDataProviderForSchoolInfo,
                                    IDbDataProviderForSecurity,
                                    IDbDataProviderForUser,
                                    IDbDataProviderForVendor,
                                    IDbDataProviderForCM,
                                    IDbDataProviderForCMPhoto,
                                    IDbDataProviderForAudio,
                                    IDbDataProviderForVideo,
                                    IDbDataProviderForPoll,
                                    IDbDataProviderForTrivia,
                                    IDbDataProviderForListManager,
                                    IDbDataProviderForPushpage,
                                    IDbDataProviderForStyle,
                                    IDbDataProviderForUserFiles,
                                    IDbDataProviderForGroups,
                                    IDbDataProviderForNotification,
                                    IDbDataProviderForSearch,
                                    IDbDataProviderForAssignment,
                                    IDbDataProviderForPortal,
                                    IDbDataProviderForPerformanceHistory,
                                    IDbDataProviderForMessagePodium,
                                    IDbDataProviderForMessage,
                                    IDbDataProviderForText,
                                    IDbDataProviderForNews,
                                    IDbDataProviderForEvents,
                                    IDbDataProviderForMobile,
                                    IDbDataProviderForSchedule,
                                    IDbDataProviderForAnnouncement,
                                    IDbDataProviderForFormsCommerce,
                                    IDbDataProviderForDirectory,
                                    IDbDataProviderForAttendance,
                                    IDbDataProviderForLink,
                                    IDbDataProviderForDownload,
                                    IDbDataProviderForImpersonate,
                                    IDbDataProviderForWhConsole,
                                    IDbDataProviderForP3Engine,
                                    IDbDataProviderForGradeBook,
                                    IDbDataProviderForReport,
                                    IDbDataProviderForDV,
                                    IDbDataProviderForAssignmentType,
                                    IDbDataProviderForGrading,
                                    IDbDataProviderForDataDirect,
                                    IDbDataProviderForSyllabus,
                                    IDbDataProviderForGradingRubric,
                                    IDbDataProviderForExpectations,
                                    IDbDataProviderForNewsComment,
                                    IDbDataProviderForTopic,
                                    IDbDataProviderForBroadcast,
                                    IDbDataProviderForOfficialNote,
                                    IDbDataProviderForWidget,
                                    IDbDataProviderForPageEngine,
                                    IDbDataProviderForDiscussion,
                                    IDbDataProviderForAdmissions,
                                    IDbDataProviderForRssReader,
                                    IDbDataProviderForGuidedTour,
                                    IDbDataProviderForOnlineSignup,
                                    IDbDataProviderForOnlineApplication,
                                    IDbDataProviderForList,
                                    IDbDataProviderForFaq,
                                    IDbDataProviderForOffer,
                                    IDbDataProviderForContent,
                                    IDbDataProviderForFormContentType,
                                    IDbDataProviderForAffinity,
                                    IDbDataProviderForAnnualFund,
                                    IDbDataProviderForBusinessIndex,
                                    IDbDataProviderForSchool,
                                    IDbDataProviderForResourceBoard,
                                    IDbDataProviderForEmergencyBulletin,
                                    IDbDataProviderForPlayingField,
                                    IDbDataProviderForMonitorTeam,
                                    IDbDataProviderForEnrollment,
                                    IDbDataProviderForIntermediateLM,
                                    IDbDataProviderForLearningProfile,
                                    IDbDataProviderForAssessment,
                                    IDbDataProviderForEnrollmentContract,
                                    IDbDataProviderForAward,
                                    IDbDataProviderForAdmissionsTest,
                                    IDbDataProviderForScheduleMaker,
                                    IDbDataProviderForDuplicateUsers,
                                    IDbDataProviderForLogging,
                                    IDbDataProviderForBulletinBoard,
                                    IDbDataProviderForAppTester,
                                    IDbDataProviderForAdmChecklist,
                                    IDbDataProviderForInquiry,
                                    IDbDataProviderForPeopleFinder,
                                    IDbDataProviderForAssignmentCenter,
                                    IDbDataProviderForGroupPageAccess,
                                    IDbDataProviderForScoreboardSettings,
                                    IDbDataProviderForTestScores,
                                    IDbDataProviderForInterests,
                                    IDbDataProviderForProspectChecklist,
                                    IDbDataProviderPreferenceSetting,
                                    IDbDataProviderForAdmProcessFile,
                                    IDbDataProviderForEEConnect,
                                    IDbDataProviderForAdmNeedsChecklist,
                                    IDbDataProviderForVenue,
                                    IDbDataProviderForSchoolForm,
                                    IDbDataProviderForMedical,
                                    IDbDataProviderForTransferSchool,
                                    IDbDataProviderForGoogleApi,
                                    IDbDataProviderForPersonnelTypes,
                                    IDbDataProviderForRegister,
                                    IDbDataProviderForDorm,
                                    IDbDataProviderForFinancials,
                                    IDbDataProviderForPaymentServices,
                                    IDbDataProviderForCustomFields,
                                    IDbDataProviderForLti,
                                    IDbDataProviderForConduct,
                                    IDbDataProviderForFilterableViews,
                                    IDbDataProviderForAdvisory,
                                    IDbDataProviderForConnectRE,
                                    IDbDataProviderForBackgroundJobs,
                                    IDbDataProviderForAdmProfileSettings,
                                    IDbDataProviderForSmartTuition,
                                    IDbDataProviderForSsatb
                                    #endregion
    {
        // --------------------------------------DO NOT REMOVE------------------------------------
        // ----------------------------------BEGIN REGION CMS ANNOUNCEMENTS-----------------------

        /// <summary>
        /// View an announcement category details
        /// </summary>
        /// <param name="categoryId">the identifier for the announcement category</param>
        /// <param name="contentId">The identifier of the type content for which the group applies</param>
        /// <returns>IDataReader of announcement category details</returns>
        public IDataReader AnnouncementCategoryDetailView(int categoryId, int contentId)
        {
            // The using block disposes the command when the method returns. The reader handed back
            // still holds the results, so the caller owns it and must close or dispose it to
            // release its connection.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_announcement_group_view"))
            {
                // School scope comes from SchoolId rather than an argument, so the same category
                // and content ids can return different rows for different schools.
                _db.AddInParameter(dbCommand,
                    "@school_id",
                    DbType.Int32, SchoolId);
                // The category id is sent as @group_id because announcement categories are stored
                // as groups. That is also why AnnouncementCategorySave reads category.group_id and
                // category.group_name.
                _db.AddInParameter(dbCommand,
                    "@group_id",
                    DbType.Int32,
                    categoryId);
                // The caller chooses the content id here. AnnouncementCategorySave and
                // AnnouncementCategoryDelete instead fix @content_id at 10 whatever the caller
                // holds.
                _db.AddInParameter(dbCommand,
                    "@content_id",
                    DbType.Int32,
                    contentId);
                // Nothing is read here; the caller walks the result set and decides what an empty
                // result means.
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Save an Announcement Category
        /// </summary>
        /// <param name="loggedInUserId">identifier for logged in user</param>
        /// <param name="category">Announcement Category object to be saved.</param>
        /// <returns>Identity key of saved entity.</returns>
        public Int32 AnnouncementCategorySave(Int32 loggedInUserId, IAnnouncementCategory category)
        {
            // Declared outside the using block so the output value can still be returned after the
            // command has been disposed.
            Int32 retValue;

            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_announcement_group_save"))
            {
                // --Required Fields
                _db.AddInParameter(dbCommand,
                    "@school_id",
                    DbType.Int32,
                    SchoolId);
                // Only a positive group_id is sent. When group_id is zero or negative, @group_id
                // is left off the command entirely rather than sent as zero. Example: group_id 0
                // sends no @group_id; group_id 42 sends 42.
                if (category.group_id > 0)
                { // required for Edit. Leave null if Adding
                    _db.AddInParameter(dbCommand,
                        "@group_id",
                        DbType.Int32,
                        category.group_id);
                }
                // The category's group_name is what the procedure receives as @description; there
                // is no separate description field on this path.
                _db.AddInParameter(dbCommand,
                    "@description",
                    DbType.String,
                    category.group_name);
                _db.AddInParameter(dbCommand,
                    "@used_in",
                    DbType.Int32,
                    category.UsedIn);
                _db.AddInParameter(dbCommand,
                    "@preview_url",
                    DbType.String,
                    category.PreviewUrl);
                // The push, public-group and RSS flags are read through .Value and sent as
                // Booleans, while IsPublic further down is sent as a 16-bit integer.
                _db.AddInParameter(dbCommand,
                    "@push_ind",
                    DbType.Boolean,
                    category.PushInd.Value);
                _db.AddInParameter(dbCommand,
                    "@public_group_ind",
                    DbType.Boolean,
                    category.PublicGroupInd.Value);
                // The acting user is recorded as @last_modify_user_id on every save, whether the
                // call adds or edits a category.
                _db.AddInParameter(dbCommand,
                    "@last_modify_user_id",
                    DbType.Int32,
                    loggedInUserId);
                // @is_public is declared as Int16, unlike the Boolean flags around it. Keep that
                // type in step with the procedure if IsPublic changes.
                _db.AddInParameter(dbCommand,
                    "@is_public",
                    DbType.Int16,
                    category.IsPublic);
                // Security roles travel as one XML string built by the caller, not as separate
                // parameters.
                _db.AddInParameter(dbCommand,
                    "@security_roles_xml",
                    DbType.String,
                    category.SecurityRolesXml);
                // Content id is fixed at 10 for every save, whatever the category object holds.
                // AnnouncementCategoryDelete sends the same 10, so the save and delete paths
                // address the same content id.
                _db.AddInParameter(dbCommand,
                    "@content_id",
                    DbType.Int32,
                    10);
                _db.AddInParameter(dbCommand,
                    "@rss_ind",
                    DbType.Boolean,
                    category.RssInd.Value);
                // The output parameter's size 4 matches the four-byte width of an Int32.
                _db.AddOutParameter(dbCommand,
                    "@return_id",
                    DbType.Int32,
                    4);
                // Output values are filled in only when execution finishes, so ExecuteNonQuery
                // must run before GetParameterValue is read.
                _db.ExecuteNonQuery(dbCommand);
                // If the procedure leaves @return_id unset, its value is DBNull. Convert.ToInt32
                // then throws InvalidCastException instead of returning 0.
                retValue = Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));
            }
            return retValue;
        }

        /// <summary>
        /// Delete an Announcement Category
        /// </summary>
        /// <param name="loggedInUserId">identifier for logged in user</param>
        /// <param name="categoryId">Identity key of announcement Category object to be deleted.</param>
        /// <param name="annXml">xml list of announcements to be deleted</param>
        /// <param name="fromApp">true if flag is set to 1 when announcement category delete is made from mobile app else 0.</param>
        public void AnnouncementCategoryDelete(Int32 loggedInUserId, Int32 categoryId, String annXml, Boolean fromApp)
        {
            // A single procedure call removes the category and handles the announcements listed in
            // annXml, so both happen in one round trip.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_announcement_group_delete"))
            {
                // --Required Fields
                _db.AddInParameter(dbCommand,
                    "@school_id",
                    DbType.Int32,
                    SchoolId);
                _db.AddInParameter(dbCommand,
                    "@group_id",
                    DbType.Int32,
                    categoryId);
                // Sent as DbType.Xml, unlike the other XML strings in this file, which go as
                // DbType.String. The text therefore reaches the server as an xml value rather than
                // plain text.
                _db.AddInParameter(dbCommand,
                    "@ann_xml",
                    DbType.Xml,
                    annXml);
                // Same fixed content id 10 as AnnouncementCategorySave, so a delete targets
                // categories written through that save.
                _db.AddInParameter(dbCommand,
                    "@content_id",
                    DbType.Int32,
                    10);
                // The deleting user goes as @last_modify_user_id, matching the save path.
                _db.AddInParameter(dbCommand,
                    "@last_modify_user_id",
                    DbType.Int32,
                    loggedInUserId);
                // Optional Fields
                _db.AddInParameter(dbCommand,
                    "@call_from_app",
                    DbType.Boolean,
                    fromApp);
                // Nothing is returned; a failure inside the procedure surfaces only as an
                // exception from ExecuteNonQuery.
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Get content management announcements
        /// </summary>
        /// <param name="loggedInUserId">Id of the user who is getting announcements</param>
        /// <param name="accessLevel">Access level of the group to filter announcements on</param>
        /// <param name="groupId">may have null value</param>
        /// <param name="contextLabelId">context label id is 4-district; 2-school; 1-ouyside of school</param>
        /// <param name="contextValue">school id</param>
        /// <returns>Dataset of announcements</returns>
        public DataSet AnnouncementManageGet(Int32 loggedInUserId, Int32 accessLevel, Int32 groupId, Int32 contextLabelId, Int32 contextValue)
        {
            // Shares dbo.cm_Announcement_view with AnnouncementEditGet. This call leaves out
            // @announcement_id and loads every result set into a DataSet, while the edit call adds
            // the id and streams through a reader.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_Announcement_view"))
            {
                _db.AddInParameter(dbCommand,
                    "@school_id",
                    DbType.Int32,
                    SchoolId);
                _db.AddInParameter(dbCommand,
                    "@user_id",
                    DbType.Int32,
                    loggedInUserId);
                // accessLevel is an Int32 argument but is declared as DbType.Byte, so callers
                // should keep it within 0 to 255, the range of that type.
                _db.AddInParameter(dbCommand,
                    "@access_level",
                    DbType.Byte,
                    accessLevel);
                // groupId is sent as given here. AnnouncementDelete and the photo methods instead
                // pass their optional values through cNull.GetNull.
                _db.AddInParameter(dbCommand,
                    "@group_id",
                    DbType.Int32,
                    groupId);
                _db.AddInParameter(dbCommand,
                    "@context_label_id",
                    DbType.Int32,
                    contextLabelId);
                _db.AddInParameter(dbCommand,
                    "@context_value",
                    DbType.Int32,
                    contextValue);
                // ExecuteDataSet reads all result sets before returning. The caller gets a
                // detached DataSet and has no reader or connection to release.
                return _db.ExecuteDataSet(dbCommand);
            }
        }

        /// <summary>
        /// Delete an announcement using announcement object
        /// </summary>
        /// <param name="loggedInUserId">Id of the user who is deleting the announcement</param>
        /// <param name="groupId">Grroup Id of the announcement</param>
        /// <param name="announcementId">Announcement id of the announcement to be deleted.</param>
        /// <param name="option">1 to delete announcements of the week; 0 to delete only one announcement</param>
        /// <param name="contextValue">school id</param>
        public void AnnouncementDelete(Int32 loggedInUserId, Int32 groupId, Int32 announcementId, Int32 option, Int32 contextValue)
        {
            // The delete is keyed by school, group and announcement id together, with option
            // deciding how far it reaches.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_announcement_delete"))
            {
                _db.AddInParameter(dbCommand,
                    "@school_id",
                    DbType.Int32,
                    SchoolId);
                _db.AddInParameter(dbCommand,
                    "@group_id",
                    DbType.Int32,
                    groupId);
                // The acting user goes as @edit_user_id here, not @last_modify_user_id as in the
                // other announcement writes.
                _db.AddInParameter(dbCommand,
                    "@edit_user_id",
                    DbType.Int32,
                    loggedInUserId);
                _db.AddInParameter(dbCommand,
                    "@id",
                    DbType.Int32,
                    announcementId);
                _db.AddInParameter(dbCommand,
                    "@option",
                    DbType.Int32,
                    option);
                // Only contextValue is wrapped in cNull.GetNull in this method; the group, user,
                // id and option values are sent as given.
                _db.AddInParameter(dbCommand,
                    "@context_value",
                    DbType.Int32,
                    cNull.GetNull(contextValue));
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Get an announcement
        /// </summary>
        /// <param name="loggedInUserId">Id of the user who is getting announcement</param> 
        /// <param name="accessLevel">Access level of the group to filter announcements on</param>
        /// <param name="groupId">may have null value</param>
        /// <param name="contextLabelId">context label id is 4-district; 2-school; 1-ouyside of school</param>
        /// <param name="contextValue">school id</param>
        /// <param name="announcementId">Id of the announcment</param>
        /// <returns>a single announcement for a user to edit with all of it's fields populated</returns>
        public IDataReader AnnouncementEditGet(Int32 loggedInUserId, Int32 accessLevel, Int32 groupId, Int32 contextLabelId, Int32 contextValue, Int32 announcementId)
        {
            // Same procedure and first six parameters as AnnouncementManageGet, plus
            // @announcement_id. When the procedure's parameters change, update both methods
            // together.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_Announcement_view"))
            {
                _db.AddInParameter(dbCommand,
                    "@school_id",
                    DbType.Int32,
                    SchoolId);
                _db.AddInParameter(dbCommand,
                    "@user_id",
                    DbType.Int32,
                    loggedInUserId);
                // Same byte-typed access level as in AnnouncementManageGet, so the same 0 to 255
                // range applies.
                _db.AddInParameter(dbCommand,
                    "@access_level",
                    DbType.Byte,
                    accessLevel);
                _db.AddInParameter(dbCommand,
                    "@group_id",
                    DbType.Int32,
                    groupId);
                _db.AddInParameter(dbCommand,
                    "@context_label_id",
                    DbType.Int32,
                    contextLabelId);
                _db.AddInParameter(dbCommand,
                    "@context_value",
                    DbType.Int32,
                    contextValue);
                _db.AddInParameter(dbCommand,
                    "@announcement_id",
                    DbType.Int32,
                    announcementId);
                // Returns a live reader over the result; the caller disposes it after reading the
                // announcement's fields.
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Create or update an announcement
        /// </summary>
        public void AnnouncementSave(Int32 loggedInUserId, String groupXML, IAnnouncement announcementObj)
        {
            // Unlike AnnouncementCategorySave, @id is always sent, even when it is zero, and no
            // key is read back. The caller cannot learn a new announcement's id from this call.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_announcement_new_save"))
            {
                _db.AddInParameter(dbCommand,
                    "@school_id",
                    DbType.Int32,
                    SchoolId);
                _db.AddInParameter(dbCommand,
                    "@id",
                    DbType.Int32,
                    announcementObj.announcement_id);
                // The selected groups arrive as an XML string built by the caller and are passed
                // through unchanged, typed as a string rather than xml.
                _db.AddInParameter(dbCommand,
                    "@select_groups_xml",
                    DbType.String,
                    groupXML);
                _db.AddInParameter(dbCommand,
                    "@headline",
                    DbType.String,
                    announcementObj.headline);
                _db.AddInParameter(dbCommand,
                    "@author",
                    DbType.String,
                    announcementObj.author);
                _db.AddInParameter(dbCommand,
                    "@description",
                    DbType.String,
                    announcementObj.description);
                _db.AddInParameter(dbCommand,
                    "@last_modify_user_id",
                    DbType.Int32,
                    loggedInUserId);
                // send_notification is passed straight through as a Boolean. Any notification that
                // follows comes from the procedure, not from this method.
                _db.AddInParameter(dbCommand,
                    "@send_notif",
                    DbType.Boolean,
                    announcementObj.send_notification);
                // ExecuteNonQuery returns no rows or output here, so success shows only as the
                // absence of an exception.
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // ----------------------------------END REGION CMS ANNOUNCEMENTS-----------------------
        // --------------------------------------DO NOT REMOVE------------------------------------

        #region CMS Photos

        /// <summary>
        /// Gets the photoes specified by an index and/or identity key.
        /// If either is null, no photos are returned.
        /// </summary>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <param name="albumId">The album id.</param>
        /// <param name="groupId">The group id.</param>
        /// <returns></returns>
        public IDataReader AlbumGetList(Int32 loggedInUserId, Int32 groupId, Int32 albumId)
        {
            // Callers pass groupId before albumId. They map to @photo_group_id and @photo_item_id
            // respectively.
            using (var cmd = _db.GetStoredProcCommand("dbo.ws_photo_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@photo_group_id", DbType.Int32, cNull.GetNull(groupId)); //nullable
                _db.AddInParameter(cmd, "@photo_item_id", DbType.Int32, cNull.GetNull(albumId)); //nullable

                // The reader stays open for the caller, who must dispose it to free the
                // connection.
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Retrieve an album log
        /// </summary>
        public IDataReader AlbumLogView(Int32 albumId)
        {
            // Only the school and album id are sent; the command carries no user id, unlike the
            // other photo reads.
            using (var cmd = _db.GetStoredProcCommand("dbo.vMediaAlbumLogView"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@album_id", DbType.Int32, albumId);
                return _db.ExecuteReader(cmd);
            }
        }



        /// <summary>
        /// Photo Category Get.
        /// </summary>
        public IDataReader PhotoCategoryGet(Int32 loggedInUserId, Int32? categoryId, String search, Int32? rowsPerPage, Int32? pageNumber)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ws_photo_group_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                // categoryId is Int32? and is always added, even without a value. Search and the
                // two paging values, by contrast, are left off the command when absent.
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, categoryId);
                // An empty search string is treated the same as null and sends no @cat_name.
                // Example: search "" sends nothing; search "Sports" sends @cat_name = "Sports".
                if (!String.IsNullOrEmpty(search))
                {
                    _db.AddInParameter(cmd, "@cat_name", DbType.String, search);
                }
                // The two paging values are checked separately, so a caller may send either one
                // alone. Example: rowsPerPage 20 with pageNumber null sends only @rows_per_page.
                if (rowsPerPage.HasValue)
                {
                    _db.AddInParameter(cmd, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                }
                if (pageNumber.HasValue)
                {
                    _db.AddInParameter(cmd, "@page_number", DbType.Int32, pageNumber.Value);
                }
                return _db.ExecuteReader(cmd);
            }
        }



        /// <summary>
        /// Photo Category Detail.
        /// </summary>
        public IDataReader PhotoCategoryDetail(Int32 loggedInUserId, Int32 categoryId)
        {
            // Reads one category through the shared dbo.cm_category_view. The fixed content id 31
            // is what separates this call from VideoCategoryDetail, which sends 167 to the same
            // procedure.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_category_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, 31);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, categoryId);
                return _db.ExecuteReader(cmd);
            }
        }



        /// <summary>
        /// Photo Category Create/Edit.  RETURN kEy
        /// </summary>
        public Int32 PhotoCategorySave(Int32 loggedInUserId, Int32 categoryId, IPhotoCategory category)
        {
            // Writes through the shared dbo.cm_category_save with the same content id 31 as
            // PhotoCategoryDetail and PhotoCategoryDelete. The category key comes from its own
            // argument rather than from the category object.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_category_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, 31);

                _db.AddInParameter(cmd, "@category_id", DbType.Int32, categoryId);

                _db.AddInParameter(cmd, "@short_description", DbType.String, category.category_name);
                _db.AddInParameter(cmd, "@brief_description_ind", DbType.Int32, 0); //N/A Albums
                // The indicator and size values below are copied from the category object as they
                // are; no range or consistency checks happen here.
                _db.AddInParameter(cmd, "@long_description_ind", DbType.Int32, category.categoryDescriptionsEnabled);
                _db.AddInParameter(cmd, "@feed_ind", DbType.Int32, 0); // Non existent field for photos
                // Heights, widths and the photo count are sent unchecked. A zero or negative value
                // reaches the procedure as given.
                _db.AddInParameter(cmd, "@max_photo", DbType.Int32, category.imageMax);
                _db.AddInParameter(cmd, "@thumb_ind", DbType.Int32, category.thumbEnabled);
                _db.AddInParameter(cmd, "@zoom_ind", DbType.Int32, category.zoomEnabled);
                _db.AddInParameter(cmd, "@standard_max_height", DbType.Int32, category.standardHeight);
                _db.AddInParameter(cmd, "@standard_max_width", DbType.Int32, category.standardWidth);
                _db.AddInParameter(cmd, "@zoom_max_height", DbType.Int32, category.zoomHeight);
                _db.AddInParameter(cmd, "@zoom_max_width", DbType.Int32, category.zoomWidth);
                _db.AddInParameter(cmd, "@thumb_max_height", DbType.Int32, category.thumbHeight);
                _db.AddInParameter(cmd, "@thumb_max_width", DbType.Int32, category.thumbWidth);
                _db.AddInParameter(cmd, "@photo_title_ind", DbType.Int32, category.imageTitlesEnabled);
                _db.AddInParameter(cmd, "@photo_caption_ind", DbType.Int32, category.imageCaptionsEnabled);
                _db.AddInParameter(cmd, "@photo_description_ind", DbType.Int32, category.imageDescriptionsEnabled);
                // @used_in is fixed at 2 for photo categories, while VideoCategorySave and
                // AnnouncementCategorySave take it from the category object.
                _db.AddInParameter(cmd, "@used_in", DbType.Int32, 2);
                // DBNull.Value is passed explicitly, so @preview_url is present on the command but
                // carries a null.
                _db.AddInParameter(cmd, "@preview_url", DbType.String, DBNull.Value);
                _db.AddInParameter(cmd, "@public_group_ind", DbType.Boolean, category.publicGroupInd);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@is_public", DbType.Int16, category.isPublic);
                _db.AddInParameter(cmd, "@security_roles_xml", DbType.String, category.securityRolesXml);
                // Same output pattern as AnnouncementCategorySave: size 4, read only after
                // execution.
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);
                // A DBNull output makes Convert.ToInt32 throw InvalidCastException rather than
                // return 0.
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
        }



        /// <summary>
        /// Photo Category Delete.
        /// </summary>
        public IDataReader PhotoCategoryDelete(Int32 loggedInUserId, Int32 categoryId, Int32 contentId)
        {
            // Shares dbo.cm_album_category_delete with VideoCategoryDelete. The two calls differ
            // only in the fixed content id, 31 here and 167 there.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_album_category_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, 31);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, categoryId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // Returns a reader even though this is a delete. The caller receives whatever rows
                // the procedure selects and must dispose the reader.
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Album Item Create(Add)/Edit(Save).  Both are handled by cm_album_save.
        /// </summary>
        public DataSet PhotoItemAdd(Int32 loggedInUserId, Int32 albumId, String albumTitle, String albumDescription, DateTime publishDate, DateTime purgeDate, String GroupXML, String photoXML)
        {
            // Albums are saved with the same content id 31 as the photo categories. Selected
            // categories travel in GroupXML and the photos in photoXML, both as caller-built
            // strings.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_album_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@album_id", DbType.Int32, albumId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, 31);
                _db.AddInParameter(cmd, "@select_groups_xml", DbType.String, GroupXML);
                _db.AddInParameter(cmd, "@brief_description", DbType.String, DBNull.Value); // N/A for Albums
                _db.AddInParameter(cmd, "@short_description", DbType.String, albumTitle);
                // albumDescription and, below, purgeDate go through cNull.GetNull, while
                // albumTitle and publishDate are sent as given.
                _db.AddInParameter(cmd, "@long_description", DbType.String, cNull.GetNull(albumDescription));
                _db.AddInParameter(cmd, "@file_xml", DbType.String, photoXML);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // publishDate is always sent as given.
                _db.AddInParameter(cmd, "@publish_date", DbType.DateTime, publishDate);
                _db.AddInParameter(cmd, "@expire_date", DbType.DateTime, cNull.GetNull(purgeDate));

                // The DataSet captures whatever result sets the procedure selects after saving,
                // loaded before the method returns.
                return _db.ExecuteDataSet(cmd);
            }
        }

        #endregion // CMS Photos

        #region General Content Management

        /// <summary>
        /// Get the Root Content Group
        /// </summary>
        public Int32 GetContentGroup(Int32 ContextLabelID, String ContentType)
        {
            // Resolves a group id from the school, a context label and a content type name, and
            // returns it through an output parameter rather than a result set.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_get_context_group"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, ContextLabelID);
                // ContentType goes through cNull.GetNull, while ContextLabelID is sent as given.
                _db.AddInParameter(cmd, "@content_type", DbType.String, cNull.GetNull(ContentType));
                // Declared with size 4 to match an Int32; filled only once ExecuteNonQuery
                // completes.
                _db.AddOutParameter(cmd, "@group_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);

                // The conversion runs after execution. A DBNull output throws InvalidCastException
                // instead of yielding 0.
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@group_id"));
            }
        }

        #endregion // General Content Management

        #region CMS Videos

        // Lists video categories through dbo.pm_get_pva, with the same optional name filter and
        // paging rules as PhotoCategoryGet: an empty search and missing paging values are not
        // sent.
        public IDataReader VideoCategoryList(Int32 loggedInUserId, String search, Int32? rowsPerPage, Int32? pageNumber)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pm_get_pva"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                if (!String.IsNullOrEmpty(search))
                {
                    _db.AddInParameter(cmd, "@cat_name", DbType.String, search);
                }
                if (rowsPerPage.HasValue)
                {
                    _db.AddInParameter(cmd, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                }
                if (pageNumber.HasValue)
                {
                    _db.AddInParameter(cmd, "@page_number", DbType.Int32, pageNumber.Value);
                }
                // The content id is given as the ContentEnum.Videos member rather than a literal,
                // while the detail, save and delete methods below send the literal 167. Parameters
                // are matched by name for stored procedures, so adding this one last is harmless.
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, (cEnum.ContentEnum.Videos));
                return _db.ExecuteReader(cmd);
            }
        }

        // Reads one video category through dbo.cm_category_view, the procedure PhotoCategoryDetail
        // calls with 31, here with the fixed content id 167.
        public IDataReader VideoCategoryDetail(Int32 loggedInUserId, Int32 categoryId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_category_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, 167);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, categoryId);
                return _db.ExecuteReader(cmd);

            }
        }

        // Saves through dbo.cm_category_save, as PhotoCategorySave does, and returns the key from
        // @return_id. Unlike the photo version, it takes @used_in from the category, sends 0 for
        // @max_photo and null size limits, and leaves out @brief_description_ind, @feed_ind,
        // @thumb_ind and @zoom_ind.
        public Int32 VideoCategorySave(Int32 loggedInUserId, Int32 categoryId, IVideoCategory category)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_category_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, 167);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, categoryId);
                _db.AddInParameter(cmd, "@short_description", DbType.String, category.group_name);
                _db.AddInParameter(cmd, "@long_description_ind", DbType.Int32, category.LongDescriptionInd);
                _db.AddInParameter(cmd, "@max_photo", DbType.Int32, 0);
                // Every size limit is sent as DBNull.Value, so nothing from the category object is
                // passed for dimensions.
                _db.AddInParameter(cmd, "@standard_max_height", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@standard_max_width", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@zoom_max_height", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@zoom_max_width", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@thumb_max_height", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@thumb_max_width", DbType.Int32, DBNull.Value);
                // The title, caption and description indicators reuse the procedure's photo-named
                // parameters for video categories.
                _db.AddInParameter(cmd, "@photo_title_ind", DbType.Int32, category.TitleInd);
                _db.AddInParameter(cmd, "@photo_caption_ind", DbType.Int32, category.CaptionInd);
                _db.AddInParameter(cmd, "@photo_description_ind", DbType.Int32, category.DescriptionInd);
                _db.AddInParameter(cmd, "@used_in", DbType.Int32, category.UsedIn);
                _db.AddInParameter(cmd, "@preview_url", DbType.String, DBNull.Value);
                _db.AddInParameter(cmd, "@public_group_ind", DbType.Boolean, category.PublicGroupInd);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@is_public", DbType.Int16, category.IsPublic);
                _db.AddInParameter(cmd, "@security_roles_xml", DbType.String, category.SecurityRolesXml);
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);
                // Same output handling as the other saves: a DBNull @return_id throws
                // InvalidCastException during conversion.
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
        }

        // Deletes through the same procedure as PhotoCategoryDelete, with 167 in place of 31. It
        // returns whatever the procedure selects as an open reader, which the caller must dispose.
        public IDataReader VideoCategoryDelete(Int32 loggedInUserId, Int32 categoryId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_album_category_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, 167);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, categoryId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(cmd);
            }
        }

        #endregion // CMS Videos

        #region Form Fields

        /// <summary>
        /// Get the fields and field rules for a specified form based off content type.
        /// </summary>
        public IDataReader FormFieldsGetPC(Int32 userId, Int32 formId, Boolean? queryType)
        {
            // Loads field definitions and their rules for one form within the current school.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_form_fields_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@form_id", DbType.Int32, formId);
                // A null queryType is sent as false, so null and false produce the same command.
                // The Boolean is declared with DbType.Int32.
                _db.AddInParameter(dbCommand, "@query_type", DbType.Int32, queryType ?? false);
                // The caller's user id goes as @viewer_id, the only user-related value sent with
                // the form request.
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, userId);
                // The reader may carry more than one result set, fields and rules; the caller
                // reads them in order and disposes the reader.
                return _db.ExecuteReader(dbCommand);
            }
        }

        #endregion
    }
}
