/*
 * Builds and runs the stored-procedure calls behind news and announcement categories and items,
 * through the shared Enterprise Library Database `_db`. Every method follows the same path. It
 * creates a stored-procedure command, adds `SchoolId` first and then its own parameters, and
 * either returns an open `IDataReader` or runs the command and reads an output value. Optional
 * inputs are handled in one of two ways: some are left off the call so the procedure's declared
 * default applies, and others are always sent with `DBNull` standing in for a missing value.
 * `InternalAnnouncementItemList` is the one shared helper; two public entry points feed it and
 * differ only in the procedure name they pass. No method keeps state between calls, so they can be
 * called in any order.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;
using quateBex.nProvider;
using clEnum;
using nConstants = quateBex.nBusObjInterfaces.nApprovedMedicationForm.nConstants;
using quateBex.nBusObjInterfaces.nInquiry;
using clEnum.edizzy;
using nConstantsAR = quateBex.nBusObjInterfaces.nAdmissionRequests.nConstants;
using nConstantsAU = quateBex.nBusObjInterfaces.nAddress.nConstants;
using nConstantsAW = quateBex.nBusObjInterfaces.nAwards.nConstants;
using nConstantsCX = quateBex.nBusObjInterfaces.nCalendarEventXtra.nConstants;
using nConstantsCXSchedules = quateBex.nBusObjInterfaces.nCalendarEventXtraSchedule.nConstants;
using nConstantsF = quateBex.nBusObjInterfaces.nAttendance.nConstants;
using nConstantsM = quateBex.nBusObjInterfaces.nMeal.nConstants;
using nConstantsMO = quateBex.nBusObjInterfaces.nMonitorTeam.nConstants;
using nConstantsN = quateBex.nBusObjInterfaces.nNews.nConstants;
using nConstantsNO = quateBex.nBusObjInterfaces.nNote.nConstants;
using nConstantsS = quateBex.nBusObjInterfaces.nSecurity.nConstants;
using nConstantsSA = quateBex.nBusObjInterfaces.nStudentAbsence.nConstants;
using nConstantsSchool = quateBex.nBusObjInterfaces.nSchool.nConstants;
using nConstantsSTT = quateBex.nBusObjInterfaces.nSchoolTotals.nConstants;
using nEnum = clEnum.nEnum;
using nConstantsV = quateBex.nBusObjInterfaces.nVendor.nConstants;
using nConstantsVeracross = quateBex.nBusObjInterfaces.nVeracross.nConstants;
using nPageContentDisplayOption = quateBex.nBusObjInterfaces.nCacheCenter.nConstants.nPageContentDisplayOption;

namespace quateBex
{
	public partial class cSqlDataProvider : cSqlDataProviderBase, IDbDataProvider, IDbDataProviderForAthletics, IDbDataProviderForAuthorization, IDbDataProviderForCalendar, IDbDataProviderForAddress, IDbDataProviderForEducation, IDbDataProviderForEmergencyContact, IDbDataProviderForMedia, IDbDataProviderForOccupation,IDbDataProviderForPhone, IDbDataProviderForRelationship, IDbDataProviderForRole, IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity, IDbDataProviderForUser, IDbDataProviderForVendor, IDbDataProviderForCM, IDbDataProviderForCMPhoto, IDbDataProviderForAudio, IDbDataProviderForVideo, IDbDataProviderForPoll, IDbDataProviderForTrivia, IDbDataProviderForListManager, IDbDataProviderForPushpage, IDbDataProviderForStyle, IDbDataProviderForUserFiles, IDbDataProviderForGroups, IDbDataProviderForNotification, IDbDataProviderForSearch, IDbDataProviderForAssignment, IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory, IDbDataProviderForMessagePodium, IDbDataProviderForMessage, IDbDataProviderForText, IDbDataProviderForNews, IDbDataProviderForEvents, IDbDataProviderForMobile, IDbDataProviderForSchedule, IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory, IDbDataProviderForAttendance, IDbDataProviderForLink, IDbDataProviderForDownload, IDbDataProviderForImpersonate, IDbDataProviderForWhConsole, IDbDataProviderForP3Engine, IDbDataProviderForGradeBook, IDbDataProviderForReport, IDbDataProviderForDV, IDbDataProviderForAssignmentType, IDbDataProviderForGrading, IDbDataProviderForDataDirect, IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric, IDbDataProviderForExpectations, IDbDataProviderForNewsComment, IDbDataProviderForTopic, IDbDataProviderForBroadcast, IDbDataProviderForOfficialNote, IDbDataProviderForWidget, IDbDataProviderForPageEngine, IDbDataProviderForDiscussion, IDbDataProviderForAdmissions, IDbDataProviderForRssReader, IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup, IDbDataProviderForOnlineApplication, IDbDataProviderForList, IDbDataProviderForFaq, IDbDataProviderForOffer, IDbDataProviderForContent, IDbDataProviderForFormContentType, IDbDataProviderForAffinity, IDbDataProviderForAnnualFund, IDbDataProviderForBusinessIndex, IDbDataProviderForSchool, IDbDataProviderForResourceBoard, IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam, IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile, IDbDataProviderForAssessment, IDbDataProviderForEnrollmentContract, IDbDataProviderForAward, IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker, IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging, IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester, IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry, IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter, IDbDataProviderForGroupPageAccess, IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores, IDbDataProviderForInterests, IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting, IDbDataProviderForAdmProcessFile, IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue, IDbDataProviderForSchoolForm, IDbDataProviderForMedical, IDbDataProviderForTransferSchool, IDbDataProviderForGoogleApi, IDbDataProviderForPersonnelTypes, IDbDataProviderForRegister, IDbDataProviderForDorm, IDbDataProviderForFinancials, IDbDataProviderForPaymentServices, IDbDataProviderForCustomFields, IDbDataProviderForLti, IDbDataProviderForConduct, IDbDataProviderForFilterableViews, IDbDataProviderForAdvisory, IDbDataProviderForConnectRE, IDbDataProviderForBackgroundJobs, IDbDataProviderForAdmProfileSettings, IDbDataProviderForSmartTuition, IDbDataProviderForSsatb
	{
        // Fills a paged, optionally filtered list of news categories for one user. A null or empty
        // search, a null `rowsPerPage` and a null `pageNumber` each leave their parameter off the
        // call, so the procedure's own defaults decide filtering and paging. Each of the three
        // checks is independent, so a page number can be sent without a page size. For example,
        // `search` "", `rowsPerPage` 20 and `pageNumber` null send only `@school_id`, `@user_id`
        // and `@rows_per_page`.
        public IDataReader PMNewsCategoriesGet(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pm_news_categories_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                // `IsNullOrEmpty` treats null and "" alike, so an empty search box never becomes a
                // name filter of "".
                if (!string.IsNullOrEmpty(search))
                {
                    _db.AddInParameter(cmd, "@cat_name", DbType.String, search);
                }
                if (rowsPerPage != null)
                {
                    _db.AddInParameter(cmd, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                }
                if (pageNumber != null)
                {
                    _db.AddInParameter(cmd, "@page_number", DbType.Int32, pageNumber.Value);
                }
                // The returned reader belongs to the caller, who must close or dispose it. The
                // connection the Database opened for it stays in use until that happens.
                return _db.ExecuteReader(cmd);
            }
        }
        // cm_news_group_view
        public IDataReader NewsCategoryDetailView(int categoryId, int contentId)
        {
            // Reads one news category by its id, together with a content id that is always sent,
            // even when it is zero.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_news_group_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, categoryId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
                return _db.ExecuteReader(cmd);
            }
        }
        // Inserts or updates a news category's display and comment settings and returns the id
        // that the procedure writes into `@return_id`. Optional values are treated in two ways:
        // `ImageMax`, `CommentType` and `CommentApprovalInd` are left off when null, while the six
        // standard, thumb and zoom size limits are always sent, as `DBNull` when null. Every
        // parameter name must match the procedure exactly, including the mixed casing of names
        // such as `@Description_Ind` and `@Standard_Max_Height`.
        public int NewsCategorySave(int loggedInUserId, INewsCategory category)
        {
            int categoryId;
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_news_group_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // Only a positive id is sent. A zero or negative `group_id` leaves `@group_id`
                // off, so the procedure sees no id at all rather than a 0.
                if (category.group_id > 0)
                {
                    _db.AddInParameter(cmd, "@group_id", DbType.Int32, category.group_id);
                }
                _db.AddInParameter(cmd, "@used_in", DbType.Int32, category.UsedIn);
                _db.AddInParameter(cmd, "@description", DbType.String, category.group_name);
                _db.AddInParameter(cmd, "@preview_url", DbType.String, category.PreviewUrl);
                _db.AddInParameter(cmd, "@brief_ind", DbType.Boolean, category.BriefInd);
                _db.AddInParameter(cmd, "@Description_Ind", DbType.Boolean, category.DescriptionInd);
                // A null `ImageMax` omits the parameter, so the procedure's default is used
                // instead of an explicit database null.
                if (category.ImageMax != null)
                {
                    _db.AddInParameter(cmd, "@image_max", DbType.Int32, category.ImageMax.Value);
                }
                _db.AddInParameter(cmd, "@caption_ind", DbType.Boolean, category.CaptionInd);
                _db.AddInParameter(cmd, "@photo_long_ind", DbType.Boolean, category.PhotoLongInd);
                // The size limits go in pairs, height then width, for standard, thumb and zoom
                // images. Each value that is null is sent as an explicit `DBNull` instead of being
                // omitted, so the procedure always receives all six.
                if (category.StandardMaxHeight != null)
                {
                    _db.AddInParameter(cmd, "@Standard_Max_Height", DbType.Int32, category.StandardMaxHeight.Value);
                }
                else
                {
                    _db.AddInParameter(cmd, "@Standard_Max_Height", DbType.Int32, DBNull.Value);
                }
                if (category.StandardMaxWidth != null)
                {
                    _db.AddInParameter(cmd, "@Standard_Max_Width", DbType.Int32, category.StandardMaxWidth.Value);
                }
                else
                {
                    _db.AddInParameter(cmd, "@Standard_Max_Width", DbType.Int32, DBNull.Value);
                }
                _db.AddInParameter(cmd, "@thumb", DbType.Boolean, category.ThumbInd);
                if (category.ThumbMaxHeight != null)
                {
                    _db.AddInParameter(cmd, "@Thumb_Max_Height", DbType.Int32, category.ThumbMaxHeight.Value);
                }
                else
                {
                    _db.AddInParameter(cmd, "@Thumb_Max_Height", DbType.Int32, DBNull.Value);
                }
                if (category.ThumbMaxWidth != null)
                {
                    _db.AddInParameter(cmd, "@Thumb_Max_Width", DbType.Int32, category.ThumbMaxWidth.Value);
                }
                else
                {
                    _db.AddInParameter(cmd, "@Thumb_Max_Width", DbType.Int32, DBNull.Value);
                }
                _db.AddInParameter(cmd, "@zoom_ind", DbType.Boolean, category.ZoomInd);
                if (category.ZoomMaxHeight != null)
                {
                    _db.AddInParameter(cmd, "@Zoom_Max_Height", DbType.Int32, category.ZoomMaxHeight.Value);
                }
                else
                {
                    _db.AddInParameter(cmd, "@Zoom_Max_Height", DbType.Int32, DBNull.Value);
                }
                if (category.ZoomMaxWidth != null)
                {
                    _db.AddInParameter(cmd, "@Zoom_Max_Width", DbType.Int32, category.ZoomMaxWidth.Value);
                }
                else
                {
                    _db.AddInParameter(cmd, "@Zoom_Max_Width", DbType.Int32, DBNull.Value);
                }
                _db.AddInParameter(cmd, "@public_group_ind", DbType.Boolean, category.PublicGroupInd);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // `CommentType` is sent as a 16-bit value and `CommentApprovalInd` as a 32-bit
                // value. Both are skipped when null.
                if (category.CommentType != null)
                {
                    _db.AddInParameter(cmd, "@comment_type", DbType.Int16, category.CommentType.Value);
                }
                if (category.CommentApprovalInd != null)
                {
                    _db.AddInParameter(cmd, "@comment_approval_ind", DbType.Int32, category.CommentApprovalInd.Value);
                }
                _db.AddInParameter(cmd, "@rss_ind", DbType.Boolean, category.RssInd);
                _db.AddInParameter(cmd, "@fb_connect_ind", DbType.Int16, category.FbConnectInd);
                _db.AddInParameter(cmd, "@display_fb_profile_photo", DbType.Boolean, category.DispFbProfPhoto);
                _db.AddInParameter(cmd, "@facebook_app_id", DbType.Int32, category.FacebookAppId);
                _db.AddInParameter(cmd, "@is_public", DbType.Int16, category.IsPublic);
                _db.AddInParameter(cmd, "@security_roles_xml", DbType.String, category.SecurityRolesXml);
                // A fixed 6 is sent as `@content_id`, the same constant that `NewsCategoryDelete`
                // sends.
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, 6);
                // The size of 4 is the byte width of the Int32 output parameter that receives the
                // saved category's id.
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);
                // The output value is read only after `ExecuteNonQuery` has finished. If the
                // procedure leaves `@return_id` null, `Convert.ToInt32` throws on the `DBNull`
                // value rather than returning 0.
                categoryId = Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
            return categoryId;
        }
        // pm_news_category_delete
        public IDataReader NewsCategoryDelete(int loggedInUserId, int categoryId)
        {
            // Deletes a news category and records which user made the change. It returns a reader
            // over whatever rows the procedure produces, so the caller must still close the reader
            // even when it ignores those rows.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pm_news_category_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, categoryId);
                // Sends the same fixed `@content_id` of 6 used when saving a category.
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, 6);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(cmd);
            }
        }
        // ffp_newspagecontentgroup_get   Get the Page Content News Category List - for use in Ext form for facebook connect
        public IDataReader NewsContentGroupGetForFacebook(int loggedInUserId)
        {
            // Lists the news categories offered for the social-network connect form. Only the
            // school id is sent; `loggedInUserId` does not reach the procedure.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ffp_newspagecontentgroup_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }
        // ffp_newscategorypagecontent_get   Get the News Items configured for Facebook Connect
        public IDataReader NewsItemListForFacebook(int loggedInUserId, string categoryXml, DateTime startDate, DateTime endDate)
        {
            // Fetches the news items set up for the social-network feed within a date range.
            // `categoryXml` carries the chosen categories as one XML value.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ffp_newscategorypagecontent_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // The category list is typed as `DbType.Xml`, so the string must be well-formed
                // XML for the server to accept it. A comma-separated id list would not work here.
                _db.AddInParameter(cmd, "@category_id", DbType.Xml, categoryXml);
                _db.AddInParameter(cmd, "@sdate", DbType.Date, startDate);
                _db.AddInParameter(cmd, "@edate", DbType.Date, endDate);
                return _db.ExecuteReader(cmd);
            }
        }
        // cm_news_detail_view
        public IDataReader NewsItemGet(int loggedInUserId, int objId)
        {
            // Reads one news item's full details by its id. The user id is accepted but not sent,
            // so only the school and the item id select the row.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_news_detail_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@news_id", DbType.Int32, objId);
                return _db.ExecuteReader(cmd);
            }
        }
        // ws_newsget
        public IDataReader NewsItemListAll(int loggedInUserId, string categoryId, DateTime startDate, DateTime endDate)
        {
            // Lists news items for the category ids in `categoryId` between `startDate` and
            // `endDate`. The ids go as a single string, and both dates are sent as they arrive,
            // with no check for `DateTime.MinValue`.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ws_newsget"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // `@podium` is always true on this path; callers cannot choose another value.
                _db.AddInParameter(cmd, "@podium", DbType.Boolean, true);
                _db.AddInParameter(cmd, "@group_id", DbType.String, categoryId);
                _db.AddInParameter(cmd, "@sdate", DbType.Date, startDate);
                _db.AddInParameter(cmd, "@edate", DbType.Date, endDate);
                return _db.ExecuteReader(cmd);
            }
        }
        // ws_newsgroupget
        public IDataReader NewsCategoryListAll(int loggedInUserId)
        {
            // Lists every news category for the school, again with `@podium` fixed at true.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ws_newsgroupget"))
            {
                // This procedure expects `@schoolid` without an underscore, unlike most of the
                // calls here. Renaming it to match the others would break the call.
                _db.AddInParameter(cmd, "@schoolid", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@podium", DbType.Boolean, true);
                return _db.ExecuteReader(cmd);
            }
        }
        // cm_news_view
        public IDataReader NewsManageGet(int groupId, int ContextLabelId, int contextValue, int dateFilter)
        {
            // Loads the management grid for one news category. Every filter is always sent as an
            // integer, so a 0 from the caller reaches the procedure as 0 rather than as a missing
            // value.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_news_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, ContextLabelId);
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, contextValue);
                _db.AddInParameter(cmd, "@dateFilter", DbType.Int32, dateFilter);
                return _db.ExecuteReader(cmd);
            }
        }
        // cm_news_new_save
        // append file reference xml - just string reference names.  We move the actual file on the page itself
        public IDataReader NewsSave(int loggedInUserId, INews news, string groupsXML, string fileXML, string mediaXML)
        {
            // Saves a news item along with its category links, photo references and attached
            // media, and returns a reader over the procedure's result. `news_id` is always sent,
            // including 0. Parameters that are skipped when empty or null fall back to the
            // procedure's defaults instead of being overwritten with null.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_news_new_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // The brief and full descriptions and `fileXML` pass through `cNull.GetNull`
                // before being sent, while `headline` and `author` are sent exactly as given.
                _db.AddInParameter(cmd, "@id", DbType.Int32, news.news_id);
                _db.AddInParameter(cmd, "@brief_description", DbType.String, cNull.GetNull(news.brief_description));
                _db.AddInParameter(cmd, "@headline", DbType.String, news.headline);
                _db.AddInParameter(cmd, "@author", DbType.String, news.author);
                _db.AddInParameter(cmd, "@description", DbType.String, cNull.GetNull(news.description));
                _db.AddInParameter(cmd, "@photos_xml", DbType.String, cNull.GetNull(fileXML));
                _db.AddInParameter(cmd, "@comment_type", DbType.String, news.comment_type);// which type of comment system is used - format is multiple comma delim values
                // `groupsXML` is always sent as a plain string parameter, unlike `fileXML`, which
                // passes through `cNull.GetNull` first.
                _db.AddInParameter(cmd, "@select_groups_xml", DbType.String, groupsXML);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@send_notif", DbType.Boolean, news.send_notification);
                // A schedule link is sent only for a positive `ScheduleId`. Zero or a negative
                // value leaves `@schedule_id` off.
                if (news.ScheduleId > 0)
                {
                    _db.AddInParameter(cmd, "@schedule_id", DbType.Int32, news.ScheduleId);
                }
                // Check for null to use server default, since passing null here, results in this null getting set into the db
                if (!string.IsNullOrEmpty(mediaXML))
                {
                    _db.AddInParameter(cmd, "@attached_media_xml", DbType.String, mediaXML);
                }
                // Each feature date is added only when it is set. A null date leaves the stored
                // value to the procedure's default, following the same reasoning as the media
                // check above.
                if (news.feature_date != null)
                {
                    _db.AddInParameter(cmd, "@feature_date", DbType.DateTime, news.feature_date);
                }
                if (news.feature_expire_date != null)
                {
                    _db.AddInParameter(cmd, "@feature_expire_date", DbType.DateTime, news.feature_expire_date);
                }
                return _db.ExecuteReader(cmd);
            }
        }
        // cm_news_photo_view
        public IDataReader NewsPhotosGet(int newsId)
        {
            // Lists the photos attached to one news item within the current school.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_news_photo_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@news_id", DbType.Int32, newsId);
                return _db.ExecuteReader(cmd);
            }
        }
        // cm_news_delete
        public void NewsDelete(int loggedInUserId, int groupId, int newsId, int contextValue)
        {
            // Deletes a news item from a category and runs it with `ExecuteNonQuery`, so nothing
            // is returned to the caller and no reader needs closing.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_news_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(cmd, "@news_id", DbType.Int32, newsId);
                // `contextValue` is sent only when it is positive. A value of 0 leaves
                // `@context_value` off the call instead of sending 0.
                if (contextValue > 0)
                {
                    _db.AddInParameter(cmd, "@context_value", DbType.Int32, contextValue);
                }
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }
        // cm_news_security_check
        public IDataReader NewsItemSecurityCheck(int? userId, int newsId, int bypassHighlights)
        {
            // Runs the access check for one news item and returns its result rows for the caller
            // to read. `userId` may be null and is passed through `cNull.GetNull`.
            // `bypassHighlights` is sent as an integer, not a boolean.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_news_security_check"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(userId));
                _db.AddInParameter(cmd, "@content_item_id", DbType.Int32, newsId);
                _db.AddInParameter(cmd, "@bypass_highlights", DbType.Int32, bypassHighlights);
                return _db.ExecuteReader(cmd);
            }
        }
        #region database to now consume and replace the tiered view logic in the CM object
        // Lists announcement items through the `dbo.vAnnouncementPC` procedure. All arguments go
        // to the shared helper unchanged.
        public IDataReader AnnouncementItemListPC(
            int loggedInUserId,
                clEnum.cEnum.AssociationEnum associationId,
                string includeGroups,
                bool? showAllUserGroups,
                int primaryKey,
                string groupTypes,
                bool? onlyShowPublic,
                int itemCount)
        {
            return InternalAnnouncementItemList(loggedInUserId, associationId, includeGroups, showAllUserGroups, primaryKey, groupTypes, onlyShowPublic, itemCount, "dbo.vAnnouncementPC");
        }
        // Same inputs as `AnnouncementItemListPC`, but the shared helper is given
        // `dbo.vAnnouncement` instead. The two differ only in which procedure they call.
        public IDataReader AnnouncementItemList(
            int loggedInUserId,
            cEnum.AssociationEnum associationId,
            string includeGroups,
            bool? showAllUserGroups,
            int primaryKey,
            string groupTypes,
            bool? onlyShowPublic,
            int itemCount)
        {
            return InternalAnnouncementItemList(loggedInUserId, associationId, includeGroups, showAllUserGroups, primaryKey, groupTypes, onlyShowPublic, itemCount, "dbo.vAnnouncement");
        }
        // Builds the announcement list call for whichever procedure name `spName` holds. Both
        // procedures must therefore accept exactly this set of nine parameters.
        private IDataReader InternalAnnouncementItemList(
            int loggedInUserId,
            clEnum.cEnum.AssociationEnum associationId,
            string includeGroups,
            bool? showAllUserGroups,
            int primaryKey,
            string groupTypes,
            bool? onlyShowPublic,
            int itemCount,
            string spName)
        {
            // The procedure name comes from the caller, so the command's text changes with each
            // wrapper while its parameters stay the same.
            using (DbCommand cmd = 
                    _db.GetStoredProcCommand(spName))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                // The association enum is sent as its underlying integer value.
                _db.AddInParameter(cmd, "@association_id", DbType.Int32, (int)associationId);
                // `primaryKey`, `includeGroups`, `showAllUserGroups` and `groupTypes` each pass
                // through `cNull.GetNull`. The group types are a comma-separated string, as the
                // inline example shows.
                _db.AddInParameter(cmd, "@pk", DbType.Int32, cNull.GetNull(primaryKey));
                _db.AddInParameter(cmd, "@include_groups", DbType.String, cNull.GetNull(includeGroups));
                _db.AddInParameter(cmd, "@all_users_groups", DbType.Boolean, cNull.GetNull(showAllUserGroups));
                _db.AddInParameter(cmd, "@group_types", DbType.String, cNull.GetNull(groupTypes));// e.g. 2,3,4,15
                // A null `onlyShowPublic` is sent as false, so the procedure never receives a null
                // for this flag.
                _db.AddInParameter(cmd, "@onlyShowPublic", DbType.Boolean, onlyShowPublic ?? false);
                // `itemCount` is sent unchanged, with no lower or upper bound applied here.
                _db.AddInParameter(cmd, "@num_items", DbType.Int32, itemCount);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion
        #region Announcement Category (new)
        // Pages and filters announcement categories using the same omit-when-null rules as
        // `PMNewsCategoriesGet`. A null search or empty string, a null page size and a null page
        // number are each left to the procedure's defaults.
        public IDataReader AnnouncementCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pm_get_announcements"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                if (!string.IsNullOrEmpty(search))
                {
                    _db.AddInParameter(cmd, "@cat_name", DbType.String, search);
                }
                if (rowsPerPage != null)
                {
                    _db.AddInParameter(cmd, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                }
                if (pageNumber != null)
                {
                    _db.AddInParameter(cmd, "@page_number", DbType.Int32, pageNumber.Value);
                }
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion
        #region Get all PC page contents announcement categories
        // ffp_announcementpagecontentgroup_get
        public IDataReader AnnouncementCategoryPageContentGroupList(int loggedInUserId)
        {
            // Lists the announcement categories used by page content. Only the school id is sent.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ffp_announcementpagecontentgroup_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }
        // ffp_announcementcategorypagecontent_get
        public IDataReader AnnouncementItemPageContentList(int loggedInUserId, string categoryXml, DateTime startDate, DateTime endDate)
        {
            // Fetches announcement items for the categories in `categoryXml` between two dates. It
            // differs from the news feed call only in how it handles the start date.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ffp_announcementcategorypagecontent_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@category_id", DbType.Xml, categoryXml);
                // `DateTime.MinValue` is treated as "no start date" and swapped for
                // `SqlDateTime.MinValue`, the earliest value a SQL Server datetime can hold. For
                // example, an unset start date of year 1 is sent as 1753-01-01, while any other
                // start date passes through unchanged.
                if (startDate == DateTime.MinValue)
                {
                    _db.AddInParameter(cmd, "@sdate", DbType.Date, SqlDateTime.MinValue);
                }
                else
                {
                    _db.AddInParameter(cmd, "@sdate", DbType.Date, startDate);
                }
                // The end date gets no such check and is sent exactly as given.
                _db.AddInParameter(cmd, "@edate", DbType.Date, endDate);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion
        #region Get the announcement details (header) - pm
        // cm_announcement_view_detail
        public IDataReader AnnouncementGet(int loggedInUserId, int announcementId)
        {
            // Reads one announcement's header details by its id, scoped to the school; the user id
            // does not reach the procedure.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_announcement_view_detail"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@announcement_id", DbType.Int32, announcementId);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion
        #region Announcement (new) - child procs used by the new modules
        // ws_announcementsget
        public IDataReader AnnouncementItemListAll(int loggedInUserId, string groundId, DateTime startDate, DateTime endDate)
        {
            // Lists announcement items for the given category ids and date range, with `@podium`
            // fixed at true. The string parameter is named `groundId`, but it fills `@group_id`.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ws_announcementsget"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@podium", DbType.Boolean, true);
                // Unlike `NewsItemListAll`, the id string passes through `cNull.GetNull` before
                // being sent.
                _db.AddInParameter(cmd, "@group_id", DbType.String, cNull.GetNull(groundId));
                _db.AddInParameter(cmd, "@sdate", DbType.Date, startDate);
                _db.AddInParameter(cmd, "@edate", DbType.Date, endDate);
                return _db.ExecuteReader(cmd);
            }
        }
        // ws_announcementsgroupget
        public IDataReader AnnouncementCategoryListAll(int loggedInUserId)
        {
            // Lists every announcement category for the school. Like `NewsCategoryListAll`, it
            // uses `@schoolid` without an underscore and a fixed `@podium` of true.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ws_announcementsgroupget"))
            {
                _db.AddInParameter(cmd, "@schoolid", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@podium", DbType.Boolean, true);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion
    }
}
