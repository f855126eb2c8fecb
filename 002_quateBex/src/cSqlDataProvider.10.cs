/*
 * Maps the event, download and link-category operations of the data provider onto stored
 * procedures, one command per call, through the shared _db object. Each method builds a
 * stored-procedure command and binds the base class's SchoolId as @school_id, which keeps every
 * procedure working within the current school. It then adds the caller's values and runs the
 * command: ExecuteNonQuery for saves and deletes, reading an output @return_id where a key comes
 * back, or ExecuteReader, ExecuteDataSet or ExecuteScalar for lookups. No state is kept between
 * calls beyond _db and SchoolId, so the methods have no required call order.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Serialization;
using quateBex.nDalInterfaces;
using quateBex.nProvider;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Runtime.CompilerServices;
using clEnum;




namespace quateBex
{
    public partial class cSqlDataProvider : cSqlDataProviderBase,
        IDbDataProvider,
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
        #region Methods:

        #region Events


        // Saves one event through cm_event_new_save and returns the key the procedure writes to
        // @return_id. Most optional event fields and the groups XML pass through cNull.GetNull.
        // The recurrence text, pattern, RecurrenceId and DetachRecurrence go in the same call, so
        // recurrence details reach the procedure together with the event itself.
        public int EventSave(int loggedInUser, string selectGroupsXml, IEvent Event)
        {
            // Assigned inside the using block while the command still exists, and returned only
            // after the command has been disposed.
            int returnId;

            // The using block disposes the command on every path, including when ExecuteNonQuery
            // throws.
            using (DbCommand saveCommand = _db.GetStoredProcCommand("dbo.cm_event_new_save"))
            {
                this._db.AddInParameter(saveCommand, "@school_id", DbType.Int32, this.SchoolId);
                // EventId is bound as given, not through cNull.GetNull, so the procedure always
                // receives a concrete number for it.
                this._db.AddInParameter(saveCommand, "@id", DbType.Int32, Event.EventId);
                this._db.AddInParameter(saveCommand, "@select_groups_xml", DbType.String, cNull.GetNull(selectGroupsXml));
                this._db.AddInParameter(saveCommand, "@registration_id", DbType.Int32, cNull.GetNull(Event.RegistrationId));
                this._db.AddInParameter(saveCommand, "@event_date_start", DbType.DateTime, cNull.GetNull(Event.StartDate));
                this._db.AddInParameter(saveCommand, "@event_date_finish", DbType.DateTime, cNull.GetNull(Event.EndDate));
                this._db.AddInParameter(saveCommand, "@location", DbType.String, cNull.GetNull(Event.Location));
                this._db.AddInParameter(saveCommand, "@building_room_id", DbType.Int32, cNull.GetNull(Event.BuildingRoomId));
                this._db.AddInParameter(saveCommand, "@contact_email", DbType.String, cNull.GetNull(Event.SignupEmail));
                this._db.AddInParameter(saveCommand, "@email_display_name", DbType.String, cNull.GetNull(Event.EmailDisplayName));
                this._db.AddInParameter(saveCommand, "@short_description", DbType.String, cNull.GetNull(Event.BriefDescription));
                this._db.AddInParameter(saveCommand, "@url", DbType.String, cNull.GetNull(Event.Title));
                this._db.AddInParameter(saveCommand, "@description", DbType.String, cNull.GetNull(Event.Description));
                this._db.AddInParameter(saveCommand, "@recurrence", DbType.String, cNull.GetNull(Event.Recurrence));
                this._db.AddInParameter(saveCommand, "@rec_pattern", DbType.String, cNull.GetNull(Event.RecurrencePattern));
                // RecurrenceId and DetachRecurrence are also bound as given, unlike the optional
                // fields above them.
                this._db.AddInParameter(saveCommand, "@recurrence_id", DbType.Int32, Event.RecurrenceId);
                this._db.AddInParameter(saveCommand, "@detach", DbType.Int32, Event.DetachRecurrence);
                this._db.AddInParameter(saveCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
                // Size 4 is the byte width of an Int32. The output parameter must be on the
                // command before execution so that its value can be read back afterwards.
                this._db.AddOutParameter(saveCommand, "@return_id", DbType.Int32, 4);
                this._db.AddInParameter(saveCommand, "@web_api", DbType.Boolean, Event.WebApi);
                // @feature_date is added only when FeatureDate has a value. An event with a null
                // FeatureDate sends no such parameter, and SQL Server then uses the default
                // declared in the procedure, or rejects the call if none is declared.
                if (Event.FeatureDate.HasValue)
                    this._db.AddInParameter(saveCommand, "@feature_date", DbType.DateTime, Event.FeatureDate);

                this._db.ExecuteNonQuery(saveCommand);
                // Read after ExecuteNonQuery, once the procedure has filled the output. If the
                // procedure leaves it unset, the value is DBNull and Convert.ToInt32 throws
                // InvalidCastException.
                returnId = Convert.ToInt32(this._db.GetParameterValue(saveCommand, "@return_id"));

            }

            return returnId;

        }

        // Saves many events in one round trip. They travel as a single XML document typed as
        // DbType.Xml, so SQL Server receives it as xml rather than plain text. vitxId is forwarded
        // untouched, and nothing is returned to the caller.
        public void EventBulkSave(int loggedInUser, string eventXml, int vitxId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.cm_event_bulk_save"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUser);
                this._db.AddInParameter(command, "@event_xml", DbType.Xml, eventXml);
                this._db.AddInParameter(command, "@vitx_id", DbType.Int32, vitxId);

                this._db.ExecuteNonQuery(command);
            }
        }

        // Stores calendar-feed events for one events group through ical_refresh_events_save in a
        // single call. The events arrive as one XML document, and mode is forwarded as a plain
        // integer; the procedure alone decides how each mode value is handled.
        public void ICalEventBulkSave(int loggedInUser, int eventsGroupId, string eventsXml, int mode)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ical_refresh_events_save"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(command, "@events_group_id", DbType.Int32, eventsGroupId);
                this._db.AddInParameter(command, "@events_xml", DbType.Xml, eventsXml);
                this._db.AddInParameter(command, "@mode", DbType.Int32, mode);

                this._db.ExecuteNonQuery(command);
            }
        }

        // Deletes one event through cm_events_delete. @need_approval is always false from this
        // method. groupId and contextValue pass through cNull.GetNull, while internalId and
        // optionCode are bound as given. The (object) casts only box the values that
        // AddInParameter takes as object.
        public void EventDelete(int loggedInUserId, int internalId, int groupId, int optionCode, int contextValue)
        {
            using (DbCommand deleteCommand = this._db.GetStoredProcCommand("dbo.cm_events_delete"))
            {
                this._db.AddInParameter(deleteCommand, "@school_id", DbType.Int32, (object)this.SchoolId);
                this._db.AddInParameter(deleteCommand, "@group_id", DbType.Int32, (object)cNull.GetNull(groupId));
                this._db.AddInParameter(deleteCommand, "@edit_user_id", DbType.Int32, (object)loggedInUserId);
                this._db.AddInParameter(deleteCommand, "@id", DbType.Int32, (object)internalId);
                this._db.AddInParameter(deleteCommand, "@need_approval", DbType.Boolean, (object) false);
                this._db.AddInParameter(deleteCommand, "@option", DbType.Int32, (object)optionCode);
                this._db.AddInParameter(deleteCommand, "@context_value", DbType.Int32, (object)cNull.GetNull(contextValue));

                this._db.ExecuteNonQuery(deleteCommand);
            }
        }

        // Deletes a set of events named in one XML document in a single call, recording
        // loggedInUserId as the last modifier.
        public void EventBulkDelete(int loggedInUserId, string eventXml)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.cm_event_bulk_delete"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(command, "@event_xml", DbType.Xml, eventXml);
                this._db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                this._db.ExecuteNonQuery(command);
            }
        }

        // Returns an open reader over the procedure's results. The using block disposes the
        // command as the method returns, but the reader it produced stays open, so the caller must
        // close it to release its connection.
        public IDataReader EventCategoriesGet(int loggedInUserId, int eventId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.cm_events_index_view"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@event_id", DbType.Int32, eventId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, loggedInUserId);

                return _db.ExecuteReader(command);
            }
        }

        // Takes the same parameters as EventItemsViewerList and binds them the same way; only the
        // procedure name differs. A change to one list of parameters usually needs the same change
        // in the other.
        public IDataReader EventItemsPageContentViewerList(int loggedInUserId, int? pk, cEnum.AssociationEnum association, string includeGroups, 
            bool? showAllUserGroups, string groupTypes, bool? onlyShowPublic, int?year, int dateFilterType, int itemCount)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.vEventPC"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                this._db.AddInParameter(command, "@user_id", DbType.Int32, loggedInUserId);
                // The enum value is boxed, and DbType.Int32 tells the provider to send its
                // underlying number.
                this._db.AddInParameter(command, "@association_id", DbType.Int32, association);
                this._db.AddInParameter(command, "@pk", DbType.Int32, cNull.GetNull(pk));
                this._db.AddInParameter(command, "@include_groups", DbType.String, cNull.GetNull(includeGroups));
                // showAllUserGroups and onlyShowPublic are bound directly as nullable values,
                // while pk, includeGroups, groupTypes and year go through cNull.GetNull.
                this._db.AddInParameter(command, "@all_users_groups", DbType.Boolean, showAllUserGroups);
                this._db.AddInParameter(command, "@group_types", DbType.String, cNull.GetNull(groupTypes));
                // dateFilterType and itemCount are plain ints, so they are always sent with a
                // concrete value.
                this._db.AddInParameter(command, "@dateFilterType", DbType.Int32, dateFilterType);
                this._db.AddInParameter(command, "@onlyShowPublic", DbType.Boolean, onlyShowPublic);
                this._db.AddInParameter(command, "@year", DbType.Int32, cNull.GetNull(year));
                this._db.AddInParameter(command, "@num_items", DbType.Int32, itemCount);

                return _db.ExecuteReader(command);
            }
        }

        // Lists events through vEvent with exactly the parameter set of
        // EventItemsPageContentViewerList. The caller owns the returned reader and must close it.
        public IDataReader EventItemsViewerList(int loggedInUserId, int? pk, cEnum.AssociationEnum association, string includeGroups,
            bool? showAllUserGroups, string groupTypes, bool? onlyShowPublic, int? year, int dateFilterType, int itemCount)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.vEvent"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                this._db.AddInParameter(command, "@user_id", DbType.Int32, loggedInUserId);
                this._db.AddInParameter(command, "@association_id", DbType.Int32, association);
                this._db.AddInParameter(command, "@pk", DbType.Int32, cNull.GetNull(pk));
                this._db.AddInParameter(command, "@include_groups", DbType.String, cNull.GetNull(includeGroups));
                this._db.AddInParameter(command, "@all_users_groups", DbType.Boolean, showAllUserGroups);
                this._db.AddInParameter(command, "@group_types", DbType.String, cNull.GetNull(groupTypes));
                this._db.AddInParameter(command, "@dateFilterType", DbType.Int32, dateFilterType);
                this._db.AddInParameter(command, "@onlyShowPublic", DbType.Boolean, onlyShowPublic);
                this._db.AddInParameter(command, "@year", DbType.Int32, cNull.GetNull(year));
                this._db.AddInParameter(command, "@num_items", DbType.Int32, itemCount);

                return _db.ExecuteReader(command);
            }
        }

        // Reads one recurrence pattern for the current school by recurrenceId. The returned reader
        // stays open after the command is disposed, and the caller must close it.
        public IDataReader EventRecurrenceView(int recurrenceId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.cm_event_recurrence_pattern_view"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                this._db.AddInParameter(command, "@recurrence_id", DbType.Int32, recurrenceId);

                return _db.ExecuteReader(command);
            }
        }

        // Saves the recurrence of an existing event, identified by EventId and RecurrenceId.
        // Unlike EventSave, Recurrence and RecurrencePattern are bound without cNull.GetNull. The
        // modifying user comes from the event itself rather than from a separate argument.
        public void EventRecurrenceSave(IEvent Event)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.cm_event_recurrence_save"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                this._db.AddInParameter(command, "@events_id", DbType.Int32, Event.EventId);
                this._db.AddInParameter(command, "@recurrence", DbType.String, Event.Recurrence);
                this._db.AddInParameter(command, "@rec_pattern", DbType.String, Event.RecurrencePattern);
                this._db.AddInParameter(command, "@recurrence_id", DbType.Int32, Event.RecurrenceId);
                // Requires last_modify_user_id to be set on the event, because .Value throws
                // InvalidOperationException when the nullable is empty.
                this._db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, Event.last_modify_user_id.Value);

                this._db.ExecuteNonQuery(command);
            }
        }

        // Deletes a whole recurrence series by recurrenceId. groupId and contextValue pass through
        // cNull.GetNull, as in EventDelete.
        public void EventRecurrenceDelete(int loggedInUserId, int recurrenceId, int groupId, int contextValue)
        {
            using (DbCommand deleteCommand = this._db.GetStoredProcCommand("dbo.cm_event_recurrence_delete"))
            {
                this._db.AddInParameter(deleteCommand, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(deleteCommand, "@recurrence_id", DbType.Int32, (object) recurrenceId);
                this._db.AddInParameter(deleteCommand, "@last_modify_user_id", DbType.Int32, (object) loggedInUserId);
                this._db.AddInParameter(deleteCommand, "@group_id", DbType.Int32, (object) cNull.GetNull(groupId));
                this._db.AddInParameter(deleteCommand, "@context_value", DbType.Int32, (object) cNull.GetNull(contextValue));

                this._db.ExecuteNonQuery(deleteCommand);
            }
        }

        // Returns featured events for userId, optionally limited to a range of items. Each bound
        // is added only when it has a value, so callers may pass none, one or both. For example,
        // startAt 1 with endAt null sends only @start_at_item, and the procedure's own default
        // decides the other bound.
        public IDataReader EventsFeaturedGet(int userId, int? startAt, int? endAt)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.featured_events_get"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                this._db.AddInParameter(command, "@user_id", DbType.Int32, userId);
                if (startAt.HasValue)
                    this._db.AddInParameter(command, "@start_at_item", DbType.Int32, startAt);
                if (endAt.HasValue)
                    this._db.AddInParameter(command, "@end_at_item", DbType.Int32, endAt);

                return _db.ExecuteReader(command);
            }
        }




        #endregion Events




        #region Downloads




        // Lists downloads for page content by association and pk. numberItemsToShow limits the
        // count, and bySubCategory is forwarded as a flag. All arguments are non-nullable, so each
        // parameter is always sent. The caller must close the returned reader.
        public IDataReader DownloadItemsViewPC(int pUserId, cEnum.AssociationEnum association, int pk, bool onlyShowPublic,
            int numberItemsToShow, bool bySubCategory)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.vDownloadPC"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                this._db.AddInParameter(command, "@user_id", DbType.Int32, pUserId);
                this._db.AddInParameter(command, "@association_id", DbType.Int32, association);
                this._db.AddInParameter(command, "@pk", DbType.Int32, pk);
                this._db.AddInParameter(command, "onlyShowPublic", DbType.Boolean, onlyShowPublic);
                this._db.AddInParameter(command, "@by_subcategory", DbType.Boolean, bySubCategory);
                this._db.AddInParameter(command, "num_items", DbType.Int32, numberItemsToShow);

                return _db.ExecuteReader(command);
            }
        }

        // Saves one download and returns the key from @return_id. The group selection is sent as
        // DbType.Xml, and the item's text and type fields are bound as they are, without
        // cNull.GetNull.
        public int DownloadItemSave(int loggedInUserId, IDownload downloadItem, string groupXml)
        {
            using (DbCommand saveCommand = _db.GetStoredProcCommand("dbo.cm_download_new_save"))
            {
                _db.AddInParameter(saveCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(saveCommand, "@id", DbType.Int32, downloadItem.DownloadID);
                _db.AddInParameter(saveCommand, "@select_groups_xml", DbType.Xml, groupXml);
                _db.AddInParameter(saveCommand, "@description", DbType.String, downloadItem.Description);
                _db.AddInParameter(saveCommand, "@filename", DbType.String, downloadItem.FileName);
                _db.AddInParameter(saveCommand, "@long_description", DbType.String, downloadItem.LongDescription);
                _db.AddInParameter(saveCommand, "@file_type_id", DbType.Int32, downloadItem.FileTypeID);
                _db.AddInParameter(saveCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // Added only for a non-empty name: both null and "" leave @friendly_filename off,
                // so the procedure's default applies.
                if (!string.IsNullOrEmpty(downloadItem.FriendlyFileName)) _db.AddInParameter(saveCommand, "@friendly_filename", DbType.String, downloadItem.FriendlyFileName);
                _db.AddOutParameter(saveCommand, "@return_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(saveCommand);
                // The value is read inside the using block, after execution and before the command
                // is disposed.
                return Convert.ToInt32(_db.GetParameterValue(saveCommand, "@return_id"));
            }

        }

        // Deletes one download through cm_download_delete. Here groupID is bound as given; only
        // contextValue passes through cNull.GetNull.
        public void DownloadItemDelete(int loggedInUserId, int groupID, int id, int option, int contextValue)
        {
            using (DbCommand deleteCommand = this._db.GetStoredProcCommand("dbo.cm_download_delete"))
            {
                this._db.AddInParameter(deleteCommand, "@school_id", DbType.Int32, (object)this.SchoolId);
                this._db.AddInParameter(deleteCommand, "@group_id", DbType.Int32, (object)groupID);
                this._db.AddInParameter(deleteCommand, "@edit_user_id", DbType.Int32, (object)loggedInUserId);
                this._db.AddInParameter(deleteCommand, "@id", DbType.Int32, (object)id);
                this._db.AddInParameter(deleteCommand, "@option", DbType.Int32, (object)option);
                this._db.AddInParameter(deleteCommand, "@context_value", DbType.Int32, (object)cNull.GetNull(contextValue));
                this._db.ExecuteNonQuery(deleteCommand);
            }
        }
        // Loads every result table of cm_download_view into a DataSet. ExecuteDataSet fills the
        // tables before returning, so the caller gets disconnected data with no open connection to
        // close.
        public DataSet DownloadManageGet(int userId, int accessLevel, int groupID, int contextLabelID, int contextValue)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.cm_download_view"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(command, "@access_level", DbType.Int32, accessLevel);
                _db.AddInParameter(command, "@group_id", DbType.Int32, groupID);
                _db.AddInParameter(command, "@context_label_id", DbType.Int32, contextLabelID);
                _db.AddInParameter(command, "@context_value", DbType.Int32, contextValue);

                return _db.ExecuteDataSet(command);
            }
        }

        // Lists download categories with optional search and paging, adding each optional
        // parameter only when it is set. For example, search "" with rowsPerPage 20 and pageNumber
        // null sends only @rows_per_page, and the procedure's defaults cover the others.
        public IDataReader DownloadCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.pm_get_downloads"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                this._db.AddInParameter(command, "@user_id", DbType.Int32, loggedInUserId);
                if (!string.IsNullOrEmpty(search)) this._db.AddInParameter(command, "@cat_name", DbType.String, search);
                if (rowsPerPage != null) this._db.AddInParameter(command, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                if (pageNumber != null) this._db.AddInParameter(command, "@page_number", DbType.Int32, pageNumber.Value);

                return _db.ExecuteReader(command);
            }
        }

        // Reads one category's details. contentId comes from the caller here, while the category
        // save and delete methods fix the value at 3.
        public IDataReader DownloadCategoryDetailView(int groupId, int contentId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.cm_download_group_view"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                this._db.AddInParameter(command, "@group_id", DbType.Int32, groupId);
                this._db.AddInParameter(command, "@content_id", DbType.Int32, contentId);

                return _db.ExecuteReader(command);
            }
        }

        // Saves a download category and returns the key from @return_id. @group_id is added only
        // for a positive group_id; a value of 0 or below leaves it off, so the procedure receives
        // no existing key and its default for @group_id applies.
        public int DownloadCategorySave(int loggedInUserId, IDownloadCategory category)
        {
            using (DbCommand saveCommand = _db.GetStoredProcCommand("dbo.cm_download_group_save"))
            {
                this._db.AddInParameter(saveCommand, "@school_id", DbType.Int32, SchoolId);
                if (category.group_id > 0) this._db.AddInParameter(saveCommand, "@group_id", DbType.Int32, category.group_id);
                this._db.AddInParameter(saveCommand, "@short_desc", DbType.String, category.group_name);
                this._db.AddInParameter(saveCommand, "@preview_url", DbType.String, category.PreviewUrl);
                this._db.AddInParameter(saveCommand, "@long_desc", DbType.String, category.LongDescription);
                // @sort_order is always sent as DBNull from this method, whatever the category
                // holds.
                this._db.AddInParameter(saveCommand, "@sort_order", DbType.Int32, DBNull.Value);
                this._db.AddInParameter(saveCommand, "@used_in", DbType.Int32, category.UsedIn);
                this._db.AddInParameter(saveCommand, "@public_group_ind", DbType.Boolean, category.PublicGroupInd);
                this._db.AddInParameter(saveCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // IsPublic is bound as Int16, while PublicGroupInd above is bound as Boolean.
                this._db.AddInParameter(saveCommand, "@is_public", DbType.Int16, category.IsPublic);
                this._db.AddInParameter(saveCommand, "@security_roles_xml", DbType.String, category.SecurityRolesXml);
                this._db.AddInParameter(saveCommand, "@content_id", DbType.Int32, 3); //3 = downloads
                // Must be added before execution so that the key can be read back on the next
                // lines.
                this._db.AddOutParameter(saveCommand, "@return_id", DbType.Int32, 4);

                this._db.ExecuteNonQuery(saveCommand);
                return Convert.ToInt32(this._db.GetParameterValue(saveCommand, "@return_id"));
            }
        }

        // Deletes a download category through a procedure that also returns rows, so the delete
        // runs when ExecuteReader executes. The caller gets an open reader and must close it.
        public IDataReader DownloadCategoryDelete(int loggedInUserId, int groupId)
        {
            using (DbCommand deleteCommand = this._db.GetStoredProcCommand("dbo.pm_download_group_delete"))
            {
                this._db.AddInParameter(deleteCommand, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(deleteCommand, "@group_id", DbType.Int32, (object)groupId);
                this._db.AddInParameter(deleteCommand, "@content_id", DbType.Int32, (object)3); //3 = downloads
                this._db.AddInParameter(deleteCommand, "@last_modify_user_id", DbType.Int32, (object)loggedInUserId);
                return this._db.ExecuteReader(deleteCommand);
            }
        }

        // Looks up the friendly name stored for a file name. ExecuteScalar returns the first
        // column of the first row, which is converted with Convert.ToString (no row gives "").
        public string DownloadFriendlyNameGet(string filename)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.cm_download_friendlyname_get"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                this._db.AddInParameter(command, "@filename", DbType.String, filename);
                return Convert.ToString(_db.ExecuteScalar(command));
            }
        }

        // Lists file types. This is the only method here that sends no @school_id, so its rows are
        // not filtered by the current school.
        public IDataReader FileTypesGet()
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.cm_filetype_view"))
            {
                return _db.ExecuteReader(command);
            }
        }

        #endregion Downloads
        #region Link Category

        // Lists link categories for page content, binding only the current school; the caller must
        // close the returned reader.
        public IDataReader LinkCategoryPageContentList(int userId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ffp_linkpagecontentgroup_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(command);
            }
        }
        #endregion



        #endregion Methods
    }
}
