/*
 * Reads and writes conduct infraction, saved filterable view and assignment option data for one
 * school, using the shared _db database object and this instance's SchoolId. Every method builds
 * one command, adds @school_id first, adds its own arguments by name, runs the command and lets
 * the using block dispose it. Methods that return an IDataReader pass the open reader to the
 * caller, who must read it and close it. FilterableViewListGet works differently: it buffers the
 * whole result in a DataSet, fills the passed item from output parameters, and then returns a
 * reader over that in-memory data.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Concurrent;
using clConn.nConn;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAcademics;
using quateBex.nDalInterfaces;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using clEnum;
using quateBex.nBusObjInterfaces.nFilterableView;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace quateBex
{
    /// <summary>
    /// Interface for dataProvider for each school
    /// </summary>
    /// 
    public partial class cSqlDataProvider :
        nProvider.cSqlDataProviderBase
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
        // Cache providers to improve read performance

        private static readonly ConcurrentDictionary<int, cSqlDataProvider >        _schoolIdToSqlDataProvider      = new ConcurrentDictionary<int, cSqlDataProvider > ();
        // These maps are static, so their entries outlive any one provider and are shared by all
        // threads; ConcurrentDictionary allows concurrent reads and additions without an explicit
        // lock.
        private static readonly ConcurrentDictionary<string, cSqlDataProvider >     _DBLocSqlDataProvider           = new ConcurrentDictionary<string, cSqlDataProvider> ();
        private static readonly ConcurrentDictionary<string, cConnection>           _dbNameToConnection             = new ConcurrentDictionary<string, cConnection> ();
        private static readonly ConcurrentDictionary<string, cSqlDataProvider>      _schoolMapKeySqlDataProviders   = new ConcurrentDictionary<string, cSqlDataProvider>();

        // Returns reported infractions visible to the given viewer and persona, filtered by
        // status, infraction type, date range and search text; startNum and numRowsToReturn are
        // passed through unchanged for the procedure to use.
        public IDataReader ConductReportInfractionList( int viewerId, int viewerPersonaId, string statusXml, string infractionTypeXml, DateTime? fromDate, DateTime? toDate, string searchText, int startNum, int numRowsToReturn )
        {
            const string strProc = "dbo.si_conduct_reported_infraction_view ";
            using ( var dbCommand = _db.GetStoredProcCommand ( strProc ) )
            {
                _db.AddInParameter ( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter ( dbCommand, "@viewer_id", DbType.Int32, viewerId );
                _db.AddInParameter ( dbCommand, "@viewer_persona_id", DbType.Int32, viewerPersonaId );
                // An empty status filter string is sent as null rather than as an empty XML value;
                // the infraction type filter on the next line follows the same rule.
                _db.AddInParameter ( dbCommand, "@status_xml", DbType.Xml, string.IsNullOrEmpty ( statusXml ) ? null : statusXml );
                _db.AddInParameter ( dbCommand, "@infraction_type_xml", DbType.Xml, string.IsNullOrEmpty ( infractionTypeXml ) ? null : infractionTypeXml );
                // Null dates are still added as parameters, so the procedure always receives both
                // date parameters, as nulls when no bound is given.
                _db.AddInParameter ( dbCommand, "@from_date", DbType.DateTime, fromDate );
                _db.AddInParameter ( dbCommand, "@to_date", DbType.DateTime, toDate );
                _db.AddInParameter ( dbCommand, "@search_text", DbType.String, searchText );
                _db.AddInParameter ( dbCommand, "@start_num", DbType.Int32, startNum );
                _db.AddInParameter ( dbCommand, "@num_rows_to_return", DbType.Int32, numRowsToReturn );
                return _db.ExecuteReader ( dbCommand );
            }
        }

        // Returns students with infractions between startDate and endDate; levelNum, gradeId and
        // infractionId are always added even when null, whereas InfractionStudentDetail leaves
        // startNum off entirely when it has no value.
        public IDataReader ReviewInfractionStudentList ( int viewerId, DateTime startDate, DateTime endDate, int? levelNum, int? gradeId, int? infractionId, int statusInd )
        {
            const string strProc = "dbo.si_conduct_review_infraction_get ";
            using ( var dbCommand = _db.GetStoredProcCommand ( strProc ) )
            {
                _db.AddInParameter ( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter ( dbCommand, "@viewer_id", DbType.Int32, viewerId );
                _db.AddInParameter ( dbCommand, "@start_date", DbType.DateTime, startDate );
                _db.AddInParameter ( dbCommand, "@end_date", DbType.DateTime, endDate );
                _db.AddInParameter ( dbCommand, "@level_num", DbType.Int32, levelNum );
                _db.AddInParameter ( dbCommand, "@grade_id", DbType.Int32, gradeId );
                _db.AddInParameter ( dbCommand, "@infraction_id", DbType.Int32, infractionId );
                _db.AddInParameter ( dbCommand, "@status_ind", DbType.Int32, statusInd );
                return _db.ExecuteReader ( dbCommand );
            }
        }

        // Returns the detail rows of a single reported infraction; the infractionId argument is
        // bound to @reported_infraction_id.
        public IDataReader InfractionDetailGet ( int infractionId )
        {
            const string strProc = "dbo.si_conduct_review_infraction_detail ";
            using ( var dbCommand = _db.GetStoredProcCommand ( strProc ) )
            {
                _db.AddInParameter ( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter ( dbCommand, "@reported_infraction_id", DbType.Int32, infractionId );
                return _db.ExecuteReader ( dbCommand );
            }
        }

        // Returns one student's infraction rows as seen by a viewer and persona, optionally
        // narrowed by school year label, search text and dates.
        public IDataReader InfractionStudentDetail ( int studentUserId, int viewerId, int viewerPersonaId, string schoolYearLabel,string search, DateTime? fromDate, DateTime? toDate, int? startNum )
        {
            const string strProc = "dbo.si_conduct_reported_infraction_student_detail";
            using ( var dbCommand = _db.GetStoredProcCommand ( strProc ) )
            {
                _db.AddInParameter ( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter ( dbCommand, "@student_user_id", DbType.Int32, studentUserId );
                _db.AddInParameter ( dbCommand, "@viewer_id", DbType.Int32, viewerId );
                _db.AddInParameter ( dbCommand, "@viewer_persona_id", DbType.Int32, viewerPersonaId );
                _db.AddInParameter ( dbCommand, "@school_year_label", DbType.String, schoolYearLabel );
                _db.AddInParameter ( dbCommand, "@search_text", DbType.String, search );
                // DbType.Date sends only the calendar date, so any time of day on fromDate or
                // toDate is not passed to the procedure.
                _db.AddInParameter ( dbCommand, "@from_date", DbType.Date, fromDate );
                _db.AddInParameter ( dbCommand, "@to_date", DbType.Date, toDate );
                // When startNum is null the parameter is not added at all, so the procedure uses
                // the default it declares for @start_num; if it declares none, the call fails.
                if ( startNum.HasValue )
                {
                    _db.AddInParameter ( dbCommand, "@start_num", DbType.Int32, startNum );
                }

                return  _db.ExecuteReader ( dbCommand );
            }
        }

    // Runs the caller's SQL text as given rather than a stored procedure; the text can always
    // reference @school_id, can reference @user_id only when userId has a value, and can also
    // reference the names of the filter parameters.
    public IDataReader GetFilterableViewResults(string query, int? userId, List<SqlParameter> filterParameters)
    {
      using (var dbCommand = _db.GetSqlStringCommand(query))
      {
        _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
        if (userId.HasValue)
        {
          _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId.Value);
        }
        // Each filter is copied into a new parameter by name, type and value instead of adding the
        // SqlParameter itself, because a SqlParameter can belong to only one parameter collection;
        // a null filterParameters list throws here, so pass an empty list when there are no
        // filters.
        foreach (var parm in filterParameters)
        {
          _db.AddInParameter(dbCommand, parm.ParameterName, parm.DbType, parm.Value);
        }

        return _db.ExecuteReader(dbCommand);
      }
    }

    // Works like the three-argument overload but also binds @viewer_id when viewerId has a value;
    // for example, userId null and viewerId 7 give @school_id, @viewer_id and then the filter
    // parameters, with no @user_id.
    public IDataReader GetFilterableViewResults(string query, int? userId, int? viewerId, List<SqlParameter> filterParameters)
    {
      using (var dbCommand = _db.GetSqlStringCommand(query))
      {
        _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
        if (userId.HasValue)
        {
          _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId.Value);
        }
        if (viewerId.HasValue)
        {
          _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerId.Value);
        }
        foreach (var parm in filterParameters)
        {
          _db.AddInParameter(dbCommand, parm.ParameterName, parm.DbType, parm.Value);
        }

        return _db.ExecuteReader(dbCommand);
      }
    }

    // Lists this school's saved views of one list type and returns the rows as an open reader.
    public IDataReader FilterableViewListList(int loggedInUserId, int listType)
        {
            const string strProc = "dbo.filterable_view_list_list";
            using (var dbCommand = _db.GetStoredProcCommand(strProc))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@list_type", DbType.Int32, listType);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Loads one saved view: its header fields come back as output parameters and are written
        // into item, while any result sets are returned as a reader.
        public IDataReader FilterableViewListGet(int loggedInUserId, int id, IFilterableViewList item)
        {
            const string strProc = "dbo.filterable_view_list_get";
            using (var dbCommand = _db.GetStoredProcCommand(strProc))
            {
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, id);
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                // Output parameters need a size; @name is sized for 50 characters.
                _db.AddOutParameter(dbCommand, "@name", DbType.String, 50);
                _db.AddOutParameter(dbCommand, "@active", DbType.Boolean, 1);
                _db.AddOutParameter(dbCommand, "@list_type", DbType.Int32, 4);
                _db.AddOutParameter(dbCommand, "@modified_date", DbType.Date, 4);
                _db.AddOutParameter(dbCommand, "@last_modify_user_id", DbType.Int32, 4);
                _db.AddOutParameter(dbCommand, "@insert_date", DbType.Date, 4);

                // ExecuteDataSet reads every result set to the end before it returns, which is
                // what makes the output parameter values available on the next lines; with an open
                // reader they would not be set until the reader was closed.
                var result = _db.ExecuteDataSet(dbCommand);
                item.Name = _db.GetParameterValueOrDefault<string>(dbCommand, "@name");
                item.Active = _db.GetParameterValueOrDefault<bool>(dbCommand, "@active");
                item.ListType = _db.GetParameterValueOrDefault<cEnum.FilterableViewListType>(dbCommand, "@list_type");
                item.modified_date = _db.GetParameterValueOrDefault<DateTime>(dbCommand, "@modified_date");
                item.last_modify_user_id = _db.GetParameterValueOrDefault<int>(dbCommand, "@last_modify_user_id");
                item.insert_date = _db.GetParameterValueOrDefault<DateTime>(dbCommand, "@insert_date");
                // Id is not an output parameter, so the requested id is copied in to leave item
                // complete.
                item.Id = id;
                // The reader walks the buffered DataSet tables, so it holds no database connection
                // and can still be read after this method returns.
                return result.CreateDataReader();
            }
        }

        // Saves a view through the procedure and returns the id that the procedure leaves in @id.
        public int FilterableViewListSave(int loggedInUserId, IFilterableViewList item)
        {
            const string strProc = "dbo.filterable_view_list_save";
            using (var dbCommand = _db.GetStoredProcCommand(strProc))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // @id is an in-out parameter: item.Id goes in, and the value the procedure writes
                // back is read after execution and returned; item.Id itself is not changed here,
                // so callers must store the returned value.
                _db.AddInOutParameter(dbCommand, "@id", DbType.Int32, item.Id);
                _db.AddInParameter(dbCommand, "@name", DbType.String, item.Name);
                _db.AddInParameter(dbCommand, "@active", DbType.Boolean, item.Active);
                _db.AddInParameter(dbCommand, "@list_type", DbType.Int32, item.ListType);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // Null or empty filter and column XML are left off the call entirely, so the
                // procedure's declared defaults apply to @filters_xml and @columns_xml.
                if (!string.IsNullOrEmpty(item.FiltersXml))
                    _db.AddInParameter(dbCommand, "@filters_xml", DbType.String, item.FiltersXml);
                if (!string.IsNullOrEmpty(item.ColumnsXml))
                    _db.AddInParameter(dbCommand, "@columns_xml", DbType.String, item.ColumnsXml);
                _db.ExecuteNonQuery(dbCommand);
                return _db.GetParameterValueOrDefault<int>(dbCommand, "@id");
            }
        }

        // Deletes the saved view whose id is item.Id; the logged-in user is passed as the last
        // modifier.
        public void FilterableViewListDelete(int loggedInUserId, IFilterableViewList item)
        {
            const string strProc = "dbo.filterable_view_list_delete";
            using (var dbCommand = _db.GetStoredProcCommand(strProc))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, item.Id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }
        // Returns this school's assignment options as an open reader that the caller must close.
        public IDataReader AssignmentOptionsGet()
        {
            const string strProc = "dbo.ac_assignment_options_get";
            using (var dbCommand = _db.GetStoredProcCommand(strProc))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }
        // Saves this school's assignment defaults and records modifiedBy as @last_modify_user_id.
        public void AssignmentOptionsSave(IAssignmentOptions options, int modifiedBy)
        {
            const string strProc = "dbo.ac_assignment_options_save";
            using (var dbCommand = _db.GetStoredProcCommand(strProc))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // DefaultTime is a TimeSpan added to today's midnight, so 7 hours 45 minutes
                // becomes today at 07:45 before it is bound as a time parameter; a span of 24
                // hours or more rolls into the next day.
                _db.AddInParameter(dbCommand, "@default_time", DbType.Time, DateTime.Today.Add(options.DefaultTime));
                _db.AddInParameter(dbCommand, "@ac_default_view", DbType.Byte, options.AssignmentCenterView);
                _db.AddInParameter(dbCommand, "@ac_default_range", DbType.Byte, options.AssignmentCenterRange);
                _db.AddInParameter(dbCommand, "@ac_default_display", DbType.Byte, options.AssignmentCenterDisplay);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, modifiedBy);

                _db.ExecuteNonQuery(dbCommand);
            }
        }
    }
}
