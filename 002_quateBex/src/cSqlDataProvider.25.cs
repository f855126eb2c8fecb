/*
 * Runs the school platform's stored procedures for three areas: portal channel layouts, task
 * performance history, and people directories with their roles, facets, security and searches.
 * Every method follows the same steps. It gets a stored procedure command from the shared _db
 * object, adds typed input parameters starting with the inherited SchoolId, and then runs the
 * command as a non-query, a scalar or a reader. The methods share no state beyond _db and
 * SchoolId, and none of them calls another, so the order of calls is set only by which ids the
 * caller already holds. Write methods return nothing except DirectorySave, which copies the id the
 * procedure returns back onto the directory object. Read methods return an open IDataReader that
 * the caller must read and then dispose.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nBusObjInterfaces.nPortal;
using quateBex.nBusObjInterfaces.nMessage;
using quateBex.nBusObjInterfaces.nPushpage;
using quateBex.nBusObjInterfaces.nCalendar;
using quateBex.nBusObjInterfaces.nGroups;
using quateBex.nBusObjInterfaces.nSearch;
using quateBex.nBusObjInterfaces.nSchool;
using quateBex.nBusObjInterfaces.nDirectory;
using quateBex.nBusObjInterfaces.nAttendance;
using quateBex.nBusObjInterfaces.nGradeBook;
using quateBex.nBusObjInterfaces.nAdmissions;
using EnumEmailProcessType = clEnum.EmailProcessType;
using quateBex.nProvider;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAthletics;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using quateBex.nBusObjInterfaces.nVenue;
using quateBex.nBusObjInterfaces.nFinancials;
using quateBex.nBusObjInterfaces.nLti;
using quateBex.nBusObjInterfaces.nConduct;

namespace quateBex
{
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
        // Adds one channel to a task's portal layout by sending the channel's control id, index
        // reference and sort value. Nothing is read back, so the PortalChannel object does not
        // receive any id the database may assign to the new row.
        public void PortalChannelAdd(int TaskID, IPortalChannel PortalChannel, int LastModifyUserId)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.app_portal_channel_save"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@task_id", DbType.Int32, TaskID);
                // The three channel values go through unchecked. Any range or duplicate rule for
                // ControlID, IndexRef or IndexRefSort is enforced, if at all, by the procedure.
                _db.AddInParameter(dbCommand, "@control_id", DbType.Int32, PortalChannel.ControlID);
                _db.AddInParameter(dbCommand, "@index_ref", DbType.Int32, PortalChannel.IndexRef);
                _db.AddInParameter(dbCommand, "@index_ref_sort", DbType.Int32, PortalChannel.IndexRefSort);
                // ExecuteNonQuery discards any rows the procedure returns. A database error raised
                // by the procedure surfaces to the caller as an exception.
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Removes a channel by its TaskControlID and the school alone. The PortalChannel passed in
        // must therefore carry that id; a channel built with only ControlID and index values
        // cannot be removed this way.
        public void PortalChannelRemove(int TaskID, IPortalChannel PortalChannel, int LastModifyUserId)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.app_portal_channel_delete"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@task_control_id", DbType.Int32, PortalChannel.TaskControlID);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Saves the positions of a task's channels in one call. The caller serialises the whole
        // layout into ChannelLocationXml, so a reorder costs one round trip rather than one call
        // per channel.
        public void PortalChannelLocationSave(int TaskID, string ChannelLocationXml, int LastModifyUserId)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.app_portal_channel_location_save"))
        	{
							_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
							_db.AddInParameter(dbCommand, "@task_id", DbType.Int32, TaskID);
							// DbType.Xml makes SQL Server parse the string when the command runs.
							// Malformed XML therefore fails the call with an exception.
							_db.AddInParameter(dbCommand, "@channel_loc_xml", DbType.Xml, ChannelLocationXml);
							_db.ExecuteNonQuery(dbCommand);
						}
        }

        // Reads history rows for one task and one category over a date window, passing the viewer
        // id along. This is the last of three reads that narrow in steps: tasks by window, then
        // ranges by task and window, then history by task, range and window.
        public IDataReader PerformanceHistoryGet(int TaskID, int RangeID, DateTime StartDate, DateTime EndDate, int viewer)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.task_performance_history_get"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@task_id", DbType.Int32, TaskID);
                // RangeID is sent as @perf_category_id. PerformanceHistoryRangesGet reads the rows
                // of a per-task category procedure for the same task and window.
                _db.AddInParameter(dbCommand, "@perf_category_id", DbType.Int32, RangeID);
                // Both bounds use DbType.DateTime, which maps to SQL Server datetime, a type whose
                // range begins centuries after DateTime.MinValue. An unset DateTime passed as an
                // open start date fails at execution, so callers need a real lower bound.
                _db.AddInParameter(dbCommand, "@from_date", DbType.DateTime, StartDate);
                _db.AddInParameter(dbCommand, "@to_date", DbType.DateTime, EndDate);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewer);
                // The using block disposes only the command. The returned reader still needs the
                // connection that Enterprise Library opened for it and releases that connection
                // when disposed, so each caller must close or dispose the reader, for example in
                // its own using block.
                return _db.ExecuteReader(dbCommand);
            }
        }

        // First step of the performance reads: lists tasks for the school within the window, with
        // no task or viewer filter. The TaskID values used by the next two methods appear in these
        // rows.
        public IDataReader PerformanceHistoryTasksGet(DateTime StartDate, DateTime EndDate)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.ddlb_perf_task"))
            {
            	// The same DateTime range rule as in PerformanceHistoryGet applies to both dates
            	// here.
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@from_date", DbType.DateTime, StartDate);
                _db.AddInParameter(dbCommand, "@to_date", DbType.DateTime, EndDate);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Second step: lists the categories for one task in the window. The date pair should match
        // the one later passed to PerformanceHistoryGet, otherwise the listed ranges and the
        // history rows cover different periods.
        public IDataReader PerformanceHistoryRangesGet(int TaskID, DateTime StartDate, DateTime EndDate)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.ddlb_task_perf_catg"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@task_id", DbType.Int32, TaskID);
                _db.AddInParameter(dbCommand, "@from_date", DbType.DateTime, StartDate);
                _db.AddInParameter(dbCommand, "@to_date", DbType.DateTime, EndDate);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads time history for a task over a window for a viewer. Unlike PerformanceHistoryGet
        // it takes no range or category, so it returns the task's whole window from a separate
        // procedure.
        public IDataReader PerformanceTimeHistoryGet(int TaskID, DateTime StartDate, DateTime EndDate, int viewer)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.task_performance_time_history_get"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@task_id", DbType.Int32, TaskID);
                _db.AddInParameter(dbCommand, "@from_date", DbType.DateTime, StartDate);
                _db.AddInParameter(dbCommand, "@to_date", DbType.DateTime, EndDate);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewer);
                return _db.ExecuteReader(dbCommand);
            }
        }

        #region Directory

        // Lists directories for management. The viewer id goes through cNull.GetNull before it is
        // sent, unlike the other directory reads, so the procedure receives whatever that helper
        // yields for this id instead of the raw integer.
        public IDataReader DirectoriesGet(int viewerID)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_directory_manage_get"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull(viewerID));
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Deletes one directory by id within the school. No existence check happens here, so an
        // unknown id reaches the procedure unchanged, and any error comes back as an exception.
        public void DirectoryDelete(int directoryID, int lastModifyUserID)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_directory_delete"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@directory_id", DbType.Int32, directoryID);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Reads one directory's own settings. Together with DirectoryRolesGet and
        // DirectoryFacetsGet, which match the roleXML and facetXML arguments of DirectorySave, it
        // makes up the three reads that load a directory for editing.
        public IDataReader DirectoryGet(int viewerID, int directoryID)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_directory_get"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@directory_id", DbType.Int32, directoryID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads the role list attached to one directory. It is keyed only by school and directory,
        // so every viewer gets the same rows.
        public IDataReader DirectoryRolesGet(int viewerID, int directoryID)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_directory_get_roles"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@directory_id", DbType.Int32, directoryID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads the facets attached to one directory, as opposed to FacetsGet, which lists the
        // school's facets without a directory.
        public IDataReader DirectoryFacetsGet(int viewerID, int directoryID)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_directory_get_facets"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@directory_id", DbType.Int32, directoryID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Lists every facet for the school with only the school id sent. The result does not
        // depend on the viewer or on any directory.
        public IDataReader FacetsGet(int viewerID)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_directory_facets_get"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Inserts or updates a directory with all its display, print and format settings, its
        // roles and its facets in a single procedure call. It then copies the id the procedure
        // returns onto directory.DirectoryID.
        public void DirectorySave(IDirectory directory, string roleXML, string facetXML, int lastModify)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_directory_save"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // Because the returned id is written back after execution, one call serves both a
                // directory whose id is not yet known and one that already has an id.
                _db.AddInParameter(dbCommand, "@directory_id", DbType.Int32, cNull.GetNull(directory.DirectoryID));
                _db.AddInParameter(dbCommand, "@directory_name", DbType.String, directory.DirectoryName);
                // Several settings are sent as DbType.Byte, so each value must lie between 0 and
                // 255. A value such as 300 fails with an overflow when the command converts it.
                _db.AddInParameter(dbCommand, "@view_type", DbType.Byte, directory.DefaultView);
                _db.AddInParameter(dbCommand, "@display_list", DbType.Boolean, directory.DisplayList);
                _db.AddInParameter(dbCommand, "@display_grid", DbType.Boolean, directory.DisplayGrid);
                _db.AddInParameter(dbCommand, "@display_map", DbType.Boolean, directory.DisplayMap);
                // This stores one directory's SortOrder. DirectorySortBulkUpdate is the separate
                // call that sends sort data for many directories at once.
                _db.AddInParameter(dbCommand, "@sort_order", DbType.Int32, directory.SortOrder);
                _db.AddInParameter(dbCommand, "@print_enabled", DbType.Byte, directory.AllowPrint);
                _db.AddInParameter(dbCommand, "@individual_print", DbType.Byte, directory.IndividualPrint);
                _db.AddInParameter(dbCommand, "@family_print", DbType.Byte, directory.FamilyPrint);
                _db.AddInParameter(dbCommand, "@current_results_print", DbType.Byte, directory.CurrentPrint);
                _db.AddInParameter(dbCommand, "@name_format", DbType.Byte, directory.NameFormat);
                _db.AddInParameter(dbCommand, "@year_format", DbType.Byte, directory.YearDisplay);
                _db.AddInParameter(dbCommand, "@group_by_option", DbType.Byte, directory.GroupBy);
                _db.AddInParameter(dbCommand, "@show_maiden_name", DbType.Boolean, directory.DisplayMaidenNames);
                _db.AddInParameter(dbCommand, "@font_selected", DbType.Byte, directory.FontSelected);
                _db.AddInParameter(dbCommand, "@font_size", DbType.Byte, directory.FontSize);
                // roleXML and facetXML travel with the settings, so all three are saved together
                // in the same procedure call. Both strings must be well-formed XML or the whole
                // save fails.
                _db.AddInParameter(dbCommand, "@roles_xml", DbType.Xml, roleXML);
                _db.AddInParameter(dbCommand, "@facets_xml", DbType.Xml, facetXML);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModify);
                _db.AddInParameter(dbCommand, "@display_initial_results", DbType.Boolean, directory.DefaultResults);
                _db.AddInParameter(dbCommand, "@display_deceased", DbType.Boolean, directory.DisplayDeceased);
                // ExecuteScalar returns the first column of the first row. If the procedure
                // returns 57, DirectoryID becomes 57. If it returns no rows, Convert.ToInt32(null)
                // gives 0. If it returns a database null, Convert throws InvalidCastException and
                // DirectoryID keeps its old value.
                directory.DirectoryID = Convert.ToInt32(_db.ExecuteScalar(dbCommand));
            }
        }

        // Saves the sort values of many directories in one call, with the caller packing them into
        // directoryXML. A reorder then needs only one round trip instead of a DirectorySave per
        // directory.
        public void DirectorySortBulkUpdate(string directoryXML, int lastModify)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_directory_sort_save"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@directory_xml", DbType.Xml, directoryXML);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModify);
                _db.ExecuteNonQuery(dbCommand);
                
            }
        }

        // Reads the security roles of one directory, keyed by school and directory only.
        public IDataReader DirectorySecurityGet(int directoryID, int viewerID)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_directory_security_get"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@directory_id", DbType.Int32, directoryID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Saves a directory's security roles from rolesXML apart from DirectorySave. Access can
        // then change without resending the display settings.
        public void DirectorySecuritySave(int directoryID, string rolesXML, int lastModify)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_directory_security_save"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@directory_id", DbType.Int32, directoryID);
                _db.AddInParameter(dbCommand, "@roles_xml", DbType.Xml, rolesXML);
                 // The XML is parsed on execution, so a malformed rolesXML fails the call with an
                 // exception.
                 _db.ExecuteNonQuery(dbCommand);
            }
        }

        // First search form: no text and no facet filter. It passes the viewer as @user_id and
        // userCount as @user_count, the same count argument that DirectoryResultsValueGet takes.
        public IDataReader DirectoryResultsInitialGet(int viewerID, int directoryID, int userCount)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_directory_search_initial"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, viewerID);
                _db.AddInParameter(dbCommand, "@directory_id", DbType.Int32, directoryID);
                _db.AddInParameter(dbCommand, "@user_count", DbType.Int32, userCount);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Searches by facet selections only. The chosen facets arrive as facetsXML and no text or
        // user count is sent.
        public IDataReader DirectoryResultsXMLGet(int viewerID, int directoryID, string facetsXML)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_directory_search_xml"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, viewerID);
                _db.AddInParameter(dbCommand, "@directory_id", DbType.Int32, directoryID);
                _db.AddInParameter(dbCommand, "@facets_xml", DbType.Xml, facetsXML);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Searches by free text only. nameOnly goes as @name_search_only, and userCount is sent as
        // in DirectoryResultsInitialGet.
        public IDataReader DirectoryResultsValueGet(int viewerID, int directoryID, string search, int userCount, bool nameOnly)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_directory_search_value"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, viewerID);
                _db.AddInParameter(dbCommand, "@directory_id", DbType.Int32, directoryID);
                // The search text is sent as DbType.String exactly as given. No trimming, wildcard
                // handling or empty check happens in this method.
                _db.AddInParameter(dbCommand, "@search", DbType.String, search);
                _db.AddInParameter(dbCommand, "@user_count", DbType.Int32, userCount);
                 _db.AddInParameter(dbCommand, "@name_search_only", DbType.Boolean, nameOnly);
                return _db.ExecuteReader(dbCommand);
            }
        }
        
        // Combines text and facet XML in one search. Unlike the text-only form it sends no user
        // count.
        public IDataReader DirectoryResultsValueAndXMLGet(int viewerID, int directoryID, string search, string facetsXML, bool nameOnly)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_directory_search_v_and_x"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, viewerID);
                _db.AddInParameter(dbCommand, "@directory_id", DbType.Int32, directoryID);
                _db.AddInParameter(dbCommand, "@search", DbType.String, search);
                _db.AddInParameter(dbCommand, "@facets_xml", DbType.Xml, facetsXML);
                _db.AddInParameter(dbCommand, "@name_search_only", DbType.Boolean, nameOnly);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads the facet values to show for one facet before any filter, chosen by facetIndexID.
        // DirectoryFacetsInitialGetAll is the variant with no index that covers all facets.
        public IDataReader DirectoryFacetsInitialGet(int viewerID, int directoryID, int facetIndexID)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_directory_facets_initial"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, viewerID);
                _db.AddInParameter(dbCommand, "@directory_id", DbType.Int32, directoryID);
                _db.AddInParameter(dbCommand, "@facet_index_id", DbType.Int32, facetIndexID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // All-facets form of DirectoryFacetsInitialGet. It calls a different procedure,
        // directory_facets_initial without the pd_ prefix, and sends no facet index.
        public IDataReader DirectoryFacetsInitialGetAll(int viewerID, int directoryID)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.directory_facets_initial"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, viewerID);
                _db.AddInParameter(dbCommand, "@directory_id", DbType.Int32, directoryID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads facet values for one facet index after the facet selections in facetsXML are
        // applied.
        public IDataReader DirectoryFacetsXMLGet(int viewerID, int directoryID, string facetsXML, int facetIndexID)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_directory_facets_xml"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, viewerID);
                _db.AddInParameter(dbCommand, "@directory_id", DbType.Int32, directoryID);
                _db.AddInParameter(dbCommand, "@facets_xml", DbType.Xml, facetsXML);
                _db.AddInParameter(dbCommand, "@facet_index_id", DbType.Int32, facetIndexID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // All-facets form of DirectoryFacetsXMLGet. It uses the directory_facets_xml procedure and
        // sends no facet index.
        public IDataReader DirectoryFacetsXMLGetAll(int viewerID, int directoryID, string facetsXML)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.directory_facets_xml"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, viewerID);
                _db.AddInParameter(dbCommand, "@directory_id", DbType.Int32, directoryID);
                _db.AddInParameter(dbCommand, "@facets_xml", DbType.Xml, facetsXML);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads facet values for one facet index under a text search, with the same nameOnly flag
        // as the text result search.
        public IDataReader DirectoryFacetsValueGet(int viewerID, int directoryID, string search, int facetIndexID, bool nameOnly)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_directory_facets_value"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, viewerID);
                _db.AddInParameter(dbCommand, "@directory_id", DbType.Int32, directoryID);
                _db.AddInParameter(dbCommand, "@search", DbType.String, search);
                _db.AddInParameter(dbCommand, "@facet_index_id", DbType.Int32, facetIndexID);
                  _db.AddInParameter(dbCommand, "@name_search_only", DbType.Boolean, nameOnly);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // All-facets form of DirectoryFacetsValueGet, calling directory_facets_value without a
        // facet index.
        public IDataReader DirectoryFacetsValueGetAll(int viewerID, int directoryID, string search, bool nameOnly)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.directory_facets_value"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, viewerID);
                _db.AddInParameter(dbCommand, "@directory_id", DbType.Int32, directoryID);
                _db.AddInParameter(dbCommand, "@search", DbType.String, search);
                _db.AddInParameter(dbCommand, "@name_search_only", DbType.Boolean, nameOnly);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads facet values for one facet index under both a text search and facet XML. This
        // mirrors DirectoryResultsValueAndXMLGet, so the two can refresh results and facet counts
        // for the same filter.
        public IDataReader DirectoryFacetsValueAndXMLGet(int viewerID, int directoryID, string search, string facetsXML,
                                                         int facetIndexID, bool nameOnly)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_directory_facets_v_and_x"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, viewerID);
                _db.AddInParameter(dbCommand, "@directory_id", DbType.Int32, directoryID);
                _db.AddInParameter(dbCommand, "@search", DbType.String, search);
                _db.AddInParameter(dbCommand, "@facets_xml", DbType.Xml, facetsXML);
                _db.AddInParameter(dbCommand, "@facet_index_id", DbType.Int32, facetIndexID);
                _db.AddInParameter(dbCommand, "@name_search_only", DbType.Boolean, nameOnly);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // All-facets form of DirectoryFacetsValueAndXMLGet. It uses directory_facets_v_and_x and
        // sends no facet index.
        public IDataReader DirectoryFacetsValueAndXMLGetAll(int viewerID, int directoryID, string search, string facetsXML, bool nameOnly)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.directory_facets_v_and_x"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, viewerID);
                _db.AddInParameter(dbCommand, "@directory_id", DbType.Int32, directoryID);
                _db.AddInParameter(dbCommand, "@search", DbType.String, search);
                _db.AddInParameter(dbCommand, "@facets_xml", DbType.Xml, facetsXML);
                _db.AddInParameter(dbCommand, "@name_search_only", DbType.Boolean, nameOnly);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads the contact ids for one viewer in the current school. Only the school and the
        // viewer are sent.
        public IDataReader MyContactIDsGet(int viewerID)
        {
        	using (var dbCommand = _db.GetStoredProcCommand("dbo.my_contacts_ids_get"))
            {
            	_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, viewerID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        #endregion
    }
}
