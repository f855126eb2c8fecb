/*
 * Builds and runs stored-procedure commands that delete trivia items, list business-index items
 * and categories, read calendar views, presets and filters, and list, read, save and delete events
 * and event categories. Every method takes the same path: it gets a command from _db (EventsGet
 * alone uses _dbReadOnly), binds SchoolId first, adds its own arguments, executes, and either
 * returns an IDataReader or reads an output parameter. Optional arguments are left off the command
 * entirely rather than sent as null, so the procedure decides what a missing value means. Readers
 * are returned from inside the command's using block, and the caller owns each reader and must
 * close it to release its connection. Apart from the shared database objects and SchoolId, no
 * state carries over between calls.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using clEnum;
using quateBex.nProvider;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nContent;

namespace quateBex
{
    public partial class cSqlDataProvider : cSqlDataProviderBase
        , IDbDataProvider
        , IDbDataProviderForAthletics
        , IDbDataProviderForAuthorization
        , IDbDataProviderForCalendar
        , IDbDataProviderForAddress
        , IDbDataProviderForEducation
        , IDbDataProviderForEmergencyContact
        , IDbDataProviderForMedia
        , IDbDataProviderForOccupation
        , IDbDataProviderForPhone
        , IDbDataProviderForRelationship
        , IDbDataProviderForRole
        , IDbDataProviderForSchoolInfo
        , IDbDataProviderForSecurity
        , IDbDataProviderForUser
        , IDbDataProviderForVendor
        , IDbDataProviderForCM
        , IDbDataProviderForCMPhoto
        , IDbDataProviderForAudio
        , IDbDataProviderForVideo
        , IDbDataProviderForPoll
        , IDbDataProviderForTrivia
        , IDbDataProviderForListManager
        , IDbDataProviderForPushpage
        , IDbDataProviderForStyle
        , IDbDataProviderForUserFiles
        , IDbDataProviderForGroups
        , IDbDataProviderForNotification
        , IDbDataProviderForSearch
        , IDbDataProviderForAssignment
        , IDbDataProviderForPortal
        , IDbDataProviderForPerformanceHistory
        , IDbDataProviderForMessagePodium
        , IDbDataProviderForMessage
        , IDbDataProviderForText
        , IDbDataProviderForNews
        , IDbDataProviderForEvents
        , IDbDataProviderForMobile
        , IDbDataProviderForSchedule
        , IDbDataProviderForAnnouncement
        , IDbDataProviderForFormsCommerce
        , IDbDataProviderForDirectory
        , IDbDataProviderForAttendance
        , IDbDataProviderForLink
        , IDbDataProviderForDownload
        , IDbDataProviderForImpersonate
        , IDbDataProviderForWhConsole
        , IDbDataProviderForP3Engine
        , IDbDataProviderForGradeBook
        , IDbDataProviderForReport
        , IDbDataProviderForDV
        , IDbDataProviderForAssignmentType
        , IDbDataProviderForGrading
        , IDbDataProviderForDataDirect
        , IDbDataProviderForSyllabus
        , IDbDataProviderForGradingRubric
        , IDbDataProviderForExpectations
        , IDbDataProviderForNewsComment
        , IDbDataProviderForTopic
        , IDbDataProviderForBroadcast
        , IDbDataProviderForOfficialNote
        , IDbDataProviderForWidget
        , IDbDataProviderForPageEngine
        , IDbDataProviderForDiscussion
        , IDbDataProviderForAdmissions
        , IDbDataProviderForRssReader
        , IDbDataProviderForGuidedTour
        , IDbDataProviderForOnlineSignup
        , IDbDataProviderForOnlineApplication
        , IDbDataProviderForList
        , IDbDataProviderForFaq
        , IDbDataProviderForOffer
        , IDbDataProviderForContent
        , IDbDataProviderForFormContentType
        , IDbDataProviderForAffinity
        , IDbDataProviderForAnnualFund
        , IDbDataProviderForBusinessIndex
        , IDbDataProviderForSchool
        , IDbDataProviderForResourceBoard
        , IDbDataProviderForEmergencyBulletin
        , IDbDataProviderForPlayingField
        , IDbDataProviderForMonitorTeam
        , IDbDataProviderForEnrollment
        , IDbDataProviderForIntermediateLM
        , IDbDataProviderForLearningProfile
        , IDbDataProviderForAssessment
        , IDbDataProviderForEnrollmentContract
        , IDbDataProviderForAward
        , IDbDataProviderForAdmissionsTest
        , IDbDataProviderForScheduleMaker
        , IDbDataProviderForDuplicateUsers
        , IDbDataProviderForLogging
        , IDbDataProviderForBulletinBoard
        , IDbDataProviderForAppTester
        , IDbDataProviderForAdmChecklist
        , IDbDataProviderForInquiry
        , IDbDataProviderForPeopleFinder
        , IDbDataProviderForAssignmentCenter
        , IDbDataProviderForGroupPageAccess
        , IDbDataProviderForScoreboardSettings
        , IDbDataProviderForTestScores
        , IDbDataProviderForInterests
        , IDbDataProviderForProspectChecklist
        , IDbDataProviderPreferenceSetting
        , IDbDataProviderForAdmProcessFile
        , IDbDataProviderForEEConnect
        , IDbDataProviderForAdmNeedsChecklist
        , IDbDataProviderForVenue
        , IDbDataProviderForSchoolForm
        , IDbDataProviderForMedical
        , IDbDataProviderForTransferSchool
        , IDbDataProviderForGoogleApi
        , IDbDataProviderForPersonnelTypes
        , IDbDataProviderForRegister
        , IDbDataProviderForDorm
        , IDbDataProviderForFinancials
        , IDbDataProviderForPaymentServices
        , IDbDataProviderForCustomFields
        , IDbDataProviderForLti
        , IDbDataProviderForConduct
        , IDbDataProviderForFilterableViews
        , IDbDataProviderForAdvisory
        , IDbDataProviderForConnectRE
        , IDbDataProviderForBackgroundJobs
        , IDbDataProviderForAdmProfileSettings
        , IDbDataProviderForSmartTuition
        , IDbDataProviderForSsatb
    {
        #region IDbDataProviderForTrivia Members

        // Deletes through dbo.cm_trivia_delete and returns nothing, so success can't be read from
        // a return value. Any database error reaches the caller as an exception from
        // ExecuteNonQuery.
        public void TriviaItemDelete(int id, int group_id, int loggedInUserId, Boolean need_approval, int option)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_trivia_delete"))
            {
                // Together with @group_id and @id, SchoolId scopes the delete. The acting user
                // goes in separately as @edit_user_id.
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, group_id);
                _db.AddInParameter(dbCommand, "@edit_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, id);
                // The Boolean need_approval is bound with DbType.Int32, so the procedure receives
                // it under an integer type. option is passed through with no range check.
                _db.AddInParameter(dbCommand, "@need_approval", DbType.Int32, need_approval);
                _db.AddInParameter(dbCommand, "@option", DbType.Int32, option);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion

        #region IDbDataProviderForBusinessIndex Members

        // Reads business-index items for one group from dbo.vBusinessIndex. bySubCategory and
        // loggedInUserId are both optional, and each is sent only when it carries a usable value.
        public IDataReader BusinessIndexItemsViewPC(int groupId, Boolean? bySubCategory, int? loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.vBusinessIndex"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, groupId);
                // A null bySubCategory adds no @by_subcategory parameter, so the procedure uses
                // whatever it declares for that parameter.
                if (bySubCategory.HasValue)
                    _db.AddInParameter(dbCommand, "@by_subcategory", DbType.Boolean, bySubCategory.Value);

                // Comparing a null int? with 0 yields false, so null, 0 and negative ids all leave
                // @user_id off the command. For example, 42 is sent as 42, while -1 or null send
                // nothing.
                if (loggedInUserId > 0 && loggedInUserId.HasValue)
                    _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);

                // Disposing the command when the using block ends does not close the returned
                // reader. That reader stays open until the caller closes it.
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Lists business-index categories from dbo.pm_get_business_indexes with an optional name
        // filter and paging. Each filter is added only when given: rowsPerPage 20 with pageNumber
        // 3 sends both values, and passing only one of them sends just that one.
        public IDataReader BusinessIndexCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pm_get_business_indexes"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                // A null or empty search adds no @cat_name, so an unfiltered list is requested by
                // passing either value.
                if (!String.IsNullOrEmpty(search)) _db.AddInParameter(dbCommand, "@cat_name", DbType.String, search);
                if (rowsPerPage != null) _db.AddInParameter(dbCommand, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                if (pageNumber != null) _db.AddInParameter(dbCommand, "@page_number", DbType.Int32, pageNumber.Value);

                return _db.ExecuteReader(dbCommand);
            }
        }

        #endregion

        #region IDbDataProviderForCalendar Members

        // Reads the calendar view menu for a user from dbo.app_calendar_preset_menu_app. It
        // differs from CalendarViewsPodiumGet only in the procedure it calls.
        public IDataReader CalendarViewsGet(int userId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_preset_menu_app"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                // This literal 1 is the same preset type that CalendarViewsPodiumGet and
                // CalendarPresetsGet send. The method has no argument for choosing another type.
                _db.AddInParameter(dbCommand, "@preset_type_id", DbType.Int32, 1);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Same binding as CalendarViewsGet, but it runs dbo.app_calendar_preset_menu, so the two
        // can return different menus for the same user.
        public IDataReader CalendarViewsPodiumGet(int userId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_preset_menu"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@preset_type_id", DbType.Int32, 1);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads one preset, chosen by presetId, for the given user. It uses the same fixed preset
        // type of 1 as the menu calls above.
        public IDataReader CalendarPresetsGet(int loggedInUserId, int presetId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_preset_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@preset_id", DbType.Int32, presetId);
                _db.AddInParameter(dbCommand, "@preset_type_id", DbType.Int32, 1);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads the filters stored for a preset. The user id goes in as @viewing_user_id, not
        // @user_id, because that is the name this procedure binds.
        public IDataReader CalendarFilterGet(int loggedInUserId, int presetId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_preset_filter_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@preset_id", DbType.Int32, presetId);
                _db.AddInParameter(dbCommand, "@viewing_user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // This is the only method that creates, binds and executes its command on _dbReadOnly
        // instead of _db. It returns calendar entries for a user and preset between sDate and
        // eDate.
        public IDataReader EventsGet(int pUserId, int presetId, DateTime sDate, DateTime eDate, string customFilter, bool showAthleticSchedule, bool showAthleticPractice)
        {
            using (DbCommand dbCommand = _dbReadOnly.GetStoredProcCommand("dbo.vCalendar"))
            {
                _dbReadOnly.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _dbReadOnly.AddInParameter(dbCommand, "@user_id", DbType.Int32, pUserId);
                _dbReadOnly.AddInParameter(dbCommand, "@preset_id", DbType.Int32, presetId);

                // Both range ends are non-nullable DateTime values and pass through cNull.GetNull
                // before binding, as the dates in the Facebook feed method below do.
                _dbReadOnly.AddInParameter(dbCommand, "@sDate", DbType.DateTime, cNull.GetNull(sDate));
                _dbReadOnly.AddInParameter(dbCommand, "@eDate", DbType.DateTime, cNull.GetNull(eDate));

                // customFilter is always added, even when null or empty. Unlike the optional
                // filters elsewhere in this class, it is never left off the command.
                _dbReadOnly.AddInParameter(dbCommand, "@custom_filter", DbType.String, customFilter);

                // Both athletic flags are always sent as booleans, so the caller must choose a
                // value for each one.
                _dbReadOnly.AddInParameter(dbCommand, "@show_athletic_schedule", DbType.Boolean, showAthleticSchedule);
                _dbReadOnly.AddInParameter(dbCommand, "@show_athletic_practice", DbType.Boolean, showAthleticPractice);

                return _dbReadOnly.ExecuteReader(dbCommand);
            }
        }

        // Calls the same procedure as CalendarFilterGet with the same three values. For SqlClient,
        // stored-procedure parameters bind by name, so the different order of the AddInParameter
        // calls does not change the call.
        public IDataReader EventCategoryGet(int userId, int presetId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_preset_filter_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@viewing_user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@preset_id", DbType.Int32, presetId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Lists events for management from dbo.cm_events_view. The ids are always sent, groupId,
        // the dates and the four text filters pass through cNull.GetNull, and the sort options are
        // sent only when given.
        public IDataReader EventManageGet(int userId, int accessLevel, int groupId, int contextLabelId, int contextValue, DateTime? fromDate, DateTime? toDate, string title, string desc, string location, string searchAll, string sortBy, bool? sortAsc)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_events_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@access_level", DbType.Int32, accessLevel);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, cNull.GetNull(groupId));
                _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, contextLabelId);
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, contextValue);
                // fromDate and toDate are bound as DbType.Date, which carries no time of day. A
                // value of 18:30 on some day is therefore sent as just that day.
                _db.AddInParameter(dbCommand, "@fromdate", DbType.Date, cNull.GetNull(fromDate));
                _db.AddInParameter(dbCommand, "@todate", DbType.Date, cNull.GetNull(toDate));
                _db.AddInParameter(dbCommand, "@title", DbType.String, cNull.GetNull(title));
                _db.AddInParameter(dbCommand, "@desc", DbType.String, cNull.GetNull(desc));
                _db.AddInParameter(dbCommand, "@location", DbType.String, cNull.GetNull(location));
                // searchAll is bound to the procedure's @all parameter, alongside the separate
                // title, description and location filters.
                _db.AddInParameter(dbCommand, "@all", DbType.String, cNull.GetNull(searchAll));
                if (!String.IsNullOrEmpty(sortBy)) _db.AddInParameter(dbCommand, "@sort_by", DbType.String, sortBy);
                // The nullable sortAsc boolean is sent under DbType.Int32 only when it has a
                // value. A null sortAsc leaves the sort direction to the procedure, and the same
                // applies to @sort_by when sortBy is null or empty.
                if (sortAsc != null) _db.AddInParameter(dbCommand, "@sort_asc", DbType.Int32, sortAsc.Value);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Lists event categories from dbo.pm_get_events, following the same optional-parameter
        // pattern as BusinessIndexCategoryList. It adds @ical_only, @sort_by and @sort_asc, each
        // left off when null or, for sortBy, when empty.
        public IDataReader EventCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber, Boolean? icalOnly, string sortBy, bool? sortAsc)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pm_get_events"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                if (!String.IsNullOrEmpty(search)) _db.AddInParameter(dbCommand, "@cat_name", DbType.String, search);
                if (rowsPerPage != null) _db.AddInParameter(dbCommand, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                if (pageNumber != null) _db.AddInParameter(dbCommand, "@page_number", DbType.Int32, pageNumber.Value);
                // icalOnly is a Boolean sent under DbType.Int32, as sortAsc is below it. When
                // icalOnly is null, the procedure's own handling of a missing @ical_only applies.
                if (icalOnly != null) _db.AddInParameter(dbCommand, "@ical_only", DbType.Int32, icalOnly.Value);
                if (!String.IsNullOrEmpty(sortBy)) _db.AddInParameter(dbCommand, "@sort_by", DbType.String, sortBy);
                if (sortAsc != null) _db.AddInParameter(dbCommand, "@sort_asc", DbType.Int32, sortAsc.Value);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads one event category from dbo.cm_events_group_view, with Id bound as @group_id.
        public IDataReader EventCategoryDetail(int loggedInUserId, int Id, int contentId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_events_group_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, Id);
                // @content_id is the literal 5, the same value EventCategorySave and
                // EventCategoryDelete send. All three procedure calls therefore work on the same
                // content id.
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, 5);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Inserts or updates an event category through dbo.cm_events_group_save and returns the id
        // the procedure writes to @return_id. ExecuteNonQuery must run before GetParameterValue,
        // because the output value exists only after the procedure has run.
        public int EventCategorySave(int loggedInUserId, IEventCategory category)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_events_group_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // A group_id of 0 or less leaves @group_id off the command, while a positive value
                // is sent as is. For example, 0 sends no @group_id and 17 sends 17.
                if (category.group_id > 0) _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, category.group_id);
                _db.AddInParameter(dbCommand, "@description", DbType.String, category.group_name);
                _db.AddInParameter(dbCommand, "@used_in", DbType.Int32, category.UsedIn);
                _db.AddInParameter(dbCommand, "@preview_url", DbType.String, category.PreviewUrl);
                // The indicator properties bound from here on, such as brief and long description,
                // calendar, filterable, iCal and public, all go out as DbType.Int16.
                _db.AddInParameter(dbCommand, "@brief_desc_ind", DbType.Int16, category.BriefDescriptionInd);
                _db.AddInParameter(dbCommand, "@long_desc_ind", DbType.Int16, category.LongDescriptionInd);
                _db.AddInParameter(dbCommand, "@podium_cal_ind", DbType.Int16, category.CommCalInd);
                _db.AddInParameter(dbCommand, "@filterable_ind", DbType.Int16, category.allow_filter);
                _db.AddInParameter(dbCommand, "@filter_sort", DbType.Int32, category.sort_order);
                _db.AddInParameter(dbCommand, "@custom_cal_ind", DbType.Int16, category.CustomCalendarInd);
                // The month bounds are always sent as DBNull, because no property of the category
                // feeds them.
                _db.AddInParameter(dbCommand, "@begin_month", DbType.Int32, DBNull.Value);
                _db.AddInParameter(dbCommand, "@end_month", DbType.Int32, DBNull.Value);
                _db.AddInParameter(dbCommand, "@image_icon", DbType.String, category.icon);
                _db.AddInParameter(dbCommand, "@ical_ind", DbType.Int16, category.ICalInd);
                _db.AddInParameter(dbCommand, "@ical_import_url", DbType.String, category.ICalImportURL);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@is_public", DbType.Int16, category.IsPublic);
                _db.AddInParameter(dbCommand, "@security_roles_xml", DbType.String, category.SecurityRolesXml);
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, 5);

                // The size 4 is the byte width of the Int32 output value.
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(dbCommand);

                // Convert.ToInt32 throws InvalidCastException on DBNull. If the procedure leaves
                // @return_id unset, the save reaches the caller as an exception rather than as a
                // zero id.
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));
            }
        }

        // Deletes an event category through dbo.cm_events_group_delete but runs it with
        // ExecuteReader, so the caller gets whatever result set the procedure produces and must
        // close that reader.
        public IDataReader EventCategoryDelete(int loggedInUserId, int categoryId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_events_group_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, categoryId);
                // @auto_delete is always 1 here, so callers have no way to send any other value.
                _db.AddInParameter(dbCommand, "@auto_delete", DbType.Int32, 1);
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, 5);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads one event's detail from dbo.cm_event_view_detail, scoped only by SchoolId and
        // eventId.
        public IDataReader EventDetailGet(int loggedInUserId, int eventId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_event_view_detail"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@event_id", DbType.Int32, eventId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Lists events from dbo.ws_eventsget with @podium fixed to true. categoryId is a string
        // bound as text to @group_id, so the procedure, not this method, interprets its contents.
        public IDataReader EventItemListAll(int loggedInUserId, string categoryId, DateTime startDate, DateTime endDate, int? contextLabelId, int? contextValue, DateTime? modDate)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_eventsget"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@podium", DbType.Boolean, true);
                _db.AddInParameter(dbCommand, "@group_id", DbType.String, categoryId);
                // startDate and endDate are bound as DbType.Date and lose any time of day. The
                // nullable context values and modDate are bound directly, without cNull.GetNull.
                _db.AddInParameter(dbCommand, "@sdate", DbType.Date, startDate);
                _db.AddInParameter(dbCommand, "@edate", DbType.Date, endDate);
                _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, contextLabelId);
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, contextValue);
                _db.AddInParameter(dbCommand, "@mod_date", DbType.Date, modDate);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads event categories from dbo.ws_eventsgroupget2, with the enum associationId bound as
        // DbType.Int32. The school parameter here is named @schoolid, without an underscore, to
        // match this procedure.
        public IDataReader EventCategoryGetAll(int loggedInUserId, string categoryId, int? eventId, clEnum.cEnum.AssociationEnum? associationId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_eventsgroupget2"))
            {
                _db.AddInParameter(dbCommand, "@schoolid", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.String, categoryId);
                _db.AddInParameter(dbCommand, "@event_id", DbType.Int32, eventId);
                _db.AddInParameter(dbCommand, "@association_id", DbType.Int32, associationId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Builds the event feed used for the Facebook page content. categoryXml is bound as
        // DbType.Xml, so the server must be able to parse it as XML before the procedure runs.
        public IDataReader EventItemPageContentListForFacebook(int pUserId, string categoryXml, DateTime sDate, DateTime eDate, int? numberOfRows)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ffp_eventcategorypagecontent_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@category_id", DbType.Xml, categoryXml);

                _db.AddInParameter(dbCommand, "@sDate", DbType.DateTime, cNull.GetNull(sDate));
                _db.AddInParameter(dbCommand, "@eDate", DbType.DateTime, cNull.GetNull(eDate));

                // @row_num is sent only for a positive count. Null, 0 or -5 leave the row limit to
                // the procedure, while 10 sends 10.
                if (numberOfRows != null && numberOfRows.Value > 0)
                    _db.AddInParameter(dbCommand, "@row_num", DbType.Int32, numberOfRows.Value);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Returns the event category groups for the Facebook page content. Only SchoolId is sent,
        // so the result is the same for every user of a school.
        public IDataReader EventCategoryPageContentListForFacebook(int userId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ffp_eventpagecontentgroup_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads school roles from dbo.pd_ddlb_school_roles_with_no_manager, with SchoolId as the
        // only input.
        public IDataReader EventCategoryRoleList(int userId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_ddlb_school_roles_with_no_manager"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads the categories named in groupIdList. The whole list is passed as one string in
        // @group_list, and the procedure splits it.
        public IDataReader EventCategoryGetSelected(string groupIdList)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_events_group_list"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@group_list", DbType.String, groupIdList);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Saves an event through dbo.cm_event_new_save and returns the id the procedure writes to
        // @return_id. Several inputs are fixed rather than taken from the caller: registration,
        // recurrence, contact fields and the @web_api flag.
        public int EventSave(int loggedInUser, int? eventId, string selectGroupsXml, DateTime startDate, DateTime endDate, string location, int? buildingRoomId, string title, string description)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_event_new_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // A null eventId leaves @id off the command, while a value sends that event's id.
                if (eventId.HasValue) _db.AddInParameter(dbCommand, "@id", DbType.Int32, eventId);
                _db.AddInParameter(dbCommand, "@select_groups_xml", DbType.String, cNull.GetNull(selectGroupsXml));
                // @registration_id is always DBNull, so this method never links an event to a
                // registration.
                _db.AddInParameter(dbCommand, "@registration_id", DbType.Int32, DBNull.Value);
                _db.AddInParameter(dbCommand, "@event_date_start", DbType.DateTime, cNull.GetNull(startDate));
                _db.AddInParameter(dbCommand, "@event_date_finish", DbType.DateTime, cNull.GetNull(endDate));
                _db.AddInParameter(dbCommand, "@location", DbType.String, cNull.GetNull(location));
                _db.AddInParameter(dbCommand, "@building_room_id", DbType.Int32, cNull.GetNull(buildingRoomId));
                // The contact email, display name and short description are always passed with no
                // value.
                _db.AddInParameter(dbCommand, "@contact_email", DbType.String, null);
                _db.AddInParameter(dbCommand, "@email_display_name", DbType.String, null);
                _db.AddInParameter(dbCommand, "@short_description", DbType.String, null);
                _db.AddInParameter(dbCommand, "@url", DbType.String, cNull.GetNull(title));
                _db.AddInParameter(dbCommand, "@description", DbType.String, cNull.GetNull(description));
                // The recurrence fields are fixed to DBNull, 0 and 0, so an event saved here
                // carries no recurrence settings.
                _db.AddInParameter(dbCommand, "@recurrence", DbType.String, DBNull.Value);
                _db.AddInParameter(dbCommand, "@rec_pattern", DbType.String, DBNull.Value);
                _db.AddInParameter(dbCommand, "@recurrence_id", DbType.Int32, 0);
                _db.AddInParameter(dbCommand, "@detach", DbType.Int32, 0);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
                // The output parameter is added before @web_api. For SqlClient, stored-procedure
                // parameters bind by name, so the order of these calls does not matter.
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);
                _db.AddInParameter(dbCommand, "@web_api", DbType.Boolean, true);

                // this._db is the same object as _db used above, so the command runs on the
                // database that created it.
                this._db.ExecuteNonQuery(dbCommand);

                // As in EventCategorySave, a @return_id left as DBNull makes Convert.ToInt32 throw
                // InvalidCastException instead of returning an id.
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));
            }
        }

        #endregion        

    }
}
