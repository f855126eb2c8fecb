/*
 * Runs announcement, photo album and video category reads and writes as stored procedure calls
 * through the shared _db object, and every call is scoped to this.SchoolId. Each method builds one
 * command with GetStoredProcCommand, adds named parameters, runs it and then returns one of four
 * things: an open IDataReader, a DataSet, an integer read from an output parameter, or nothing.
 * Returned readers are still open when they reach the caller, so the caller owns them and must
 * close them after reading. Some procedures serve more than one method: cm_category_view serves
 * both photo and video categories, which differ only in @content_id, and cm_Announcement_view
 * serves both the manage list and the single-announcement edit view.
 */
#region Imports
using Microsoft.Practices.EnterpriseLibrary.Data;
using clEnum;
using quateBex.nDalInterfaces;
using System.Data.Common;
using System.Data;
using System.Data.SqlTypes;
using System;

#endregion Imports

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProvider, IDbDataProviderForAthletics,
        IDbDataProviderForAuthorization, IDbDataProviderForCalendar, IDbDataProviderForAddress, IDbDataProviderForEducation,
        IDbDataProviderForEmergencyContact, IDbDataProviderForMedia, IDbDataProviderForOccupation, IDbDataProviderForPhone,
        IDbDataProviderForRelationship, IDbDataProviderForRole, IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity,
        IDbDataProviderForUser, IDbDataProviderForVendor, IDbDataProviderForCM, IDbDataProviderForCMPhoto, IDbDataProviderForAudio,
        IDbDataProviderForVideo, IDbDataProviderForPoll, IDbDataProviderForTrivia, IDbDataProviderForListManager, IDbDataProviderForPushpage,
        IDbDataProviderForStyle, IDbDataProviderForUserFiles, IDbDataProviderForGroups, IDbDataProviderForNotification, IDbDataProviderForSearch,
        IDbDataProviderForAssignment, IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory, IDbDataProviderForMessagePodium,
        IDbDataProviderForMessage, IDbDataProviderForText, IDbDataProviderForNews, IDbDataProviderForEvents, IDbDataProviderForMobile,
        IDbDataProviderForSchedule, IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory, 
        IDbDataProviderForAttendance, IDbDataProviderForLink, IDbDataProviderForDownload, IDbDataProviderForImpersonate, 
        IDbDataProviderForWhConsole, IDbDataProviderForP3Engine, IDbDataProviderForGradeBook, IDbDataProviderForReport, 
        IDbDataProviderForDV, IDbDataProviderForAssignmentType, IDbDataProviderForGrading, IDbDataProviderForDataDirect,
        IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric, IDbDataProviderForExpectations,
        IDbDataProviderForNewsComment, IDbDataProviderForTopic, IDbDataProviderForBroadcast, IDbDataProviderForOfficialNote,
        IDbDataProviderForWidget, IDbDataProviderForPageEngine, IDbDataProviderForDiscussion, IDbDataProviderForAdmissions, IDbDataProviderForRssReader,
        IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup,
        IDbDataProviderForOnlineApplication, IDbDataProviderForList, IDbDataProviderForFaq, IDbDataProviderForOffer, IDbDataProviderForContent,
        IDbDataProviderForFormContentType, IDbDataProviderForAffinity, IDbDataProviderForAnnualFund, IDbDataProviderForBusinessIndex,
        IDbDataProviderForSchool, IDbDataProviderForResourceBoard,
        IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam, IDbDataProviderForEnrollment,
        IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile, IDbDataProviderForAssessnent, IDbDataProviderForEnrollmentContract,
        IDbDataProviderForAward, IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker, IDbDataProviderForDuplicateUsers,
        IDbDataProviderForLogging, IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester, IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry, IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter,
        IDbDataProviderForGroupPageAccess, IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores, IDbDataProviderForInterests, IDbDataProviderForProspectChecklist,
        IDbDataProviderPreferenceSetting, IDbDataProviderForAdmProcessFile, IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue,
        IDbDataProviderForSchoolForm, IDbDataProviderForMedical, IDbDataProviderForTransferSchool
    {
        #region Announcement
        // Public entry for the announcement item list. It forwards every argument unchanged and
        // fixes the procedure name to dbo.vAnnouncement, so all parameter building lives in the
        // private routine below.
        public IDataReader AnnouncementItemList(int loggedInUserId, clEnum.cEnum.AssociationEnum associationId, string includeGroups, bool? showAllUserGroups, int primaryKey, string groupTypes, bool? onlyShowPublic, int itemCount)
        {
            return this.InternalAnnouncementItemList(loggedInUserId, associationId, includeGroups, showAllUserGroups, primaryKey, groupTypes, onlyShowPublic, itemCount, /*spName*/ "dbo.vAnnouncement");
        }

        /// <summary>
        /// Gets the Announcement Items
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="associationId"></param>
        /// <param name="includeGroups"></param>
        /// <param name="showAllUserGroups"></param>
        /// <param name="primaryKey"></param>
        /// <param name="groupTypes"></param>
        /// <param name="onlyShowPublic"></param>
        /// <param name="itemCount"></param>
        /// <returns></returns>
        private IDataReader InternalAnnouncementItemList(int loggedInUserId, clEnum.cEnum.AssociationEnum associationId, string includeGroups, bool? showAllUserGroups, int primaryKey, string groupTypes, bool? onlyShowPublic, int itemCount, string spName)
        {
            // spName is run with stored-procedure command type. The using block disposes the
            // command on return, while the reader it produced goes back to the caller open.
            using (var command = _db.GetStoredProcCommand(spName))
            {
                _db.AddInParameter(command, "@school_id", System.Data.DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@user_id", System.Data.DbType.Int32, loggedInUserId);
                // The association enum goes in as its underlying number under an Int32 parameter.
                _db.AddInParameter(command, "@association_id", System.Data.DbType.Int32, associationId);
                // primaryKey, includeGroups, showAllUserGroups and groupTypes all pass through
                // cNull.GetNull before being sent, while the user id and item count go in exactly
                // as given.
                _db.AddInParameter(command, "@pk", System.Data.DbType.Int32, cNull.GetNull(primaryKey));
                _db.AddInParameter(command, "@include_groups", System.Data.DbType.String, cNull.GetNull(includeGroups));
                _db.AddInParameter(command, "@all_users_groups", System.Data.DbType.Boolean, cNull.GetNull(showAllUserGroups));
                _db.AddInParameter(command, "@group_types", System.Data.DbType.String, cNull.GetNull(groupTypes));
                // A null onlyShowPublic is sent as false, so the procedure always gets a definite
                // flag. For example, null becomes false and true stays true, which means null and
                // false ask for the same thing.
                _db.AddInParameter(command, "@onlyShowPublic", System.Data.DbType.Boolean, onlyShowPublic ?? false);
                // itemCount is sent with no range check, so whatever limit applies is decided by
                // the procedure.
                _db.AddInParameter(command, "@num_items", System.Data.DbType.Int32, itemCount);
                return _db.ExecuteReader(command);
            }
        }

        // Paged, searchable category list. Each optional argument is added only when supplied, so
        // an omitted one reaches the procedure as no parameter at all, and the procedure's own
        // declared default then applies.
        public IDataReader AnnouncementCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            using (var command = _db.GetStoredProcCommand("dbo.pm_get_announcements"))
            {
                _db.AddInParameter(command, "@school_id", System.Data.DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@user_id", System.Data.DbType.Int32, loggedInUserId);
                // An empty search counts the same as null: search "" sends no @cat_name.
                if (!string.IsNullOrEmpty(search))
                {
                    _db.AddInParameter(command, "@cat_name", System.Data.DbType.String, search);
                }
                // rowsPerPage and pageNumber are checked separately, so one can be sent without
                // the other. For example, rowsPerPage 20 with pageNumber null sends only
                // @rows_per_page.
                if (rowsPerPage != null)
                {
                    _db.AddInParameter(command, "@rows_per_page", System.Data.DbType.Int32, rowsPerPage.Value);
                }
                if (pageNumber != null)
                {
                    _db.AddInParameter(command, "@page_number", System.Data.DbType.Int32, pageNumber.Value);
                }
                return _db.ExecuteReader(command);
            }
        }

        // Takes loggedInUserId but sends only the school id, so every user of the same school gets
        // the same result.
        public IDataReader AnnouncementCategoryPageContentGroupList(int loggedInUserId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.ffp_announcementpagecontentgroup_get"))
            {
                _db.AddInParameter(command, "@school_id", System.Data.DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(command);
            }
        }

        // categoryXml is typed as Xml, so it must hold text the server accepts as XML. The dates
        // bound the content that is returned.
        public IDataReader AnnouncementItemPageContentList(int loggedInUserId, string categoryXml, DateTime startDate, DateTime endDate)
        {
            using (var command = _db.GetStoredProcCommand("dbo.ffp_announcementcategorypagecontent_get"))
            {
                _db.AddInParameter(command, "@school_id", System.Data.DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@category_id", System.Data.DbType.Xml, categoryXml);
                // DateTime.MinValue is taken to mean "no start date", and SqlDateTime.MinValue,
                // the lowest value SQL datetime accepts, is sent in its place, which leaves the
                // range open at its lower end.
                if (startDate == DateTime.MinValue)
                {
                    _db.AddInParameter(command, "@sdate", System.Data.DbType.Date, SqlDateTime.MinValue);
                }
                else
                {
                    _db.AddInParameter(command, "@sdate", System.Data.DbType.Date, startDate);
                }
                
                // endDate gets no such substitution, so callers must pass a real end date.
                _db.AddInParameter(command, "@edate", System.Data.DbType.Date, endDate);
                return _db.ExecuteReader(command);
            }
        }

        // Reads one announcement's detail by its id within the current school. The user id is
        // accepted but not sent.
        public IDataReader AnnouncementGet(int loggedInUserId, int announcementId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.cm_announcement_view_detail"))
            {
                _db.AddInParameter(command, "@school_id", System.Data.DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@announcement_id", System.Data.DbType.Int32, announcementId);
                return _db.ExecuteReader(command);
            }
        }

        // Podium announcement list: @podium is always true here. groundId is the group filter and
        // goes through cNull.GetNull. Both dates are sent as given, with none of the MinValue
        // handling used in AnnouncementItemPageContentList.
        public IDataReader AnnouncementItemListAll(int loggedInUserId, string groundId, DateTime startDate, DateTime endDate)
        {
            using (var command = _db.GetStoredProcCommand("dbo.ws_announcementsget"))
            {
                _db.AddInParameter(command, "@school_id", System.Data.DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@podium", System.Data.DbType.Boolean, true);
                _db.AddInParameter(command, "@group_id", System.Data.DbType.String, cNull.GetNull(groundId));
                _db.AddInParameter(command, "@sdate", System.Data.DbType.Date, startDate);
                _db.AddInParameter(command, "@edate", System.Data.DbType.Date, endDate);
                return _db.ExecuteReader(command);
            }
        }

        // Podium category list. This procedure takes @schoolid without the underscore the other
        // calls use, so the name must stay exactly as written to bind.
        public IDataReader AnnouncementCategoryListAll(int loggedInUserId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.ws_announcementsgroupget"))
            {
                _db.AddInParameter(command, "@schoolid", System.Data.DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@podium", System.Data.DbType.Boolean, true);
                return _db.ExecuteReader(command);
            }
        }

        // Detail of one announcement category. Both the category id and the content id come from
        // the caller instead of a fixed enum value.
        public IDataReader AnnouncementCategoryDetailView(int categoryId, int contentId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.cm_announcement_group_view"))
            {
                _db.AddInParameter(command, "@school_id", System.Data.DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@group_id", System.Data.DbType.Int32, categoryId);
                _db.AddInParameter(command, "@content_id", System.Data.DbType.Int32, contentId);
                return _db.ExecuteReader(command);
            }
        }

        // Writes an announcement category and returns the integer the procedure puts in
        // @return_id, which the caller receives as the saved category's id.
        public int AnnouncementCategorySave(int loggedInUserId, quateBex.nBusObjInterfaces.nContent.IAnnouncementCategory category)
        {
            using (var command = _db.GetStoredProcCommand("dbo.cm_announcement_group_save"))
            {
                _db.AddInParameter(command, "@school_id", System.Data.DbType.Int32, this.SchoolId);
                // @group_id is sent only when group_id is positive. For a category whose group_id
                // is 0 or less, the parameter is left off and the procedure's default applies.
                if (category.group_id > 0)
                {
                    _db.AddInParameter(command, "@group_id", System.Data.DbType.Int32, category.group_id);
                }
                _db.AddInParameter(command, "@description", System.Data.DbType.String, category.group_name);
                _db.AddInParameter(command, "@used_in", System.Data.DbType.Int32, category.UsedIn);
                _db.AddInParameter(command, "@preview_url", System.Data.DbType.String, category.PreviewUrl);
                // PushInd, PublicGroupInd and RssInd are read with .Value, so each must be set. If
                // any is null, an InvalidOperationException is thrown here, before the command
                // runs.
                _db.AddInParameter(command, "@push_ind", System.Data.DbType.Boolean, category.PushInd.Value);
                _db.AddInParameter(command, "@public_group_ind", System.Data.DbType.Boolean, category.PublicGroupInd.Value);
                _db.AddInParameter(command, "@last_modify_user_id", System.Data.DbType.Int32, loggedInUserId);
                _db.AddInParameter(command, "@is_public", System.Data.DbType.Int16, category.IsPublic);
                _db.AddInParameter(command, "@security_roles_xml", System.Data.DbType.String, category.SecurityRolesXml);
                // The content id is always ANNOUNCEMENT_GROUP, which ties the saved row to the
                // announcement category content type. AnnouncementCategoryDelete uses the same
                // value.
                _db.AddInParameter(command, "@content_id", System.Data.DbType.Int32, (int)clEnum.cEnum.ContentEnum.ANNOUNCEMENT_GROUP);
                _db.AddInParameter(command, "@rss_ind", System.Data.DbType.Boolean, category.RssInd.Value);
                // @return_id is a 4-byte output parameter read back after ExecuteNonQuery. If the
                // procedure leaves it DBNull, Convert.ToInt32 throws instead of returning a
                // number.
                _db.AddOutParameter(command, "@return_id", System.Data.DbType.Int32, 4);
                _db.ExecuteNonQuery(command);
                return Convert.ToInt32(_db.GetParameterValue(command, "@return_id"));
            }
        }

        // Deletes an announcement category. annXml is typed as Xml and must be valid XML, and
        // fromApp is passed through as @call_from_app.
        public void AnnouncementCategoryDelete(int loggedInUserId, int categoryId, string annXml, bool fromApp)
        {
            using (var command = _db.GetStoredProcCommand("dbo.cm_announcement_group_delete"))
            {
                _db.AddInParameter(command, "@school_id", System.Data.DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@group_id", System.Data.DbType.Int32, categoryId);
                _db.AddInParameter(command, "@ann_xml", System.Data.DbType.Xml, annXml);
                _db.AddInParameter(command, "@content_id", System.Data.DbType.Int32, (int)clEnum.cEnum.ContentEnum.ANNOUNCEMENT_GROUP);
                _db.AddInParameter(command, "@last_modify_user_id", System.Data.DbType.Int32, loggedInUserId);
                _db.AddInParameter(command, "@call_from_app", System.Data.DbType.Boolean, fromApp);
                _db.ExecuteNonQuery(command);
            }
        }
        // Returns every result set cm_Announcement_view yields as a DataSet. AnnouncementEditGet
        // calls the same procedure with @announcement_id added and returns a reader instead.
        public DataSet AnnouncementManageGet(int loggedInUserId, int accessLevel, int groupId, int contextLabelId, int contextValue)
        {
            using (var command = _db.GetStoredProcCommand("dbo.cm_Announcement_view"))
            {
                _db.AddInParameter(command, "@school_id", System.Data.DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@user_id", System.Data.DbType.Int32, loggedInUserId);
                // accessLevel is sent as a Byte, so it must lie between 0 and 255 for the value to
                // fit.
                _db.AddInParameter(command, "@access_level", System.Data.DbType.Byte, accessLevel);
                _db.AddInParameter(command, "@group_id", System.Data.DbType.Int32, groupId);
                _db.AddInParameter(command, "@context_label_id", System.Data.DbType.Int32, contextLabelId);
                _db.AddInParameter(command, "@context_value", System.Data.DbType.Int32, contextValue);
                return _db.ExecuteDataSet(command);
            }
        }

        // Deletes an announcement. option is passed through untouched, and contextValue goes
        // through cNull.GetNull while the group and announcement ids are sent raw.
        public void AnnouncementDelete(int loggedInUserId, int groupId, int announcementId, int option, int contextValue)
        {
            using (var command = _db.GetStoredProcCommand("dbo.cm_announcement_delete"))
            {
                _db.AddInParameter(command, "@school_id", System.Data.DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@group_id", System.Data.DbType.Int32, groupId);
                _db.AddInParameter(command, "@edit_user_id", System.Data.DbType.Int32, loggedInUserId);
                _db.AddInParameter(command, "@id", System.Data.DbType.Int32, announcementId);
                _db.AddInParameter(command, "@option", System.Data.DbType.Int32, option);
                _db.AddInParameter(command, "@context_value", System.Data.DbType.Int32, cNull.GetNull(contextValue));
                _db.ExecuteNonQuery(command);
            }
        }

        // Same parameter set as AnnouncementManageGet plus @announcement_id, and accessLevel again
        // must fit in a Byte.
        public IDataReader AnnouncementEditGet(int loggedInUserId, int accessLevel, int groupId, int contextLabelId, int contextValue, int announcementId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.cm_Announcement_view"))
            {
                _db.AddInParameter(command, "@school_id", System.Data.DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@user_id", System.Data.DbType.Int32, loggedInUserId);
                _db.AddInParameter(command, "@access_level", System.Data.DbType.Byte, accessLevel);
                _db.AddInParameter(command, "@group_id", System.Data.DbType.Int32, groupId);
                _db.AddInParameter(command, "@context_label_id", System.Data.DbType.Int32, contextLabelId);
                _db.AddInParameter(command, "@context_value", System.Data.DbType.Int32, contextValue);
                _db.AddInParameter(command, "@announcement_id", System.Data.DbType.Int32, announcementId);
                return _db.ExecuteReader(command);
            }
        }

        // Saves an announcement and its group assignments. It returns nothing, so a caller cannot
        // learn the stored id from this call.
        public void AnnouncementSave(int loggedInUserId, string groupXML, quateBex.nBusObjInterfaces.nContent.IAnnouncement announcementObj)
        {
            using (var command = _db.GetStoredProcCommand("dbo.cm_announcement_new_save"))
            {
                _db.AddInParameter(command, "@school_id", System.Data.DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@id", System.Data.DbType.Int32, announcementObj.announcement_id);
                // The group list is sent as a String here, although the category delete sends its
                // XML typed as Xml.
                _db.AddInParameter(command, "@select_groups_xml", System.Data.DbType.String, groupXML);
                _db.AddInParameter(command, "@headline", System.Data.DbType.String, announcementObj.headline);
                _db.AddInParameter(command, "@author", System.Data.DbType.String, announcementObj.author);
                _db.AddInParameter(command, "@description", System.Data.DbType.String, announcementObj.description);
                _db.AddInParameter(command, "@last_modify_user_id", System.Data.DbType.Int32, loggedInUserId);
                // send_notification goes straight to @send_notif, so the flag on the object is the
                // one the procedure receives.
                _db.AddInParameter(command, "@send_notif", System.Data.DbType.Boolean, announcementObj.send_notification);
                _db.ExecuteNonQuery(command);
            }
        }
        #endregion

        #region Album/Photo Gallery

        // Reads photo albums for the current user. groupId and albumId both pass through
        // cNull.GetNull before being sent.
        public IDataReader AlbumGetList(int loggedInUserId, int groupId, int albumId) {
            using (var command = _db.GetStoredProcCommand("dbo.ws_photo_view")) {
                _db.AddInParameter(command, "@school_id", System.Data.DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@user_id", System.Data.DbType.Int32, loggedInUserId);
                _db.AddInParameter(command, "@photo_group_id", System.Data.DbType.Int32, cNull.GetNull(groupId));
                _db.AddInParameter(command, "@photo_item_id", System.Data.DbType.Int32, cNull.GetNull(albumId));
                return _db.ExecuteReader(command);
            }
        }

        // Unlike search and paging, @group_id is always added and carries categoryId exactly as
        // passed, including null.
        public IDataReader PhotoCategoryGet(int loggedInUserId, int? categoryId, string search, int? rowsPerPage, int? pageNumber) {
            using (var command = _db.GetStoredProcCommand("dbo.ws_photo_group_view")) {
                _db.AddInParameter(command, "@school_id", System.Data.DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@user_id", System.Data.DbType.Int32, loggedInUserId);
                _db.AddInParameter(command, "@group_id", System.Data.DbType.Int32, categoryId);
                // The same rule as the announcement list applies: empty or null search sends no
                // @cat_name, and each paging value is sent only when it has one.
                if(!string.IsNullOrEmpty(search)) {
                    _db.AddInParameter(command, "@cat_name", System.Data.DbType.String, search);
                }
                if(rowsPerPage != null) {
                    _db.AddInParameter(command, "@rows_per_page", System.Data.DbType.Int32, rowsPerPage.Value);
                }
                if(pageNumber != null) {
                    _db.AddInParameter(command, "@page_number", System.Data.DbType.Int32, pageNumber.Value);
                }
                return _db.ExecuteReader(command);
            }
        }

        // Shares cm_category_view with VideoCategoryDetail. The only difference is @content_id,
        // which is MEDIA_CATEGORY here.
        public IDataReader PhotoCategoryDetail(int loggedInUserId, int categoryId) {
            using (var command = _db.GetStoredProcCommand("dbo.cm_category_view")) {
                _db.AddInParameter(command, "@school_id", System.Data.DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@content_id", System.Data.DbType.Int32, (int)clEnum.cEnum.ContentEnum.MEDIA_CATEGORY);
                _db.AddInParameter(command, "@category_id", System.Data.DbType.Int32, categoryId);
                return _db.ExecuteReader(command);
            }
        }

        // Writes a photo category and returns the id from @return_id. The target id comes from the
        // categoryId argument, not from the category object, and is always sent.
        public int PhotoCategorySave(int loggedInUserId, int categoryId, quateBex.nBusObjInterfaces.nMedia.IPhotoCategory category) {
            using (var command = _db.GetStoredProcCommand("dbo.cm_category_save")) {
                _db.AddInParameter(command, "@school_id", System.Data.DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@content_id", System.Data.DbType.Int32, (int)clEnum.cEnum.ContentEnum.MEDIA_CATEGORY);
                _db.AddInParameter(command, "@category_id", System.Data.DbType.Int32, categoryId);
                _db.AddInParameter(command, "@short_description", System.Data.DbType.String, category.category_name);
                // @brief_description_ind and @feed_ind are fixed at 0, @used_in at 2 and
                // @preview_url at DBNull. None of these can be changed through the category
                // object.
                _db.AddInParameter(command, "@brief_description_ind", System.Data.DbType.Int32, 0);
                // The remaining indicators and size limits map one to one from the category
                // object, and all are sent as Int32.
                _db.AddInParameter(command, "@long_description_ind", System.Data.DbType.Int32, category.categoryDescriptionsEnabled);
                _db.AddInParameter(command, "@feed_ind", System.Data.DbType.Int32, 0);
                _db.AddInParameter(command, "@max_photo", System.Data.DbType.Int32, category.imageMax);
                _db.AddInParameter(command, "@thumb_ind", System.Data.DbType.Int32, category.thumbEnabled);
                _db.AddInParameter(command, "@zoom_ind", System.Data.DbType.Int32, category.zoomEnabled);
                // Standard, zoom and thumbnail sizes are each sent as a height and width pair, so
                // every pair must be filled on the object.
                _db.AddInParameter(command, "@standard_max_height", System.Data.DbType.Int32, category.standardHeight);
                _db.AddInParameter(command, "@standard_max_width", System.Data.DbType.Int32, category.standardWidth); 
                _db.AddInParameter(command, "@zoom_max_height", System.Data.DbType.Int32, category.zoomHeight);
                _db.AddInParameter(command, "@zoom_max_width", System.Data.DbType.Int32, category.zoomWidth);
                _db.AddInParameter(command, "@thumb_max_height", System.Data.DbType.Int32, category.thumbHeight);
                _db.AddInParameter(command, "@thumb_max_width", System.Data.DbType.Int32, category.thumbWidth);
                _db.AddInParameter(command, "@photo_title_ind", System.Data.DbType.Int32, category.imageTitlesEnabled);
                _db.AddInParameter(command, "@photo_caption_ind", System.Data.DbType.Int32, category.imageCaptionsEnabled);
                _db.AddInParameter(command, "@photo_description_ind", System.Data.DbType.Int32, category.imageDescriptionsEnabled);
                _db.AddInParameter(command, "@used_in", System.Data.DbType.Int32, 2);
                _db.AddInParameter(command, "@preview_url", System.Data.DbType.String, DBNull.Value);
                // publicGroupInd is passed as it stands, with no .Value read, unlike the nullable
                // flags in AnnouncementCategorySave.
                _db.AddInParameter(command, "@public_group_ind", System.Data.DbType.Boolean, category.publicGroupInd);
                _db.AddInParameter(command, "@last_modify_user_id", System.Data.DbType.Int32, loggedInUserId);
                _db.AddInParameter(command, "@is_public", System.Data.DbType.Int16, category.isPublic);
                _db.AddInParameter(command, "@security_roles_xml", System.Data.DbType.String, category.securityRolesXml);
                // The output id is read back after the command runs, and a DBNull value would make
                // Convert.ToInt32 throw.
                _db.AddOutParameter(command, "@return_id", System.Data.DbType.Int32, 4);
                _db.ExecuteNonQuery(command);
                return Convert.ToInt32(_db.GetParameterValue(command, "@return_id"));
            }
        }

        // Deletes a photo category with @content_id fixed to MEDIA_CATEGORY, and returns an open
        // reader that the caller must close.
        public IDataReader PhotoCategoryDelete(int loggedInUserId, int categoryId, int contentId) {
            using (var command = _db.GetStoredProcCommand("dbo.cm_album_category_delete")) {
                _db.AddInParameter(command, "@school_id", System.Data.DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@content_id", System.Data.DbType.Int32, (int)clEnum.cEnum.ContentEnum.MEDIA_CATEGORY);
                _db.AddInParameter(command, "@category_id", System.Data.DbType.Int32, categoryId);
                _db.AddInParameter(command, "@last_modify_user_id", System.Data.DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(command);
            }
        }

        // Saves an album and its photos in one call and returns every result set as a DataSet.
        // GroupXML and photoXML are both sent as strings.
        public DataSet PhotoItemAdd(int loggedInUserId, int albumId, string albumTitle, string albumDescription, DateTime publishDate, DateTime purgeDate, string GroupXML, string photoXML) {
            using (var command = _db.GetStoredProcCommand("dbo.cm_album_save")) {
                _db.AddInParameter(command, "@school_id", System.Data.DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@album_id", System.Data.DbType.Int32, albumId);
                _db.AddInParameter(command, "@content_id", System.Data.DbType.Int32, (int)clEnum.cEnum.ContentEnum.MEDIA_CATEGORY);
                _db.AddInParameter(command, "@select_groups_xml", System.Data.DbType.String, GroupXML);
                // The album title goes to @short_description and the description, through
                // cNull.GetNull, to @long_description. @brief_description is always DBNull.
                _db.AddInParameter(command, "@brief_description", System.Data.DbType.String, DBNull.Value);
                _db.AddInParameter(command, "@short_description", System.Data.DbType.String, albumTitle);
                _db.AddInParameter(command, "@long_description", System.Data.DbType.String, cNull.GetNull(albumDescription));
                _db.AddInParameter(command, "@file_xml", System.Data.DbType.String, photoXML);
                _db.AddInParameter(command, "@last_modify_user_id", System.Data.DbType.Int32, loggedInUserId);
                // publishDate is sent as given, while purgeDate goes through cNull.GetNull as
                // @expire_date.
                _db.AddInParameter(command, "@publish_date", System.Data.DbType.DateTime, publishDate);
                _db.AddInParameter(command, "@expire_date", System.Data.DbType.DateTime, cNull.GetNull(purgeDate));
                return _db.ExecuteDataSet(command);
            }
        }
        // Looks up a group id for a context label and content type within the current school.
        // ContentType goes through cNull.GetNull.
        public int GetContentGroup(int ContextLabelID, string ContentType) {
            using (var command = _db.GetStoredProcCommand("dbo.cm_get_context_group")) {
                _db.AddInParameter(command, "@school_id", System.Data.DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@context_label_id", System.Data.DbType.Int32, ContextLabelID);
                _db.AddInParameter(command, "@content_type", System.Data.DbType.String, cNull.GetNull(ContentType));
                // The result comes back only through the @group_id output parameter. If the
                // procedure leaves it DBNull, Convert.ToInt32 throws instead of returning a
                // number.
                _db.AddOutParameter(command, "@group_id", System.Data.DbType.Int32, 4);
                _db.ExecuteNonQuery(command);
                return Convert.ToInt32(_db.GetParameterValue(command, "@group_id"));
            }
        }
        #endregion


        // Video category list with the same optional search and paging rules as
        // AnnouncementCategoryList. It also sends @content_id as VIDEO_CATEGORY.
        public IDataReader VideoCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            using (var command = _db.GetStoredProcCommand("dbo.pm_get_pva"))
            {
                _db.AddInParameter(command, "@school_id", System.Data.DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@user_id", System.Data.DbType.Int32, loggedInUserId);
                if (!string.IsNullOrEmpty(search))
                {
                    _db.AddInParameter(command, "@cat_name", System.Data.DbType.String, search);
                }
                if (rowsPerPage != null)
                {
                    _db.AddInParameter(command, "@rows_per_page", System.Data.DbType.Int32, rowsPerPage.Value);
                }
                if (pageNumber != null)
                {
                    _db.AddInParameter(command, "@page_number", System.Data.DbType.Int32, pageNumber.Value);
                }
                _db.AddInParameter(command, "@content_id", System.Data.DbType.Int32, clEnum.cEnum.ContentEnum.VIDEO_CATEGORY);
                return _db.ExecuteReader(command);
            }
        }

        // Same procedure and parameters as PhotoCategoryDetail, but with @content_id set to
        // VIDEO_CATEGORY.
        public IDataReader VideoCategoryDetail(int loggedInUserId, int categoryId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.cm_category_view"))
            {
                _db.AddInParameter(command, "@school_id", System.Data.DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@content_id", System.Data.DbType.Int32, (int)clEnum.cEnum.ContentEnum.VIDEO_CATEGORY);
                _db.AddInParameter(command, "@category_id", System.Data.DbType.Int32, categoryId);
                return _db.ExecuteReader(command);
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
    }
}
