/*
 * Each public method wraps one stored procedure: it creates the command, binds SchoolId as
 * @school_id so the call is scoped to the current school, binds its own arguments, and runs the
 * command once. Lookups hand back an open IDataReader, saves run as non-queries, and the methods
 * that produce an id read it from a scalar result or an output parameter and convert it to int.
 * The only state shared between calls is SchoolId and the two database objects, _db and
 * _dbReadOnly, and no method needs another to have run first. Calendar settings reads and writes
 * line up through the same settings type id.
 */
using System;
using System.Data;
using System.Data.Common;

using quateBex.nDalInterfaces;
using quateBex.nProvider;
using quateBex.nBusObjInterfaces.nCalendar;

namespace quateBex {
    public partial class cSqlDataProvider : cSqlDataProviderBase, IDbDataProvider,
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
  {
    #region cis.my_contacts

    // Returns the viewer's contact rows matching search. nameOnly is sent as @name_search_only,
    // and the procedure uses it to decide how search is applied. The search text passes through
    // cNull.GetNull before binding, while the flag is always sent as given.
    public IDataReader MyContactsGet(int viewerID, string search, bool nameOnly)
    {
      // GetStoredProcCommand builds the command from the procedure name alone and discovers no
      // parameters, so every AddInParameter name below must match what the procedure declares
      // exactly.
      using (var dbCmd = _db.GetStoredProcCommand("dbo.my_contacts_get"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@user_id", DbType.Int32, viewerID);
        _db.AddInParameter(dbCmd, "@search", DbType.String, cNull.GetNull(search));
        _db.AddInParameter(dbCmd, "@name_search_only", DbType.Boolean, nameOnly);

        // Enterprise Library's ExecuteReader leaves the connection open for the life of the
        // reader, and disposing dbCmd at the end of this using block does not close it. The caller
        // owns the returned reader and must dispose it, here and in every method below that
        // returns one.
        return _db.ExecuteReader(dbCmd);
      }
    }

    // Adds contactUserID to the viewer's contacts and returns the first column of the first row
    // the procedure selects, converted to int. If the procedure returns no row, ExecuteScalar
    // gives null and Convert.ToInt32(null) gives 0, so the caller sees 0.
    public int MyContactsAdd(int viewerID, int contactUserID)
    {
      using (var dbCmd = _db.GetStoredProcCommand("dbo.my_contacts_add"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@user_id", DbType.Int32, viewerID);
        _db.AddInParameter(dbCmd, "@contact_user_id", DbType.Int32, contactUserID);

        return Convert.ToInt32(_db.ExecuteScalar(dbCmd));
      }
    }

    // Deletes by the contact row's own key rather than by the viewer and contact pair, which is
    // why this is the only contacts call that sends no @school_id.
    public void MyContactsDelete(int myContactsID)
    {
      using (var dbCmd = _db.GetStoredProcCommand("dbo.my_contacts_delete"))
      {
        _db.AddInParameter(dbCmd, "@my_contacts_id", DbType.Int32, myContactsID);

        _db.ExecuteNonQuery(dbCmd);
      }
    }

    // Returns the scalar that dbo.my_contacts_check selects for the viewer and contactUserID, or 0
    // when it selects no row. The contact's user id goes out as @contact_id here, while
    // MyContactsAdd binds the same kind of value as @contact_user_id, and each name must match its
    // own procedure.
    public int GetContactID(int viewerID, int contactUserID)
    {
      using (var dbCmd = _db.GetStoredProcCommand("dbo.my_contacts_check"))
      {
        // Starts at 0 so that an empty result set, where ExecuteScalar returns null, skips the
        // conversion and falls through to this value.
        int contactID = 0;
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@user_id", DbType.Int32, viewerID);
        _db.AddInParameter(dbCmd, "@contact_id", DbType.Int32, contactUserID);
        object cID = _db.ExecuteScalar(dbCmd);
        if (cID != null)
          contactID = Convert.ToInt32(cID);

        return contactID;
      }
    }

    #endregion cis.my_contacts
    #region cis.directory_family_print

    // Returns the print rows for one directory as seen by viewerID. All three ids are required
    // ints and are sent as they are, with no null handling.
    public IDataReader DirectoryFamilyPrintGet(int viewerID, int directoryID)
    {
      using (var dbCmd = _db.GetStoredProcCommand("dbo.pd_directory_family_print"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@user_id", DbType.Int32, viewerID);
        _db.AddInParameter(dbCmd, "@directory_id", DbType.Int32, directoryID);
        return _db.ExecuteReader(dbCmd);
      }
    }

    #endregion
    #region directory_faculty_staff_view

    // Sends only the filters that were supplied. Each optional argument becomes a parameter only
    // when it has a value, so an absent filter is left off the command instead of being sent as
    // null, and the procedure must give that parameter a default. For example, gradeId null,
    // deptId 7, lastInit "" and a non-empty levels send @school_id, @display_dept_level, @dept_id
    // = 7 and @levels only.
    public IDataReader GetFacultyStaffDirResultsPC(bool dispDeptLevel, int? gradeId, int? deptId, string lastInit, string levels)
    {
      using (var dbCmd = _db.GetStoredProcCommand("dbo.pd_staff_faculty_view"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@display_dept_level", DbType.Boolean, dispDeptLevel);
        // Only null skips the id parameters, so an id of 0 is still sent as a real filter value.
        if (gradeId != null)
        {
          _db.AddInParameter(dbCmd, "@grade_id", DbType.Int32, gradeId.Value);
        }
        if (deptId != null)
        {
          _db.AddInParameter(dbCmd, "@dept_id", DbType.Int32, deptId.Value);
        }
        // IsNullOrEmpty treats "" like null, so an empty initial drops the filter. A string
        // holding only spaces is not empty and is still sent.
        if (!string.IsNullOrEmpty(lastInit))
        {
          _db.AddInParameter(dbCmd, "@last_init", DbType.String, lastInit);
        }
        if (!string.IsNullOrEmpty(levels))
        {
          _db.AddInParameter(dbCmd, "@levels", DbType.String, levels);
        }
        return _db.ExecuteReader(dbCmd);
      }
    }

    #endregion
    #region cis.user_address_geocode

    // Saves geocodes for a batch of addresses, passed together as one XML document, so a single
    // round trip covers every address in it. lastModify is recorded as @last_modify_user_id.
    // Nothing is returned, and failures surface only as exceptions from ExecuteNonQuery.
    public void AddressGeocodeSave(string addressXml, int lastModify)
    {
      using (var dbCmd = _db.GetStoredProcCommand("dbo.user_address_geocode_save"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        // DbType.Xml sends the string as an XML value, so the server rejects text that is not
        // well-formed XML before the procedure body runs.
        _db.AddInParameter(dbCmd, "@address_xml", DbType.Xml, addressXml);
        _db.AddInParameter(dbCmd, "@last_modify_user_id", DbType.Int32, lastModify);
        _db.ExecuteNonQuery(dbCmd);
      }
    }

    #endregion
    #region cis.app_calendar_mgmt_list_get

    // Lists calendar presets for management by the logged-in user, optionally narrowed to one
    // category. Unlike the staff directory filters, categoryId is always bound, passing through
    // cNull.GetNull when it has no value.
    public IDataReader CalendarMgmtListGet(int loggedInUserId, int? categoryId)
    {
      using (var dbCmd = _db.GetStoredProcCommand("dbo.app_calendar_mgmt_list_get"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@user_id", DbType.Int32, loggedInUserId);
        _db.AddInParameter(dbCmd, "@category_id", DbType.Int32, cNull.GetNull(categoryId));
        return _db.ExecuteReader(dbCmd);
      }
    }

    #endregion
    #region calendar.app_calendar_mgmt_get

    // Reads one preset by presetId for the logged-in user. The filter, filter-access and access
    // reads below take the same user and preset pair, and none of them depends on another having
    // run first.
    public IDataReader CalendarMgmtGet(int loggedInUserId, int presetId)
    {
      using (var dbCmd = _db.GetStoredProcCommand("dbo.app_calendar_mgmt_get"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@preset_id", DbType.Int32, presetId);
        _db.AddInParameter(dbCmd, "@user_id", DbType.Int32, loggedInUserId);
        return _db.ExecuteReader(dbCmd);
      }
    }

    #endregion
    #region cis.app_calendar_mgmt_filters_get

    // Returns the filters of one preset. The matching write is CalendarMgmtSave, which sends a
    // preset's filters and access whole as XML in one call rather than row by row.
    public IDataReader CalendarMgmtFiltersGet(int loggedInUserId, int presetId)
    {
      using (var dbCmd = _db.GetStoredProcCommand("dbo.app_calendar_mgmt_filters_get"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@user_id", DbType.Int32, loggedInUserId);
        _db.AddInParameter(dbCmd, "@preset_id", DbType.Int32, presetId);
        return _db.ExecuteReader(dbCmd);
      }
    }

    #endregion
    #region cis.app_calendar_mgmt_filter_access_get

    // Returns the filter access rows of one preset. The parameter order differs between these
    // preset reads, but SqlClient binds stored-procedure parameters by name, so the order of the
    // AddInParameter calls does not matter.
    public IDataReader CalendarMgmtFilterAccessGet(int loggedInUserId, int presetId)
    {
      using (var dbCmd = _db.GetStoredProcCommand("dbo.app_calendar_mgmt_filter_access_get"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@user_id", DbType.Int32, loggedInUserId);
        _db.AddInParameter(dbCmd, "@preset_id", DbType.Int32, presetId);
        return _db.ExecuteReader(dbCmd);
      }
    }

    #endregion
    #region cis.app_calendar_mgmt_access_get

    // Returns the access rows of one preset for the logged-in user. presetId is a plain int here
    // with no null handling, so each call reads exactly one preset.
    public IDataReader CalendarMgmtAccessGet(int loggedInUserId, int presetId)
    {
      using (var dbCmd = _db.GetStoredProcCommand("dbo.app_calendar_mgmt_access_get"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@preset_id", DbType.Int32, presetId);
        _db.AddInParameter(dbCmd, "@user_id", DbType.Int32, loggedInUserId);
        return _db.ExecuteReader(dbCmd);
      }
    }

    #endregion
    #region cis.app_calendar_categories_get

    // Lists calendar categories, or only one category when categoryId has a value, using the same
    // optional-id binding as CalendarMgmtListGet.
    public IDataReader CalendarCategoryListGet(int loggedInUserId, int? categoryId)
    {
      using (var dbCmd = _db.GetStoredProcCommand("dbo.app_calendar_categories_get"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@user_id", DbType.Int32, loggedInUserId);
        _db.AddInParameter(dbCmd, "@category_id", DbType.Int32, cNull.GetNull(categoryId));
        return _db.ExecuteReader(dbCmd);
      }
    }

    #endregion
    #region cis.app_calendar_mgmt_save

    // Writes a whole preset in one call: scalar fields, colours, navigation and practice flags,
    // plus the access and filter sets as two XML documents. It returns the id the procedure
    // reports through @return_id. PresetId and PresetUserId pass through cNull.GetNull, while Mode
    // and PresetTypeId are sent as they are. loggedInUserId is recorded only as the last modifier,
    // separate from PresetUserId.
    public int CalendarMgmtSave(int loggedInUserId, ICalendarMgmt calendar)
    {
      using (var dbCmd = _db.GetStoredProcCommand("dbo.app_calendar_mgmt_save"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@preset_id", DbType.Int32, cNull.GetNull(calendar.PresetId));
        _db.AddInParameter(dbCmd, "@preset_type_id", DbType.Int32, calendar.PresetTypeId);
        _db.AddInParameter(dbCmd, "@preset_user_id", DbType.Int32, cNull.GetNull(calendar.PresetUserId));
        _db.AddInParameter(dbCmd, "@short_description", DbType.String, calendar.Name);
        _db.AddInParameter(dbCmd, "@sort_order", DbType.Int32, calendar.SortOrder);
        _db.AddInParameter(dbCmd, "@display_on_nav", DbType.Boolean, calendar.DisplayOnNav);
        _db.AddInParameter(dbCmd, "@inc_practice", DbType.Boolean, calendar.IncPractice);
        _db.AddInParameter(dbCmd, "@background_color", DbType.String, calendar.BackgroundColor);
        _db.AddInParameter(dbCmd, "@text_color", DbType.String, calendar.TextColor);
        _db.AddInParameter(dbCmd, "@access_xml", DbType.Xml, calendar.AccessXml);
        _db.AddInParameter(dbCmd, "@filters_xml", DbType.Xml, calendar.FiltersXml);
        _db.AddInParameter(dbCmd, "@mode", DbType.Int32, calendar.Mode);
        _db.AddInParameter(dbCmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
        // Size 4 matches the four bytes of an Int32. The server fills this value in, so it is
        // declared as an output parameter and not given one.
        _db.AddOutParameter(dbCmd, "@return_id", DbType.Int32, 4);
        _db.ExecuteNonQuery(dbCmd);
        // Read only after ExecuteNonQuery, because output parameters are populated when the
        // command completes. Convert.ToInt32 then unboxes the value into the returned id.
        return Convert.ToInt32(_db.GetParameterValue(dbCmd, "@return_id"));
      }
    }

    #endregion
    #region cis.app_calendar_mgmt_sort

    // Saves a new calendar order for one category, sent together as one XML document, and returns
    // a reader over whatever rows the procedure selects. The caller must dispose that reader even
    // if it ignores the rows, or the connection stays open. The modifier parameter is
    // @last_modified_user_id here and in CalendarMgmtDelete, but @last_modify_user_id in
    // CalendarMgmtSave and AddressGeocodeSave, and each name must match its own procedure.
    public IDataReader CalendarCategorySortSave(int categoryId, string calendarXML, int loggedInUserId)
    {
      using (var dbCmd = _db.GetStoredProcCommand("dbo.app_calendar_mgmt_sort"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@category_id", DbType.Int32, cNull.GetNull(categoryId));
        _db.AddInParameter(dbCmd, "@calendars_xml", DbType.Xml, calendarXML);
        _db.AddInParameter(dbCmd, "@last_modified_user_id", DbType.Int32, loggedInUserId);
        return _db.ExecuteReader(dbCmd);
      }
    }

    #endregion
    #region calendar.mgmt_delete

    // Deletes a preset through dbo.app_calendar_preset_delete, binding calendarId as @preset_id,
    // the same key that CalendarMgmtGet and the other preset reads take. A plain int is passed
    // through cNull.GetNull here, as in CalendarCategorySortSave.
    public void CalendarMgmtDelete(int calendarId, int loggedInUserId)
    {
      using (var dbCmd = _db.GetStoredProcCommand("dbo.app_calendar_preset_delete"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@preset_id", DbType.Int32, cNull.GetNull(calendarId));
        _db.AddInParameter(dbCmd, "@last_modified_user_id", DbType.Int32, loggedInUserId);
        _db.ExecuteNonQuery(dbCmd);
      }
    }

    #endregion
    #region cis.app_calendar_view_actions_get

    // Returns the calendar view action settings for the viewer, sent here as @viewer_user_id,
    // while the matching save binds the same user as @user_id.
    public IDataReader CalendarMgmtActionsGet(int loggedInUserId)
    {
      using (var dbCmd = _db.GetStoredProcCommand("dbo.app_calendar_view_actions_get"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@viewer_user_id", DbType.Int32, loggedInUserId);
        return _db.ExecuteReader(dbCmd);
      }
    }

    #endregion
    #region cis.app_calendar_view_actions_save

    // Stores the viewer's view actions. Only allowICal is sent, as @allow_ical_ind, so no other
    // property of actions reaches the procedure through this call.
    public void CalendarMgmtActionsSave(int loggedInUserId, ICalendarMgmtActions actions)
    {
      using (var dbCmd = _db.GetStoredProcCommand("dbo.app_calendar_view_actions_save"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@user_id", DbType.Int32, loggedInUserId);
        _db.AddInParameter(dbCmd, "@allow_ical_ind", DbType.Boolean, actions.allowICal);
        _db.ExecuteNonQuery(dbCmd);
      }
    }

    #endregion
    #region calendar.mycalendar_list

    // Lists the calendars the viewer can choose from for one settings type within the startDate to
    // endDate window. settingsTypeId is the same key that MyCalendarSettingsSave and
    // MyCalendarSettingsBulkSave write under.
    public IDataReader MyCalendarList(int loggedInUserId, int settingsTypeId, DateTime startDate, DateTime endDate)
    {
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

    #endregion
    #region calendar.mycalendar_settings_save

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
        _db.AddInParameter(dbCmd, "@preset_id", DbType.Int32, calendar.PresetId);
        _db.AddInParameter(dbCmd, "@calendar_user_id", DbType.Int32, calendar.CalendarUserId);
        _db.AddInParameter(dbCmd, "@selected", DbType.Boolean, calendar.Selected);
        _db.AddInParameter(dbCmd, "@association_id", DbType.Int32, calendar.AssociationId);
        _db.AddInParameter(dbCmd, "@association_pk", DbType.Int32, calendar.FilterLeadPk);

        _db.ExecuteNonQuery(dbCmd);
      }
    }

    #endregion
    #region calendar.mycalendar_settings_bulk_saved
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
        _db.AddInParameter(dbCmd, "@xml", DbType.Xml, cNull.GetNull(calendarXml));
        _db.ExecuteNonQuery(dbCmd);
      }
    }
    #endregion

    #region cis.mycalendar_event_list
    // Lists events for the user in the date window. filterstring is passed unchanged as text, with
    // no null handling, so its format is agreed between callers and the procedure.
    // MyCalendarAssignmentList and MyCalendarAthleticResults take a string of the same name, and
    // showPractice is the only flag among these listings.
    public IDataReader MyCalendarEventList(int loggedInUserId, DateTime startDate, DateTime endDate, string filterstring, bool showPractice)
    {
      using (var dbCmd = _db.GetStoredProcCommand("dbo.mycalendar_event_list"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@user_id", DbType.Int32, loggedInUserId);
        _db.AddInParameter(dbCmd, "@start_date", DbType.DateTime, startDate);
        _db.AddInParameter(dbCmd, "@end_date", DbType.DateTime, endDate);
        _db.AddInParameter(dbCmd, "@filterstring", DbType.String, filterstring);
        _db.AddInParameter(dbCmd, "@show_practice", DbType.Boolean, showPractice);
        return _db.ExecuteReader(dbCmd);
      }
    }
    #endregion

    #region cis.mycalendar_assignment_list

    // Lists assignments for the user in the date window, narrowed by filterstring in the same way
    // as the event list but with no practice flag.
    public IDataReader MyCalendarAssignmentList(int loggedInUserId, DateTime startDate, DateTime endDate, string filterstring)
    {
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

    #endregion cis.mycalendar_assignmentlist
    #region cis.mycalendar_schedule_list
    // Reads the schedule of calendarUserId as seen by the logged-in user, each with their own
    // persona id, so the viewer and the calendar owner can be different people. Every step uses
    // _dbReadOnly: creating the command, adding the parameters and executing it. The whole call
    // therefore stays on that one database object.
    public IDataReader MyCalendarScheduleList(int loggedInUserId, int calendarUserId, DateTime startDate, DateTime endDate, int calendarUserPersonaId, int viewerUserPersonaId)
    {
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
    #endregion

    #region cis.mycalendar_athlete_results
    // Returns athletic results scoped only by the school and filterstring. No user or date
    // arguments are sent, so within a school the rows depend on filterstring alone.
    public IDataReader MyCalendarAthleticResults(string filterstring)
    {
      using (var dbCmd = _db.GetStoredProcCommand("dbo.mycalendar_athletic_results"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@filterstring", DbType.String, filterstring);
        return _db.ExecuteReader(dbCmd);

      }
    }

    #endregion

    #region cis.app_calendar_view_list_get
    // Lists calendars for a view under settingsType. The zone, calendar user and preset are
    // optional narrowing ids, each passed through cNull.GetNull. Like the schedule list, it runs
    // entirely on _dbReadOnly, while the matching write, CalendarViewSettingsSave, goes through
    // _db.
    public IDataReader CalendarViewListGet(int loggedInUserId, DateTime startDate, DateTime endDate, int? zoneNumber, int? calendarUserId, int? presetId, int settingsType)
    {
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
    #endregion

    #region cis.app_calendar_view_settings_get
    // Reads the viewer's saved view settings for settingsType through _dbReadOnly. The two saves
    // below write through _db, so a read issued right after a save goes through a different
    // database object than the write did.
    public IDataReader CalendarViewSettingsGet(int loggedInUserId, int settingsType)
    {
      using (var dbCmd = _dbReadOnly.GetStoredProcCommand("dbo.app_calendar_view_settings_get"))
      {
        _dbReadOnly.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _dbReadOnly.AddInParameter(dbCmd, "@viewer_user_id", DbType.Int32, loggedInUserId);
        _dbReadOnly.AddInParameter(dbCmd, "@settings_type_id", DbType.Int32, settingsType);
        return _dbReadOnly.ExecuteReader(dbCmd);
      }
    }
    #endregion

    #region cis.app_calendar_view_settings_save
    // Saves one calendar's view settings: the preset or calendar user it refers to, whether it is
    // selected, and its filters as XML, under the viewer and settingsType. PresetId, UserId and
    // even the plain int loggedInUserId pass through cNull.GetNull, while FiltersXml and
    // SelectedInd are sent as they are.
    public void CalendarViewSettingsSave(int loggedInUserId, int settingsType, ICalendarView calendar)
    {
      using (var dbCmd = _db.GetStoredProcCommand("dbo.app_calendar_view_settings_save"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@preset_id", DbType.Int32, cNull.GetNull(calendar.PresetId));
        _db.AddInParameter(dbCmd, "@calendar_user_id", DbType.Int32, cNull.GetNull(calendar.UserId));
        _db.AddInParameter(dbCmd, "@viewer_user_id", DbType.Int32, cNull.GetNull(loggedInUserId));
        _db.AddInParameter(dbCmd, "@calendar_selected", DbType.Boolean, calendar.SelectedInd);
        _db.AddInParameter(dbCmd, "@settings_type_id", DbType.Int32, settingsType);
        _db.AddInParameter(dbCmd, "@filters_xml", DbType.Xml, calendar.FiltersXml);
        _db.ExecuteNonQuery(dbCmd);
      }
    }
    #endregion
    #region cis.app_calendar_view_settings_bulk_save

    // Saves a batch of view settings as one XML document and returns ExecuteNonQuery's count of
    // affected rows. That count is -1 when the procedure runs with SET NOCOUNT ON, so a negative
    // or zero result on its own does not show that the save failed.
    public int CalendarViewSettingsBulkSave(int loggedInUserId, int settingsType, string calendarXml)
    {
      using (var dbCmd = _db.GetStoredProcCommand("dbo.app_calendar_view_settings_bulk_save"))
      {
        _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCmd, "@viewer_user_id", DbType.Int32, cNull.GetNull(loggedInUserId));
        _db.AddInParameter(dbCmd, "@settings_type_id", DbType.Int32, settingsType);
        _db.AddInParameter(dbCmd, "@xml", DbType.Xml, calendarXml);
        return _db.ExecuteNonQuery(dbCmd);
      }
    }

    #endregion cis.app_calendar_view_settings_bulk_save
  }
}
