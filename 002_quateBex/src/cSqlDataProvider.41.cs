/*
 * Wraps one stored procedure per method for RSS readers, guided tours, online course signup and
 * content lists. Each method gets a stored-procedure command from _db and binds SchoolId so every
 * call is scoped to the current school. It then binds its own arguments as named input parameters
 * and runs the command one of four ways: ExecuteNonQuery for writes, an open IDataReader, a
 * disconnected DataSet, or a scalar or output value turned into a plain result. No state is shared
 * beyond _db and SchoolId, so the methods can be called in any order. Optional arguments are often
 * left off the command so that the procedure's own parameter defaults apply.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Transactions;
using quateBex.nDalInterfaces;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nDataDirect;

namespace quateBex
{
    [ExcludeFromCodeCoverage]
    public partial class cSqlDataProvider : nProvider.cSqlDataProviderBase, IDbDataProvider, IDbDataProviderForAthletics,
        IDbDataProviderForAuthorization, IDbDataProviderForCalendar, IDbDataProviderForAddress,
        IDbDataProviderForEducation, IDbDataProviderForEmergencyContact, IDbDataProviderForMedia,
        IDbDataProviderForOccupation, IDbDataProviderForPhone, IDbDataProviderForRelationship,
        IDbDataProviderForRole, IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity, IDbDataProviderForUser,
        IDbDataProviderForVendor, IDbDataProviderForCM, IDbDataProviderForCMPhoto, IDbDataProviderForAudio,
        IDbDataProviderForVideo, IDbDataProviderForPoll, IDbDataProviderForTrivia, IDbDataProviderForListManager,
        IDbDataProviderForPushpage, IDbDataProviderForStyle, IDbDataProviderForUserFiles,
        IDbDataProviderForGroups, IDbDataProviderForNotification, IDbDataProviderForSearch,
        IDbDataProviderForAssignment, IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory,
        IDbDataProviderForMessagePodium, IDbDataProviderForMessage, IDbDataProviderForText, IDbDataProviderForNews,
        IDbDataProviderForEvents, IDbDataProviderForMobile, IDbDataProviderForSchedule,
        IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory,
        IDbDataProviderForAttendance, IDbDataProviderForLink, IDbDataProviderForDownload,
        IDbDataProviderForImpersonate, IDbDataProviderForWhConsole, IDbDataProviderForP3Engine,
        IDbDataProviderForGradeBook, IDbDataProviderForReport, IDbDataProviderForDV, IDbDataProviderForAssignmentType,
        IDbDataProviderForGrading, IDbDataProviderForDataDirect, IDbDataProviderForSyllabus,
        IDbDataProviderForGradingRubric, IDbDataProviderForExpectations, IDbDataProviderForNewsComment,
        IDbDataProviderForTopic, IDbDataProviderForBroadcast, IDbDataProviderForOfficialNote, 
        IDbDataProviderForWidget, IDbDataProviderForPageEngine, IDbDataProviderForDiscussion,
        IDbDataProviderForAdmissions, IDbDataProviderForRssReader, IDbDataProviderForGuidedTour,
        IDbDataProviderForOnlineSignup, IDbDataProviderForOnlineApplication, IDbDataProviderForList,
        IDbDataProviderForFaq, IDbDataProviderForOffer, IDbDataProviderForContent, IDbDataProviderForFormContentType,
        IDbDataProviderForAffinity, IDbDataProviderForAnnualFund, IDbDataProviderForBusinessIndex,
        IDbDataProviderForSchool, IDbDataProviderForResourceBoard, IDbDataProviderForEmergencyBulletin,
        IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam, IDbDataProviderForEnrollment,
        IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile, IDbDataProviderForAssessment, 
        IDbDataProviderForEnrollmentContract, IDbDataProviderForAward, IDbDataProviderForAdmissionsTest, 
        IDbDataProviderForScheduleMaker, IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging, 
        IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester, IDbDataProviderForAdmChecklist, 
        IDbDataProviderForInquiry, IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter, 
        IDbDataProviderForGroupPageAccess, IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores,
        IDbDataProviderForInterests, IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting,
        IDbDataProviderForAdmProcessFile, IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist,
        IDbDataProviderForVenue, IDbDataProviderForSchoolForm, IDbDataProviderForMedical,
        IDbDataProviderForTransferSchool, IDbDataProviderForGoogleApi, IDbDataProviderForPersonnelTypes,
        IDbDataProviderForRegister, IDbDataProviderForDorm, IDbDataProviderForFinancials,
        IDbDataProviderForPaymentServices, IDbDataProviderForCustomFields, IDbDataProviderForLti,
        IDbDataProviderForConduct, IDbDataProviderForFilterableViews, IDbDataProviderForAdvisory,
        IDbDataProviderForConnectRE, IDbDataProviderForBackgroundJobs, IDbDataProviderForAdmProfileSettings,
        IDbDataProviderForSmartTuition, IDbDataProviderForSsatb
    {
        #region RssReader & Guided Tour

        // Stores one reader's feed URL and item count under the given context label and value,
        // with the logged-in user recorded as last modifier. Nothing is returned, so a caller that
        // needs the saved row reads it back through RssReaderGet with the same context pair.
        public void RssReaderSave(int loggedInUserId, int readerId, string url,
                                 int numberOfItems, int contextLabelId, int contextValue)
        {
            // The using block disposes the command on exit even when the procedure throws.
            // Parameter names must match the procedure's declared names exactly, or the call fails
            // at run time.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.rss_reader_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@rss_reader_id", DbType.Int32, readerId);
                _db.AddInParameter(dbCommand, "@rss_url", DbType.String, url);
                _db.AddInParameter(dbCommand, "@num_items", DbType.Int32, numberOfItems);
                _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, contextLabelId);
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, contextValue);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Returns the readers stored for one context label and value pair, using the same pair
        // that RssReaderSave writes.
        public IDataReader RssReaderGet(int contextLabelId, int contextValue)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.rss_reader_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, contextLabelId);
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, contextValue);

                // Disposing the command when the using block ends does not close the returned
                // reader. The reader keeps its connection until the caller disposes it, so callers
                // should wrap the result in their own using.
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Deletes the reader with this id, but only within the current school because SchoolId is
        // bound as well. The user id is passed as last modifier.
        public void RssReaderDelete(int loggedInUserId, int readerId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.rss_reader_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@rss_reader_id", DbType.Int32, readerId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // The three flags are passed separately, so a caller can ask for any mix of RSS, iCal and
        // podcast links. For example, rssInd true with the other two false requests RSS links
        // only. The user id lets the procedure shape the result for that viewer.
        public DataSet RssEnabledLinks(bool rssInd, bool iCalInd, bool podcastInd, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.vRSSLink"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@rss_ind", DbType.Boolean, rssInd);
                _db.AddInParameter(dbCommand, "@ical_ind", DbType.Boolean, iCalInd);
                _db.AddInParameter(dbCommand, "@pcast_ind", DbType.Boolean, podcastInd);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                // ExecuteDataSet loads every result set into memory before returning. Nothing
                // stays open, unlike the reader-returning methods.
                return _db.ExecuteDataSet(dbCommand);
            }
        }

        // Writes one user's option value for one tour. The value is passed through unchanged, and
        // its meaning is set by the procedure that reads it.
        public void GuidedTourUpdateUserPreference(int userId, int optionValue, int guidedTourId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.guided_tour_user_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@opt_value", DbType.Int32, optionValue);
                _db.AddInParameter(dbCommand, "@guided_tour_id", DbType.Int32, guidedTourId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Reduces the procedure's single scalar result to a flag for whether the tour should be
        // shown to this user.
        public bool GuidedTourUserPreferenceGet(int userId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.guided_tour_display_list"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);

                // The cast needs the first column of the first row to be a non-null int. If the
                // procedure returns no rows, ExecuteScalar yields null and unboxing throws. A
                // DBNull or a value of another type also throws here rather than giving false.
                int val = (int)_db.ExecuteScalar(dbCommand);

                // Only exactly 1 maps to true. For example, 0, 2 and -1 all give false.
                return val == 1;
            }
        }

        #endregion

        #region Online Signup
        
        // The whole ordering of one student's requests travels as one string in one call, so the
        // procedure decides its format and applies it in a single step. masterUserId is stored as
        // the last modifier.
        public void OnlineSignupSelectionOrderSave(int studentUserId, string requestOrder, int masterUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_os_selection_order_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@student_user_id", DbType.Int32, studentUserId);
                _db.AddInParameter(dbCommand, "@request_order", DbType.String, requestOrder);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, masterUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Student ids and lead section ids arrive as strings so that one call can cover many
        // students and sections at once. The procedure defines how those strings are split and
        // paired.
        public void OnlineSignupRecommendBulkSave(string studentUserId, string leadSectionId, int loggedInUserId, int masterUserId, int bulkType)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_os_recommend_bulk_save"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@student_user_id", DbType.String, studentUserId);
                _db.AddInParameter(dbCommand, "@lead_section_id", DbType.String, leadSectionId);
                // Two identities are kept apart: loggedInUserId goes in as the viewer and
                // masterUserId as the last modifier, so they may differ when one user acts for
                // another.
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, masterUserId);
                // bulkType is passed through unchanged and selects the kind of bulk operation
                // inside the procedure.
                _db.AddInParameter(dbCommand, "@bulk_type", DbType.Int32, bulkType);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Bulk version of the selection save. Student, grade, section and added-section lists all
        // arrive as strings for the procedure to expand, and a level number and school year label
        // narrow the work.
        public void OnlineSignupBulkSave(string studentUserId, string gradeId, string sectionId, string addSectionId, int loggedInUserId, int masterUserId,int? levelNum,string schoolYearLabel)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_os_selection_bulk_save"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@student_user_id", DbType.String, studentUserId);
                _db.AddInParameter(dbCommand, "@grade_id", DbType.String, gradeId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.String, sectionId);
                _db.AddInParameter(dbCommand, "@add_section_id", DbType.String, addSectionId);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, masterUserId);
                _db.AddInParameter(dbCommand, "@level_num", DbType.Int32,cNull.GetNull(levelNum));
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String,schoolYearLabel);
                _db.ExecuteNonQuery(dbCommand);
            }
        }
        
        // Saves the order of the alternates attached to one requested lead section for one
        // student. The order travels as one string, like the main request order in
        // OnlineSignupSelectionOrderSave.
        public void OnlineSignupSelectionAlternateOrderSave(int studentUserId, int requestLeadSectionId, string alternateRequestOrder, int masterUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_os_selection_alternate_order_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@student_user_id", DbType.Int32, studentUserId);
                _db.AddInParameter(dbCommand, "@request_lead_section_id", DbType.Int32, requestLeadSectionId);
                _db.AddInParameter(dbCommand, "@alternate_request_order", DbType.String, alternateRequestOrder);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, masterUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Saves a single request for one student and lead section. RequestOrder here is one
        // integer position, unlike the string that OnlineSignupSelectionOrderSave uses for a whole
        // ordering. The viewer and the last modifier are bound separately.
        public void OnlineSignupSelectionSave(int studentUserId, int LeadSectionId, int ActionInd, string RequestNote, int durationId, int RequestOrder, int masterUserId, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_os_selection_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@student_user_id", DbType.Int32, studentUserId);
                _db.AddInParameter(dbCommand, "@lead_section_id", DbType.Int32, LeadSectionId);
                _db.AddInParameter(dbCommand, "@action_ind", DbType.String, ActionInd);
                _db.AddInParameter(dbCommand, "@request_note", DbType.String, RequestNote);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, masterUserId);
                _db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(dbCommand, "@request_order", DbType.Int32, RequestOrder);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Links an alternate lead section to a requested one for a student. The preference order
        // is nullable and is bound as given, with no fallback value chosen here.
        public void OnlineSignupSelectionAlternateSave(int studentUserId, int requestLeadSectionId, int alternateLeadSectionId, int? alternatePreferenceOrder, int masterUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_os_selection_alternate_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@student_user_id", DbType.Int32, studentUserId);
                _db.AddInParameter(dbCommand, "@request_lead_section_id", DbType.Int32, requestLeadSectionId);
                _db.AddInParameter(dbCommand, "@alternate_lead_section_id", DbType.Int32, alternateLeadSectionId);
                _db.AddInParameter(dbCommand, "@alternate_preference_order", DbType.Int32, alternatePreferenceOrder);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, masterUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Reads the exception setup rows for the current school. SchoolId is the only input, and
        // the open reader must be disposed by the caller.
        public IDataReader OnlineSignupSetupExceptionGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_os_setup_exception_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads the options that an exception setting can take, so a caller can pair each
        // exception row with a valid option id before calling OnlineSignupExceptionSave.
        public IDataReader OnlineSignupExceptionOptions()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_os_setup_exception_option_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Assigns one option id to one exception id for the current school and records
        // masterUserId as the last modifier.
        public void OnlineSignupExceptionSave(int requestExceptionId, int requestExceptionOptionId, int masterUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_os_setup_exception_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@request_exception_id", DbType.Int32, requestExceptionId);
                _db.AddInParameter(dbCommand, "@request_exception_option_id", DbType.Int32, requestExceptionOptionId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, masterUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }
        // Lists the courses that can be recommended for a duration. The lead section id is
        // nullable and is bound as given, so a caller can make the call without choosing a
        // section.
        public IDataReader OnlineSignupRecommendCoursesList(int durationId, int? leadSectionId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_os_recommend_course_list"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(dbCommand, "@lead_section_id", DbType.Int32, leadSectionId);
                
                return _db.ExecuteReader(dbCommand);
            }
        }
        
        // Loads the recommendations for one lead section and duration as seen by viewerId. The
        // DataSet keeps each result set the procedure returns as a separate table, in the same
        // order.
        public DataSet OnlineSignupTeacherRecommend(int durationId, int leadSectionId, int viewerId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_os_recommend_by_teacher_get "))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(dbCommand, "@lead_section_id", DbType.Int32, leadSectionId);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerId);
                
                return _db.ExecuteDataSet(dbCommand); ;
            }
        }
        #endregion

        #region list
        // Parameters after the group id are added only when a value is present, so any that are
        // left out get the procedure's defaults. For example, listId null, onlyShowPublic false
        // and loggedInUserId 0 send only school, group and onlyShowPublic.
        public DataSet ListItemsViewPC(int categoryId, int? listId, bool? onlyShowPublic, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.vlist"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, categoryId);
                if(listId.HasValue) _db.AddInParameter(cmd, "@list_id", DbType.Int32, listId.Value);
                if (onlyShowPublic.HasValue) _db.AddInParameter(cmd, "@onlyShowPublic", DbType.Boolean, onlyShowPublic.Value);
                // A user id of zero or less leaves the viewer off the command entirely, instead of
                // sending a non-positive id.
                if (loggedInUserId > 0) _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteDataSet(cmd);
            }
        }

        // Pages through list categories for a user. A null or empty search, and a null page size
        // or page number, are left off the command, so the procedure's defaults decide filtering
        // and paging.
        public IDataReader ListCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber) 
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pm_get_lists"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                if (!String.IsNullOrEmpty(search)) _db.AddInParameter(cmd, "@cat_name", DbType.String, search); 
                if (rowsPerPage != null) _db.AddInParameter(cmd, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                if (pageNumber != null) _db.AddInParameter(cmd, "@page_number", DbType.Int32, pageNumber.Value);

                return _db.ExecuteReader(cmd);
            }
        }

        // Reads a group's list items for a context label and value, with dateFilter passed through
        // unchanged to choose which entries by date.
        public IDataReader ListManageGet(int groupId, int contextLabelId, int contextValue, int dateFilter)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_list_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, contextLabelId);
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, contextValue);
                _db.AddInParameter(cmd, "@date_filter", DbType.Int32, dateFilter);

                return _db.ExecuteReader(cmd);
            }
        }

        // Reads one category's details for a given content id, using the same group id that
        // ListCategorySave returns.
        public IDataReader ListCategoryDetailView(int categoryId, int contentId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_list_group_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, categoryId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32,contentId);

                return _db.ExecuteReader(cmd);
            }
        }

        // Loads one list item's details into a DataSet keyed by the item id.
        public DataSet ListDetailGet(int loggedInUserId, int listItemId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_list_detail_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@list_id", DbType.Int32, listItemId);

                return _db.ExecuteDataSet(cmd);
            }
        }

        // Saves the order of a group's items in one call, with the order carried as XML text. The
        // procedure parses that XML, so the item order is applied from one document rather than
        // one call per item.
        public void SaveListSortOrder(int loggedInUserId, int groupId, string listXml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_list_sort_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(cmd, "@list_xml", DbType.String, listXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(cmd);
            }
        }

        // Saves a list category from the interface's fields and returns the group id reported back
        // by the procedure through the @return_id output parameter.
        public int ListCategorySave(int loggedInUserId, quateBex.nBusObjInterfaces.nContent.IListCategory category)
        {
            int rVal;
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_list_group_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // A group id of zero or less leaves @group_id off, so the procedure receives its
                // default instead of an id. A positive id is sent and names an existing group.
                if(category.group_id > 0) _db.AddInParameter(cmd, "@group_id", DbType.Int32, category.group_id);
                _db.AddInParameter(cmd, "@description", DbType.String, category.group_name);
                _db.AddInParameter(cmd, "@BriefDescriptionInd", DbType.Boolean, category.BriefDescriptionInd);
                _db.AddInParameter(cmd, "@LongDescriptionInd", DbType.Boolean, category.LongDescriptionInd);
                _db.AddInParameter(cmd, "@ThumbInd", DbType.Boolean, category.ThumbInd);
                _db.AddInParameter(cmd, "@ZoomInd", DbType.Boolean, category.ZoomInd);
                _db.AddInParameter(cmd, "@CaptionInd", DbType.Boolean,category.CaptionInd);
                // A null ImageMax leaves @MaxImage off so the procedure default applies. The size
                // fields below differ: they always send @..., binding an explicit DBNull when
                // empty.
                if(category.ImageMax != null)_db.AddInParameter(cmd, "@MaxImage", DbType.Int32, category.ImageMax.Value);
                if (category.StandardMaxHeight != null) _db.AddInParameter(cmd, "@Standard_Max_Height", DbType.Int32, category.StandardMaxHeight.Value);
                else _db.AddInParameter(cmd, "@Standard_Max_Height", DbType.Int32, DBNull.Value);
                if (category.StandardMaxWidth != null) _db.AddInParameter(cmd, "@Standard_Max_Width", DbType.Int32, category.StandardMaxWidth.Value);
                else _db.AddInParameter(cmd, "@Standard_Max_Width", DbType.Int32, DBNull.Value);
                if (category.ThumbMaxHeight != null) _db.AddInParameter(cmd, "@Thumb_Max_Height", DbType.Int32, category.ThumbMaxHeight.Value);
                else _db.AddInParameter(cmd, "@Thumb_Max_Height", DbType.Int32, DBNull.Value);
                if (category.ThumbMaxWidth != null) _db.AddInParameter(cmd, "@Thumb_Max_Width", DbType.Int32, category.ThumbMaxWidth.Value);
                else _db.AddInParameter(cmd, "@Thumb_Max_Width", DbType.Int32, DBNull.Value);
                if (category.ZoomMaxHeight != null) _db.AddInParameter(cmd, "@Zoom_Max_Height", DbType.Int32, category.ZoomMaxHeight.Value);
                else _db.AddInParameter(cmd, "@Zoom_Max_Height", DbType.Int32, DBNull.Value);
                if (category.ZoomMaxWidth != null) _db.AddInParameter(cmd, "@Zoom_Max_Width", DbType.Int32, category.ZoomMaxWidth.Value);
                else _db.AddInParameter(cmd, "@Zoom_Max_Width", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@used_in", DbType.Int32, category.UsedIn);
                _db.AddInParameter(cmd, "@preview_url", DbType.String, category.PreviewUrl);
                _db.AddInParameter(cmd, "@public_group_ind", DbType.Boolean, category.PublicGroupInd);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                // IsPublic is bound as a 16-bit integer, while PublicGroupInd above is a boolean.
                // Both are sent on every save.
                _db.AddInParameter(cmd, "@is_public", DbType.Int16, category.IsPublic);
                // Security roles go in as one XML value, so every role setting is passed in a
                // single parameter.
                _db.AddInParameter(cmd, "@security_roles_xml", DbType.Xml, category.SecurityRolesXml);
                // The content id is fixed to the DarwinList value of cCM_Content.eContent rather
                // than taken from the category, so every save through this method is tagged with
                // that content type.
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, (int)cCM_Content.eContent.DarwinList);

                // The size 4 is the byte width of an Int32. The output value is readable only
                // after ExecuteNonQuery has run.
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);
                // Convert.ToInt32 turns the boxed output into an int. If the procedure leaves
                // @return_id as DBNull, this conversion throws instead of returning 0.
                rVal = Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
            return rVal;
        }
        #endregion

    }
}
