/*
 * Wraps SQL Server stored procedures for calendar presets and categories, per-viewer calendar
 * views and "my calendar" settings, iCal feed refresh bookkeeping, store categories and products,
 * address geocodes and a faculty and staff directory. Each method asks a database object, _db or
 * _dbReadOnly, for a stored procedure command and binds the instance's SchoolId plus the caller's
 * arguments. It then runs the command and hands back an open reader, an int read from an output
 * parameter or a row count, or nothing. Several names come in overloads that differ by taking an
 * explicit schoolId, by adding a settingsType key, or by which database object runs them.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nCalendar;

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProvider,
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
        IDbDataProviderForAssessnent,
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
        IDbDataProviderForTransferSchool
    {
        // Builds the directory query with only the filters the caller supplies. dispDeptLevel and
        // the school are always sent, while the four narrowing arguments are added one by one only
        // when present, so the procedure sees a shorter parameter list rather than explicit nulls.
        public IDataReader GetFacultyStaffDirResultsPC(bool dispDeptLevel, Int32? gradeId, Int32? deptId, string lastInit, string levels)
        {
            // The using block disposes the command as the method returns, but the reader handed
            // back is still open and its connection stays busy until the caller disposes it.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_staff_faculty_view"))
            {
                // SchoolId comes from the provider instance, not from an argument, so every row
                // read here is limited to the school this provider was built for.
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@display_dept_level", DbType.Boolean, dispDeptLevel);

                // A null grade or department id adds no parameter at all, so the procedure falls
                // back to whatever default it declares for it. This differs from the cNull.GetNull
                // pattern below, which always sends the parameter. Example: gradeId null and
                // deptId 7 binds @dept_id only.
                if (gradeId != null)
                    _db.AddInParameter(dbCommand, "@grade_id", DbType.Int32, gradeId);

                if (deptId != null)
                    _db.AddInParameter(dbCommand, "@dept_id", DbType.Int32, deptId);

                // String.IsNullOrEmpty treats null and "" alike, so neither sends @last_init,
                // while a single space is not empty and is sent as a one-character filter.
                if (!String.IsNullOrEmpty(lastInit))
                    _db.AddInParameter(dbCommand, "@last_init", DbType.String, lastInit);

                // levels is sent as one string. Its format is whatever the procedure parses, since
                // nothing here checks or splits it.
                if (!String.IsNullOrEmpty(levels))
                    _db.AddInParameter(dbCommand, "@levels", DbType.String, levels);

                // ExecuteReader opens the connection and runs the procedure, and the rows are read
                // lazily by the caller through the returned reader.
                return _db.ExecuteReader(dbCommand);
            }
        }

        #region Calendar Section
        // Lists calendar presets the user may manage, optionally narrowed to one category. When
        // categoryId is null, the parameter is still bound, unlike the directory query's omitted
        // filters.
        public IDataReader CalendarMgmtListGet(int loggedInUserId, int? categoryId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_mgmt_list_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);

                // categoryId goes through cNull.GetNull, so @category_id is always present in the
                // call whether or not the nullable int has a value.
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, cNull.GetNull(categoryId));

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads a single preset by presetId for the logged-in user. The same school, user and
        // preset triple keys the filters, filter access and access reads that follow.
        public IDataReader CalendarMgmtGet(int loggedInUserId, int presetId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_mgmt_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@preset_id", DbType.Int32, presetId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Returns the filters stored for one preset, keyed exactly as CalendarMgmtGet is, so a
        // caller can load a preset and its filters with the same two ids.
        public IDataReader CalendarMgmtFiltersGet(int loggedInUserId, int presetId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_mgmt_filters_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@preset_id", DbType.Int32, presetId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads filter-level access for the preset. It takes the same three keys as
        // CalendarMgmtFiltersGet and differs from it only in the procedure it runs.
        public IDataReader CalendarMgmtFilterAccessGet(int loggedInUserId, int presetId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_mgmt_filter_access_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@preset_id", DbType.Int32, presetId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads preset-level access, the read-side counterpart of the AccessXml that
        // CalendarMgmtSave writes.
        public IDataReader CalendarMgmtAccessGet(int loggedInUserId, int presetId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_mgmt_access_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@preset_id", DbType.Int32, presetId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Lists calendar categories for the user. A null categoryId is still bound through
        // cNull.GetNull, matching CalendarMgmtListGet's handling of the same argument.
        public IDataReader CalendarCategoryListGet(int loggedInUserId, int? categoryId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_categories_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, cNull.GetNull(categoryId));

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Saves a preset from an ICalendarMgmt and returns the id read back from the @return_id
        // output parameter. PresetId and PresetUserId pass through cNull.GetNull, and every other
        // property is bound as it is.
        public int CalendarMgmtSave(int loggedInUserId, nBusObjInterfaces.nCalendar.ICalendarMgmt calendar)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_mgmt_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@preset_id", DbType.Int32, cNull.GetNull(calendar.PresetId));
                // PresetTypeId, SortOrder and Mode are bound with no null handling, so they reach
                // the procedure exactly as the object holds them.
                _db.AddInParameter(dbCommand, "@preset_type_id", DbType.Int32, calendar.PresetTypeId);
                _db.AddInParameter(dbCommand, "@preset_user_id", DbType.Int32, cNull.GetNull(calendar.PresetUserId));
                // The object's Name property is stored under @short_description, so the property
                // name and the parameter name differ.
                _db.AddInParameter(dbCommand, "@short_description", DbType.String, calendar.Name);
                _db.AddInParameter(dbCommand, "@sort_order", DbType.Int32, calendar.SortOrder);
                _db.AddInParameter(dbCommand, "@display_on_nav", DbType.Boolean, calendar.DisplayOnNav);
                _db.AddInParameter(dbCommand, "@inc_practice", DbType.Boolean, calendar.IncPractice);
                _db.AddInParameter(dbCommand, "@background_color", DbType.String, calendar.BackgroundColor);
                _db.AddInParameter(dbCommand, "@text_color", DbType.String, calendar.TextColor);
                // Access rules and filters travel as two XML documents in the same call, so one
                // save writes the preset, its access and its filters together.
                _db.AddInParameter(dbCommand, "@access_xml", DbType.Xml, calendar.AccessXml);
                _db.AddInParameter(dbCommand, "@filters_xml", DbType.Xml, calendar.FiltersXml);
                _db.AddInParameter(dbCommand, "@mode", DbType.Int32, calendar.Mode);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // The size 4 is the byte width of an Int32 and is needed because output parameters
                // must declare a size before execution.
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);

                // ExecuteNonQuery must run before the output is read, since @return_id holds no
                // value until the procedure has finished.
                _db.ExecuteNonQuery(dbCommand);

                // This read happens inside the using block, before the command is disposed. If the
                // procedure leaves @return_id unassigned, the value comes back as DBNull and
                // Convert.ToInt32 throws InvalidCastException.
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));
            }
        }

        // This overload takes schoolId from the caller instead of this.SchoolId. The
        // three-argument overload below binds the same procedure and parameters but uses the
        // instance's SchoolId.
        public IDataReader CalendarCategorySortSave(int schoolId, int categoryId, string calendarXML, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_mgmt_sort"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, schoolId);
                // categoryId is a plain int here, so its value is always present when passed
                // through cNull.GetNull.
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, cNull.GetNull(categoryId));
                _db.AddInParameter(dbCommand, "@calendars_xml", DbType.Xml, calendarXML);
                _db.AddInParameter(dbCommand, "@last_modified_user_id", DbType.Int32, loggedInUserId);

                // A reader is returned from a save, so the caller must still dispose it to release
                // the connection.
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Deletes a preset for an explicit schoolId. The two-argument overload below does the same
        // for the instance's SchoolId.
        public void CalendarMgmtDelete(int schoolId, int calendarId, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_preset_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(dbCommand, "@preset_id", DbType.Int32, cNull.GetNull(calendarId));
                _db.AddInParameter(dbCommand, "@last_modified_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Reads the viewer's calendar action settings, the values CalendarMgmtActionsSave writes
        // under the same school and user.
        public IDataReader CalendarMgmtActionsGet(int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_view_actions_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@viewer_user_id", DbType.Int32, loggedInUserId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Saves the viewer's calendar action settings. The viewer id is bound as @user_id here,
        // while the matching read binds it as @viewer_user_id.
        public void CalendarMgmtActionsSave(int loggedInUserId, nBusObjInterfaces.nCalendar.ICalendarMgmtActions actions)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_view_actions_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);

                // allowICal is the only property of the actions object that is sent, so any other
                // setting on it is not stored by this call.
                _db.AddInParameter(dbCommand, "@allow_ical_ind", DbType.Boolean, actions.allowICal);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Six-argument form of the view list. It runs on _db and sends no settings type, while the
        // seven-argument overload adds @settings_type_id and runs on _dbReadOnly.
        public IDataReader CalendarViewListGet(int loggedInUserId, DateTime startDate, DateTime endDate, int? zoneNumber, int? calendarUserId, int? presetId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_view_list_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@viewer_user_id", DbType.Int32, loggedInUserId);

                // The three optional ids pass through cNull.GetNull, so each parameter is sent
                // whether or not the caller supplied a value.
                _db.AddInParameter(dbCommand, "zone_number", DbType.Int32, cNull.GetNull(zoneNumber));
                _db.AddInParameter(dbCommand, "calendar_user_id", DbType.Int32, cNull.GetNull(calendarUserId));
                _db.AddInParameter(dbCommand, "preset_id", DbType.Int32, cNull.GetNull(presetId));

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads view settings with no settings type. The two-argument overload adds
        // @settings_type_id and reads through _dbReadOnly instead of _db.
        public IDataReader CalendarViewSettingsGet(int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_view_settings_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@viewer_user_id", DbType.Int32, loggedInUserId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Saves one calendar's view settings with no settings type. It binds the same values as
        // the settingsType overload below except @settings_type_id.
        public void CalendarViewSettingsSave(int loggedInUserId, nBusObjInterfaces.nCalendar.ICalendarView calendar)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_view_settings_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@preset_id", DbType.Int32, cNull.GetNull(calendar.PresetId));
                _db.AddInParameter(dbCommand, "@calendar_user_id", DbType.Int32, cNull.GetNull(calendar.UserId));
                _db.AddInParameter(dbCommand, "@viewer_user_id", DbType.Int32, cNull.GetNull(loggedInUserId));

                // SelectedInd and FiltersXml are bound as they are, while the three ids above go
                // through cNull.GetNull.
                _db.AddInParameter(dbCommand, "@calendar_selected", DbType.Boolean, calendar.SelectedInd);
                _db.AddInParameter(dbCommand, "@filters_xml", DbType.Xml, calendar.FiltersXml);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Saves many view settings from one XML document and returns ExecuteNonQuery's
        // rows-affected count. SQL Server reports -1 when the procedure turns row counting off, so
        // the number reflects the procedure body, not how many calendars were in the XML.
        public int CalendarViewSettingsBulkSave(int loggedInUserId, int settingsType, string calendarXml)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_view_settings_bulk_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@viewer_user_id", DbType.Int32, cNull.GetNull(loggedInUserId));

                _db.AddInParameter(dbCommand, "@settings_type_id", DbType.Int32, settingsType);
                _db.AddInParameter(dbCommand, "@xml", DbType.Xml, calendarXml);

                return _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Group items for calendarUserId as seen by the logged-in viewer, within the start and end
        // window. The school items, athletics filters and group filters reads bind the same five
        // parameters and differ only in the procedure they run.
        public IDataReader CalendarViewDataGroupItemListGet(int loggedInUserId, int calendarUserId, DateTime startDate, DateTime endDate)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_view_group_items_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@calendar_user_id", DbType.Int32, calendarUserId);
                _db.AddInParameter(dbCommand, "@viewer_user_id", DbType.Int32, loggedInUserId);
                // Both bounds are sent with their time parts, so a window ending at midnight
                // excludes anything later on that day unless the caller moves the end forward.
                _db.AddInParameter(dbCommand, "@start_date", DbType.DateTime, startDate);
                _db.AddInParameter(dbCommand, "@end_date", DbType.DateTime, endDate);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // School-wide items for the same viewer, calendar user and window as the group items read.
        public IDataReader CalendarViewDataSchoolItemListGet(int loggedInUserId, int calendarUserId, DateTime startDate, DateTime endDate)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_view_school_items_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@calendar_user_id", DbType.Int32, calendarUserId);
                _db.AddInParameter(dbCommand, "@viewer_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@start_date", DbType.DateTime, startDate);
                _db.AddInParameter(dbCommand, "@end_date", DbType.DateTime, endDate);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Schedule items for the calendar user. Two persona ids are added to the five shared
        // parameters, one for the calendar owner and one for the viewer. MyCalendarScheduleList
        // sends the same seven values but runs on _dbReadOnly.
        public IDataReader CalendarViewDataScheduleItemListGet(int loggedInUserId, int calendarUserId, DateTime startDate, DateTime endDate, int calendarUserPersonaId, int viewerUserPersonaId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_view_schedule_items_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@calendar_user_id", DbType.Int32, calendarUserId);
                _db.AddInParameter(dbCommand, "@viewer_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@start_date", DbType.DateTime, startDate);
                _db.AddInParameter(dbCommand, "@end_date", DbType.DateTime, endDate);
                _db.AddInParameter(dbCommand, "@calendar_user_persona_id", DbType.Int32, calendarUserPersonaId);
                _db.AddInParameter(dbCommand, "@viewer_user_persona_id", DbType.Int32, viewerUserPersonaId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Athletics filter choices for the calendar user in the window, keyed like the item reads
        // so filters and items can come from the same arguments.
        public IDataReader CalendarViewDataAthleticsFilterListGet(int loggedInUserId, int calendarUserId, DateTime startDate, DateTime endDate)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_view_athletics_filters_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@calendar_user_id", DbType.Int32, calendarUserId);
                _db.AddInParameter(dbCommand, "@viewer_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@start_date", DbType.DateTime, startDate);
                _db.AddInParameter(dbCommand, "@end_date", DbType.DateTime, endDate);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Group filter choices for the calendar user in the window, the filter counterpart of
        // CalendarViewDataGroupItemListGet.
        public IDataReader CalendarViewDataGroupFilterListGet(int loggedInUserId, int calendarUserId, DateTime startDate, DateTime endDate)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_view_group_filters_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@calendar_user_id", DbType.Int32, calendarUserId);
                _db.AddInParameter(dbCommand, "@viewer_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@start_date", DbType.DateTime, startDate);
                _db.AddInParameter(dbCommand, "@end_date", DbType.DateTime, endDate);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Writes one iCal audit row for a feed request. It records the direction string, the
        // requested feed window, the optional events group, notes and whether the request
        // succeeded. Nothing is returned.
        public void ICalRefreshAuditLogEntry(int loggedInUserId, string direction, int? eventsGroupId, DateTime feedStart, DateTime feedEnd, string notes, bool success)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ical_auditlog_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@direction", DbType.String, direction);
                _db.AddInParameter(dbCommand, "@request_start", DbType.DateTime, feedStart);
                _db.AddInParameter(dbCommand, "@request_end", DbType.DateTime, feedEnd);
                // eventsGroupId and notes pass through cNull.GetNull, so a null group or note
                // still sends the parameter.
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, cNull.GetNull(eventsGroupId));
                _db.AddInParameter(dbCommand, "@viewer_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@notes", DbType.String, cNull.GetNull(notes));
                _db.AddInParameter(dbCommand, "@success_ind", DbType.Boolean, success);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Lists iCal event groups for the school. A null eventsGroupId is still bound through
        // cNull.GetNull rather than dropped.
        public IDataReader iCalRefreshEventCategoryList(int loggedInUserId, int? eventsGroupId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ical_refresh_events_group_list"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@events_group_id", DbType.Int32, cNull.GetNull(eventsGroupId));

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Lists the events of one group between stDate and endDate. eventsGroupId is a plain int
        // here, so this call always names a single group.
        public IDataReader iCalRefreshEventList(int loggedInUserId, int eventsGroupId, DateTime stDate, DateTime endDate)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ical_refresh_events_list"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@events_group_id", DbType.Int32, eventsGroupId);
                _db.AddInParameter(dbCommand, "@start_date", DbType.DateTime, stDate);
                _db.AddInParameter(dbCommand, "@end_date", DbType.DateTime, endDate);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Returns a reader over the school's time zone data, scoped only by SchoolId.
        public IDataReader iCalGetSchoolTimeZone(int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ical_get_school_timezone"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Records a group's refresh state and returns the procedure's @result_code. As in
        // CalendarMgmtSave, the output must be read after ExecuteNonQuery, and an unassigned
        // output comes back as DBNull, which makes Convert.ToInt32 throw.
        public int iCalRefreshStatusSave(int loggedInUserId, int eventsGroupId, bool completed, string refreshStatus)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ical_refresh_status_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@viewer_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, eventsGroupId);
                _db.AddInParameter(dbCommand, "@completed_ind", DbType.Boolean, completed);
                // A null refreshStatus is still bound through cNull.GetNull, so the procedure
                // receives the parameter either way.
                _db.AddInParameter(dbCommand, "@refresh_status", DbType.String, cNull.GetNull(refreshStatus));

                _db.AddOutParameter(dbCommand, "@result_code", DbType.Int32, 4);

                _db.ExecuteNonQuery(dbCommand);

                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@result_code"));
            }
        }
        #endregion

        #region FormsCommerce
        /// <summary>
        /// Wrapper method for fc_store_order_charge_credit_view
        /// </summary>
        /// <param name="userId">Logged In User id</param>
        /// <param name="categoryId">Category id</param>
        /// <param name="schoolYearLabel">School year label, string value.</param>
        /// <returns>Reader of Charge Credit products</returns>
        public IDataReader StoreProductChargesCreditView(int userId, int categoryId, string schoolYearLabel)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_order_charge_credit_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                // categoryId is a plain int and schoolYearLabel a string. Both pass through
                // cNull.GetNull and are therefore always bound.
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, cNull.GetNull(categoryId));
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, cNull.GetNull(schoolYearLabel));

                return _db.ExecuteReader(dbCommand);
            }
        }


        /// <summary>
        /// Wrapper method for fc_store_order_materials_view
        /// </summary>
        public IDataReader StoreProductMaterialsView(int userId, int reservationId)
        {
            // Materials for one reservation, bound for the given userId rather than a logged-in id
            // read from the instance.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_order_materials_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@reservation_id", DbType.Int32, reservationId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // The bool overload runs fc_store_category_view with a public flag, while the
        // parameterless overload below runs a different procedure. Which one runs depends only on
        // whether an argument is given.
        public IDataReader StoreCategoryList(bool showPublic)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_category_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@public", DbType.Boolean, showPublic);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Calling StoreCategoryList with no argument selects this overload and its manager
        // procedure, scoped by school alone.
        public IDataReader StoreCategoryList()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_category_view_manager"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Saves store categories from one XML document. The modifier id is taken as an argument
        // rather than from the instance.
        public void StoreCategoriesSave(string xml, int last_modify_user_id)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_category_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@category_xml", DbType.Xml, xml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, last_modify_user_id);

                _db.ExecuteNonQuery(dbCommand);
            }
        }
        #endregion




    // Saves geocodes for a batch of addresses, passed together as one XML document, so a single
    // round trip covers every address in it. lastModify is recorded as @last_modify_user_id.
    // Nothing is returned, and failures surface only as exceptions from ExecuteNonQuery.
    public void AddressGeocodeSave(string addressXml, int lastModify)
    {
      // Unlike the methods above, this command variable is typed var. It is still the DbCommand
      // that the using block disposes.
      using (var dbCmd = _db.GetStoredProcCommand("dbo.user_address_geocode_save"))
      {
        // SchoolId is the same instance property the methods above read as this.SchoolId.
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        // DbType.Xml sends the string as an XML value, so the server rejects text that is not
        // well-formed XML before the procedure body runs.
        _db.AddInParameter(dbCmd, "@address_xml", DbType.Xml, addressXml);
        _db.AddInParameter(dbCmd, "@last_modify_user_id", DbType.Int32, lastModify);
        _db.ExecuteNonQuery(dbCmd);
      }
    }

    // Saves a new calendar order for one category, sent together as one XML document, and returns
    // a reader over whatever rows the procedure selects. The caller must dispose that reader even
    // if it ignores the rows, or the connection stays open. The modifier parameter is
    // @last_modified_user_id here and in CalendarMgmtDelete, but @last_modify_user_id in
    // CalendarMgmtSave and AddressGeocodeSave, and each name must match its own procedure.
    public IDataReader CalendarCategorySortSave(int categoryId, string calendarXML, int loggedInUserId)
    {
      // Binds the same procedure and parameters as the four-argument overload, except that the
      // school comes from the instance rather than from a caller-supplied schoolId.
      using (var dbCmd = _db.GetStoredProcCommand("dbo.app_calendar_mgmt_sort"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@category_id", DbType.Int32, cNull.GetNull(categoryId));
        _db.AddInParameter(dbCmd, "@calendars_xml", DbType.Xml, calendarXML);
        _db.AddInParameter(dbCmd, "@last_modified_user_id", DbType.Int32, loggedInUserId);
        return _db.ExecuteReader(dbCmd);
      }
    }

    // Deletes a preset through dbo.app_calendar_preset_delete, binding calendarId as @preset_id,
    // the same key that CalendarMgmtGet and the other preset reads take. A plain int is passed
    // through cNull.GetNull here, as in CalendarCategorySortSave.
    public void CalendarMgmtDelete(int calendarId, int loggedInUserId)
    {
      // The same delete as the three-argument overload, scoped to the instance's SchoolId instead
      // of a passed schoolId.
      using (var dbCmd = _db.GetStoredProcCommand("dbo.app_calendar_preset_delete"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@preset_id", DbType.Int32, cNull.GetNull(calendarId));
        _db.AddInParameter(dbCmd, "@last_modified_user_id", DbType.Int32, loggedInUserId);
        _db.ExecuteNonQuery(dbCmd);
      }
    }

    // Lists the calendars the viewer can choose from for one settings type within the startDate to
    // endDate window. settingsTypeId is the same key that MyCalendarSettingsSave and
    // MyCalendarSettingsBulkSave write under.
    public IDataReader MyCalendarList(int loggedInUserId, int settingsTypeId, DateTime startDate, DateTime endDate)
    {
      // The viewer id is bound as @viewer_user_id here, while the event and assignment lists bind
      // it as @user_id.
      using (var dbCmd = _db.GetStoredProcCommand("dbo.mycalendar_list"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@viewer_user_id", DbType.Int32, loggedInUserId);
        _db.AddInParameter(dbCmd, "@settings_type_id", DbType.Int32, settingsTypeId);
        // Both dates keep their time parts as DbType.DateTime, so the caller decides whether the
        // end bound covers the whole last day, for example by passing midnight of the following
        // day.
        _db.AddInParameter(dbCmd, "@start_date", DbType.DateTime, startDate);
        _db.AddInParameter(dbCmd, "@end_date", DbType.DateTime, endDate);
        return _db.ExecuteReader(dbCmd);
      }
    }

    // Saves one calendar's selection for the viewer under settingsTypeId. Every calendar field is
    // bound as it is, with no cNull.GetNull, unlike CalendarViewSettingsSave. The FilterLeadPk
    // property goes to @association_pk, so the property name and the parameter name differ.
    public void MyCalendarSettingsSave(int loggedInUserId, int settingsTypeId, IMyCalendar calendar)
    {
      using (var dbCmd = _db.GetStoredProcCommand("dbo.mycalendar_settings_save"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@viewer_user_id", DbType.Int32, loggedInUserId);
        _db.AddInParameter(dbCmd, "@settings_type_id", DbType.Int32, settingsTypeId);
        // PresetId and CalendarUserId are bound with no null handling, so the values on the
        // IMyCalendar reach the procedure as they are.
        _db.AddInParameter(dbCmd, "@preset_id", DbType.Int32, calendar.PresetId);
        _db.AddInParameter(dbCmd, "@calendar_user_id", DbType.Int32, calendar.CalendarUserId);
        _db.AddInParameter(dbCmd, "@selected", DbType.Boolean, calendar.Selected);
        // AssociationId and FilterLeadPk travel together as the association's id and key, and both
        // come from the same calendar object.
        _db.AddInParameter(dbCmd, "@association_id", DbType.Int32, calendar.AssociationId);
        _db.AddInParameter(dbCmd, "@association_pk", DbType.Int32, calendar.FilterLeadPk);

        _db.ExecuteNonQuery(dbCmd);
      }
    }

    // Saves many calendar selections at once as one XML document, under the same viewer and
    // settings type keys as MyCalendarSettingsSave. The XML passes through cNull.GetNull, whereas
    // CalendarViewSettingsBulkSave sends its XML as it is. Nothing is returned.
    public void MyCalendarSettingsBulkSave(int loggedInUserId, int settingsTypeId, string calendarXml)
    {
      using (var dbCmd = _db.GetStoredProcCommand("dbo.mycalendar_settings_bulk_save"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@viewer_user_id", DbType.Int32, loggedInUserId);
        _db.AddInParameter(dbCmd, "@settings_type_id", DbType.Int32, settingsTypeId);
        // The XML string is bound as DbType.Xml, so the server parses it before the procedure runs
        // and text that is not well-formed fails the call.
        _db.AddInParameter(dbCmd, "@xml", DbType.Xml, cNull.GetNull(calendarXml));
        _db.ExecuteNonQuery(dbCmd);
      }
    }

    // Lists events for the user in the date window. filterstring is passed unchanged as text, with
    // no null handling, so its format is agreed between callers and the procedure.
    // MyCalendarAssignmentList and MyCalendarAthleticResults take a string of the same name, and
    // showPractice is the only flag among these listings.
    public IDataReader MyCalendarEventList(int loggedInUserId, DateTime startDate, DateTime endDate, string filterstring, bool showPractice)
    {
      // Events are read through _db, while the schedule list in this group reads through
      // _dbReadOnly.
      using (var dbCmd = _db.GetStoredProcCommand("dbo.mycalendar_event_list"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@user_id", DbType.Int32, loggedInUserId);
        _db.AddInParameter(dbCmd, "@start_date", DbType.DateTime, startDate);
        _db.AddInParameter(dbCmd, "@end_date", DbType.DateTime, endDate);
        _db.AddInParameter(dbCmd, "@filterstring", DbType.String, filterstring);
        // showPractice decides whether practice entries are requested, so the same window and
        // filterstring can return two different event sets.
        _db.AddInParameter(dbCmd, "@show_practice", DbType.Boolean, showPractice);
        return _db.ExecuteReader(dbCmd);
      }
    }

    // Lists assignments for the user in the date window, narrowed by filterstring in the same way
    // as the event list but with no practice flag.
    public IDataReader MyCalendarAssignmentList(int loggedInUserId, DateTime startDate, DateTime endDate, string filterstring)
    {
      // Assignments use the same school, user, window and filterstring arguments as the event
      // list. The start date is bound under the name begin_date.
      using (var dbCmd = _db.GetStoredProcCommand("dbo.mycalendar_assignment_list"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@user_id", DbType.Int32, loggedInUserId);
        _db.AddInParameter(dbCmd, "begin_date", DbType.DateTime, startDate);
        _db.AddInParameter(dbCmd, "@end_date", DbType.DateTime, endDate);
        _db.AddInParameter(dbCmd, "@filterstring", DbType.String, filterstring);
        return _db.ExecuteReader(dbCmd);
      }
    }

    // Reads the schedule of calendarUserId as seen by the logged-in user, each with their own
    // persona id, so the viewer and the calendar owner can be different people. Every step uses
    // _dbReadOnly: creating the command, adding the parameters and executing it. The whole call
    // therefore stays on that one database object.
    public IDataReader MyCalendarScheduleList(int loggedInUserId, int calendarUserId, DateTime startDate, DateTime endDate, int calendarUserPersonaId, int viewerUserPersonaId)
    {
      // The command is created by _dbReadOnly, and the parameters and execution go through the
      // same object that created it.
      using (var dbCmd = _dbReadOnly.GetStoredProcCommand("dbo.mycalendar_schedule_list"))
      {
        _dbReadOnly.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _dbReadOnly.AddInParameter(dbCmd, "@calendar_user_id", DbType.Int32, calendarUserId);
        _dbReadOnly.AddInParameter(dbCmd, "@viewer_user_id", DbType.Int32, loggedInUserId);
        _dbReadOnly.AddInParameter(dbCmd, "@start_date", DbType.DateTime, startDate);
        _dbReadOnly.AddInParameter(dbCmd, "@end_date", DbType.DateTime, endDate);
        _dbReadOnly.AddInParameter(dbCmd, "@calendar_user_persona_id", DbType.Int32, calendarUserPersonaId);
        _dbReadOnly.AddInParameter(dbCmd, "@viewer_user_persona_id", DbType.Int32, viewerUserPersonaId);
        return _dbReadOnly.ExecuteReader(dbCmd);
      }
    }

    // Returns athletic results scoped only by the school and filterstring. No user or date
    // arguments are sent, so within a school the rows depend on filterstring alone.
    public IDataReader MyCalendarAthleticResults(string filterstring)
    {
      // Only two parameters are sent, so a call with the same filterstring returns the same rows
      // for every user of the school.
      using (var dbCmd = _db.GetStoredProcCommand("dbo.mycalendar_athletic_results"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@filterstring", DbType.String, filterstring);
        return _db.ExecuteReader(dbCmd);

      }
    }

    // Lists calendars for a view under settingsType. The zone, calendar user and preset are
    // optional narrowing ids, each passed through cNull.GetNull. Like the schedule list, it runs
    // entirely on _dbReadOnly, while the matching write, CalendarViewSettingsSave, goes through
    // _db.
    public IDataReader CalendarViewListGet(int loggedInUserId, DateTime startDate, DateTime endDate, int? zoneNumber, int? calendarUserId, int? presetId, int settingsType)
    {
      // The three optional ids are sent whether or not they have values. @settings_type_id keys
      // the list, as it does CalendarViewSettingsGet and CalendarViewSettingsSave in this
      // settings-type group.
      using (var dbCmd = _dbReadOnly.GetStoredProcCommand("dbo.app_calendar_view_list_get"))
      {
        _dbReadOnly.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _dbReadOnly.AddInParameter(dbCmd, "@viewer_user_id", DbType.Int32, loggedInUserId);
        _dbReadOnly.AddInParameter(dbCmd, "zone_number", DbType.Int32, cNull.GetNull(zoneNumber));
        _dbReadOnly.AddInParameter(dbCmd, "calendar_user_id", DbType.Int32, cNull.GetNull(calendarUserId));
        _dbReadOnly.AddInParameter(dbCmd, "preset_id", DbType.Int32, cNull.GetNull(presetId));
        _dbReadOnly.AddInParameter(dbCmd, "@settings_type_id", DbType.Int32, settingsType);
        return _dbReadOnly.ExecuteReader(dbCmd);
      }
    }

    // Reads the viewer's saved view settings for settingsType through _dbReadOnly. The two saves
    // below write through _db, so a read issued right after a save goes through a different
    // database object than the write did.
    public IDataReader CalendarViewSettingsGet(int loggedInUserId, int settingsType)
    {
      using (var dbCmd = _dbReadOnly.GetStoredProcCommand("dbo.app_calendar_view_settings_get"))
      {
        // This call binds only school, viewer and settings type, so each settings type holds its
        // own saved settings for the same viewer.
        _dbReadOnly.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _dbReadOnly.AddInParameter(dbCmd, "@viewer_user_id", DbType.Int32, loggedInUserId);
        _dbReadOnly.AddInParameter(dbCmd, "@settings_type_id", DbType.Int32, settingsType);
        return _dbReadOnly.ExecuteReader(dbCmd);
      }
    }

    // Saves one calendar's view settings: the preset or calendar user it refers to, whether it is
    // selected, and its filters as XML, under the viewer and settingsType. PresetId, UserId and
    // even the plain int loggedInUserId pass through cNull.GetNull, while FiltersXml and
    // SelectedInd are sent as they are.
    public void CalendarViewSettingsSave(int loggedInUserId, int settingsType, ICalendarView calendar)
    {
      // Writes the settings that the two-argument CalendarViewSettingsGet reads back, keyed by the
      // same school, viewer and settingsType.
      using (var dbCmd = _db.GetStoredProcCommand("dbo.app_calendar_view_settings_save"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@preset_id", DbType.Int32, cNull.GetNull(calendar.PresetId));
        _db.AddInParameter(dbCmd, "@calendar_user_id", DbType.Int32, cNull.GetNull(calendar.UserId));
        _db.AddInParameter(dbCmd, "@viewer_user_id", DbType.Int32, cNull.GetNull(loggedInUserId));
        _db.AddInParameter(dbCmd, "@calendar_selected", DbType.Boolean, calendar.SelectedInd);
        // settingsType is a plain int bound as it is, so every save names a settings type, unlike
        // the overload without one.
        _db.AddInParameter(dbCmd, "@settings_type_id", DbType.Int32, settingsType);
        _db.AddInParameter(dbCmd, "@filters_xml", DbType.Xml, calendar.FiltersXml);
        _db.ExecuteNonQuery(dbCmd);
      }
    }
    }
}
