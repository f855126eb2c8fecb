#region -- Using --

using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Security.Cryptography;
using clEnum;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nAcademics;
using quateBex.nBusObjInterfaces.nFilterableView;
using System.Collections.Generic;
using System.Data.SqlClient;
using quateBex.nBusObjInterfaces.nGroups;

#endregion

namespace quateBex
{
#pragma warning disable 0168
  public partial class cSqlDataProvider : IDbDataProvider, IDbDataProviderForAthletics, IDbDataProviderForAuthorization, IDbDataProviderForCalendar, IDbDataProviderForAddress, IDbDataProviderForEducation, IDbDataProviderForEmergencyContact, IDbDataProviderForMedia, IDbDataProviderForOccupation, IDbDataProviderForPhone, IDbDataProviderForRelationship, IDbDataProviderForRole, IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity, IDbDataProviderForUser, IDbDataProviderForVendor, IDbDataProviderForCM, IDbDataProviderForCMPhoto,  IDbDataProviderForAudio, IDbDataProviderForVideo, IDbDataProviderForPoll, IDbDataProviderForTrivia, IDbDataProviderForListManager, IDbDataProviderForPushpage, IDbDataProviderForStyle, IDbDataProviderForUserFiles, IDbDataProviderForGroups, IDbDataProviderForNotification, IDbDataProviderForSearch, IDbDataProviderForAssignment, IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory, IDbDataProviderForMessagePodium, IDbDataProviderForMessage, IDbDataProviderForText, IDbDataProviderForNews, IDbDataProviderForEvents, IDbDataProviderForMobile, IDbDataProviderForSchedule, IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory, IDbDataProviderForAttendance, IDbDataProviderForLink, IDbDataProviderForDownload, IDbDataProviderForImpersonate, IDbDataProviderForWhConsole, IDbDataProviderForP3Engine, IDbDataProviderForGradeBook, IDbDataProviderForReport, IDbDataProviderForDV, IDbDataProviderForAssignmentType, IDbDataProviderForGrading, IDbDataProviderForDataDirect, IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric, IDbDataProviderForExpectations, IDbDataProviderForNewsComment, IDbDataProviderForTopic, IDbDataProviderForBroadcast, IDbDataProviderForOfficialNote, IDbDataProviderForWidget, IDbDataProviderForPageEngine, IDbDataProviderForDiscussion, IDbDataProviderForAdmissions, IDbDataProviderForRssReader, IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup, IDbDataProviderForOnlineApplication, IDbDataProviderForList, IDbDataProviderForFaq, IDbDataProviderForOffer, IDbDataProviderForContent, IDbDataProviderForFormContentType, IDbDataProviderForAffinity, IDbDataProviderForAnnualFund, IDbDataProviderForBusinessIndex, IDbDataProviderForSchool, IDbDataProviderForResourceBoard, IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam, IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile, IDbDataProviderForAssessnent, IDbDataProviderForEnrollmentContract, IDbDataProviderForAward, IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker, IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging, IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester, IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry, IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter, IDbDataProviderForGroupPageAccess, IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores, IDbDataProviderForInterests, IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting, IDbDataProviderForAdmProcessFile, IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue, IDbDataProviderForSchoolForm, IDbDataProviderForMedical, IDbDataProviderForTransferSchool
  {

    #region -- Singleton --

    #region -- Data Member --

    private static readonly System.Collections.Concurrent.ConcurrentDictionary<int, cSqlDataProvider> _schoolIdToSqlDataProvider = new System.Collections.Concurrent.ConcurrentDictionary<int, cSqlDataProvider>();

    private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, cSqlDataProvider> _DBLocSqlDataProvider = new System.Collections.Concurrent.ConcurrentDictionary<string, cSqlDataProvider>();

    private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, clConn.nConn.cConnection> _dbNameToConnection = new System.Collections.Concurrent.ConcurrentDictionary<string, clConn.nConn.cConnection>();

    private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, cSqlDataProvider> _schoolMapKeySqlDataProviders = new System.Collections.Concurrent.ConcurrentDictionary<string, cSqlDataProvider>();

    #endregion

    #endregion

    public int MedicalVisitAdd(int loggedInUser, nBusObjInterfaces.nMedical.IMedicalVisit visit)
    {
      using (var cmd = _db.GetStoredProcCommand("dbo.medical_visit_add"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInOutParameter(cmd, "@id", DbType.Int32, visit.Id);
        _db.AddInParameter(cmd, "@student_id", DbType.Int32, visit.StudentId);
        _db.AddInParameter(cmd, "@date", DbType.Date, visit.Date);

        var db = _db.Database as Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase;
        db.AddInParameter(cmd, "@time_in", SqlDbType.Time, visit.TimeIn);
        db.AddInParameter(cmd, "@time_out", SqlDbType.Time, visit.TimeOut);

        _db.AddInParameter(cmd, "@medical_visit_type_id", DbType.Int32, visit.MedicalVisitTypeId);
        _db.AddInParameter(cmd, "@medical_visit_reason_id", DbType.Int32, visit.MedicalVisitReasonId);
        _db.AddInParameter(cmd, "@medical_visit_outcome_id", DbType.Int32, visit.MedicalVisitOutcomeId);
        _db.AddInParameter(cmd, "@medical_visit_screening_id", DbType.Int32, visit.MedicalVisitScreeningId);
        _db.AddInParameter(cmd, "@assessment", DbType.String, visit.AssessmentEncrypted);
        _db.AddInParameter(cmd, "@intervention", DbType.String, visit.InterventionEncrypted);
        _db.AddInParameter(cmd, "@notes", DbType.String, visit.NotesEncrypted);
        _db.AddInParameter(cmd, "@medication_id", DbType.Int32, visit.MedicationId);
        _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);

        _db.ExecuteNonQuery(cmd);

        return _db.GetParameterValueOrDefault<int>(cmd, "@id");
      }
    }

    public int MedicalVisitNoteAdd(int loggedInUser, nBusObjInterfaces.nMedical.IMedicalVisitNote medicalVisitNote)
    {
      using (var cmd = _db.GetStoredProcCommand("dbo.medical_visit_note_add"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInOutParameter(cmd, "@id", DbType.Int32, medicalVisitNote.Id);
        _db.AddInParameter(cmd, "@medical_visit_id", DbType.Int32, medicalVisitNote.MedicalVisitId);
        var db = _db.Database as Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase;
        db.AddInParameter(cmd, "@time_out", SqlDbType.Time, medicalVisitNote.TimeOut);
        _db.AddInParameter(cmd, "@notes", DbType.String, medicalVisitNote.NotesEncrypted);
        _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);

        _db.ExecuteNonQuery(cmd);

        return _db.GetParameterValueOrDefault<int>(cmd, "@id");
      }
    }


    public IDataReader TransferSchoolList()
    {
      using (var cmd = _db.GetStoredProcCommand("dbo.ac_transfer_school_get"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@inactive_ind", DbType.Int32, DBNull.Value);
        return _db.ExecuteReader(cmd);
      }
    }

    public IDataReader TransferSchoolGet(int transferSchoolId)
    {
      using (var cmd = _db.GetStoredProcCommand("dbo.ac_transfer_school_get"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@inactive_ind", DbType.Int32, DBNull.Value);
        _db.AddInParameter(cmd, "@transfer_school_id", DbType.Int32, transferSchoolId);
        return _db.ExecuteReader(cmd);
      }
    }

    public int TransferSchoolSave(int loggedInUser, nBusObjInterfaces.nSchoolInfo.ITransferSchool transferSchool)
    {

      using (var cmd = _db.GetStoredProcCommand("dbo.ac_transfer_school_save"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@transfer_school_id", DbType.Int32, transferSchool.TransferSchoolId);
        _db.AddInParameter(cmd, "@short_description", DbType.String, transferSchool.Name);
        _db.AddInParameter(cmd, "@transfer_school_type_id", DbType.Int32, transferSchool.TransferSchoolTypeId);
        _db.AddInParameter(cmd, "@addressline1", DbType.String, transferSchool.AddressLine1);
        _db.AddInParameter(cmd, "@addressline2", DbType.String, transferSchool.AddressLine2);
        _db.AddInParameter(cmd, "@addressline3", DbType.String, transferSchool.AddressLine3);
        _db.AddInParameter(cmd, "@city", DbType.String, transferSchool.City);
        _db.AddInParameter(cmd, "@state_short", DbType.StringFixedLength, transferSchool.State);
        _db.AddInParameter(cmd, "@zip", DbType.String, transferSchool.Zip);
        _db.AddInParameter(cmd, "@country", DbType.String, transferSchool.Country);
        _db.AddInParameter(cmd, "@primary_contact", DbType.String, transferSchool.PrimaryContact);
        _db.AddInParameter(cmd, "@primary_title", DbType.String, transferSchool.PrimaryContactTitle);
        _db.AddInParameter(cmd, "@primary_phone", DbType.String, transferSchool.PrimaryContactPhoneNumber);
        _db.AddInParameter(cmd, "@primary_email", DbType.String, transferSchool.PrimaryContactEmailAddress);
        _db.AddInParameter(cmd, "@primary_fax", DbType.String, transferSchool.PrimaryContactFaxNumber);
        _db.AddInParameter(cmd, "@secondary_contact", DbType.String, transferSchool.SecondaryContact);
        _db.AddInParameter(cmd, "@secondary_title", DbType.String, transferSchool.SecondaryContactTitle);
        _db.AddInParameter(cmd, "@secondary_phone", DbType.String, transferSchool.SecondaryContactPhoneNumber);
        _db.AddInParameter(cmd, "@secondary_email", DbType.String, transferSchool.SecondaryContactEmailAddress);
        _db.AddInParameter(cmd, "@secondary_fax", DbType.String, transferSchool.SecondaryContactFaxNumber);
        _db.AddInParameter(cmd, "@inactive_ind", DbType.Boolean, transferSchool.Inactive);
        _db.AddInParameter(cmd, "@use_as_chosen_school", DbType.Boolean, transferSchool.UseAsChosenSchool);
        _db.AddInParameter(cmd, "@inquiry_form", DbType.Boolean, transferSchool.UseOnInquiryForm);
        _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
        _db.AddInParameter(cmd, "@province", DbType.String, transferSchool.Province);

        _db.AddOutParameter(cmd, "@new_transfer_school_id", DbType.Int32, 4);

        _db.ExecuteNonQuery(cmd);

        return (transferSchool.TransferSchoolId ?? 0) < 1 ? System.Convert.ToInt32(_db.GetParameterValue(cmd, "new_transfer_school_id")) : transferSchool.TransferSchoolId.Value;
      }
    }

    public void TransferSchoolDelete(int loggedInUser, nBusObjInterfaces.nSchoolInfo.ITransferSchool transferSchool)
    {
      using (var cmd = _db.GetStoredProcCommand("dbo.ac_transfer_school_delete"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@transfer_school_id", DbType.Int32, transferSchool.TransferSchoolId);

        _db.ExecuteNonQuery(cmd);
      }
    }

    public IDataReader TransferSchoolTypeList()
    {
      using (var cmd = _db.GetStoredProcCommand("dbo.ac_transfer_school_types_get"))
      {
        return _db.ExecuteReader(cmd);
      }
    }

    public void TransferSchoolStatusSave(int loggedInUser, nBusObjInterfaces.nSchoolInfo.ITransferSchool transferSchool)
    {
      using (var cmd = _db.GetStoredProcCommand("dbo.ac_transfer_school_status_save"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@transfer_school_id", DbType.Int32, transferSchool.TransferSchoolId);
        _db.AddInParameter(cmd, "@inactive", DbType.Boolean, transferSchool.Inactive);
        _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);

        _db.ExecuteNonQuery(cmd);
      }
    }


    public IDataReader UserLoginDeviceList(int userId)
    {
      using (var cmd = _db.GetStoredProcCommand("dbo.user_login_device_get"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);

        return _db.ExecuteReader(cmd);
      }
    }

    public IDataReader UserLoginDeviceGet(int userId, int deviceId)
    {
      using (var cmd = _db.GetStoredProcCommand("dbo.user_login_device_get"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
        _db.AddInParameter(cmd, "@device_id", DbType.Int32, deviceId);

        return _db.ExecuteReader(cmd);
      }
    }

    public IDataReader UserLoginDeviceValidate(string deviceKey, string os, string browser, string ipAddress, bool updateLastLogin)
    {
      using (var cmd = _db.GetStoredProcCommand("dbo.user_login_device_validate"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@device_key", DbType.String, deviceKey);
        _db.AddInParameter(cmd, "@os", DbType.String, os);
        _db.AddInParameter(cmd, "@browser", DbType.String, browser);
        _db.AddInParameter(cmd, "@ip_address", DbType.String, ipAddress);
        _db.AddInParameter(cmd, "@update_last_login", DbType.Boolean, updateLastLogin);

        return _db.ExecuteReader(cmd);
      }
    }

    public int UserLoginDeviceSave(int modifyUserId, nBusObjInterfaces.nSecurity.IUserLoginDevice loginDevice)
    {
      using (var cmd = _db.GetStoredProcCommand("dbo.user_login_device_save"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@user_id", DbType.Int32, loginDevice.UserId);

        if (loginDevice.DeviceId != null && loginDevice.DeviceId.Value > 0) _db.AddInParameter(cmd, "@device_id", DbType.Int32, loginDevice.DeviceId.Value);

        _db.AddInParameter(cmd, "@device_key", DbType.String, loginDevice.DeviceKey);
        _db.AddInParameter(cmd, "@name", DbType.String, loginDevice.Name);
        _db.AddInParameter(cmd, "@os", DbType.String, loginDevice.Os);
        _db.AddInParameter(cmd, "@browser", DbType.String, loginDevice.Browser);
        _db.AddInParameter(cmd, "@ip_address", DbType.String, loginDevice.IpAddress);
        _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, modifyUserId);

        return Convert.ToInt32(_db.ExecuteScalar(cmd));
      }
    }

    public void UserLoginDeviceDelete(int modifyUserId, int userId, int deviceId)
    {
      using (var cmd = _db.GetStoredProcCommand("dbo.user_login_device_delete"))
      {
        _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
        _db.AddInParameter(cmd, "@device_id", DbType.Int32, deviceId);
        _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, modifyUserId);

        _db.ExecuteNonQuery(cmd);
      }
    }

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

        // Saves roster and employment data from the external system in one call, in the same way
        // the course sync does. The work is delegated entirely to connect_EE_roster_save.
        public void EEConnectRosterSync(string rosterXML, string employmentXML)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.connect_EE_roster_save"))
            {
                // Roster sync gets twice the course sync's allowance, 600 seconds, because a full
                // roster payload can take longer to save than the default 30 seconds allows.
                cmd.CommandTimeout = 600; //10 min timeout, default is 30 sec
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@roster_xml", DbType.Xml, rosterXML);
                _db.AddInParameter(cmd, "@employment_xml", DbType.Xml, employmentXML);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Returns the authentication ids for the current school as an open reader. Nothing is
        // filtered here; all selection happens in the procedure.
        public IDataReader  FawebAuthenticationIdsGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.faweb_authentication_ids_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // Enterprise Library's ExecuteReader keeps the connection open for the returned
                // reader. Disposing the command at the end of the using block does not close the
                // reader, so the caller owns it and must dispose it to release the connection.
                return _db.ExecuteReader(cmd);
            }
        }

        // Records a link that was made despite a mismatch. The same two ids the plain link uses
        // are passed here under different parameter names.
        public void EELinkMismatchUser(int eeId, int userId, int lastModifyUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.connect_ee_repository_mismatch_link"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // The log type is always the literal 1 for this call. The sibling create-mismatch
                // call sends the same value.
                _db.AddInParameter(cmd, "@log_type_id", DbType.Int32, 1);
                // The external system id goes to @external_id and the local userId to
                // @internal_id. Swapping the two arguments would link the wrong records without
                // raising any error.
                _db.AddInParameter(cmd, "@external_id", DbType.Int32, eeId);
                _db.AddInParameter(cmd, "@internal_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Records that a user was created from an external id after a mismatch. Only the school
        // id, the fixed log type and eeId reach the procedure.
        public void EECreateMismatchUser(int eeId, int lastModifyUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.connect_ee_repository_mismatch_create"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@log_type_id", DbType.Int32, 1);
                _db.AddInParameter(cmd, "@external_id", DbType.Int32, eeId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Passes offeringTypes as a string, while save and delete bind @offering_type as an Int32.
        // This read therefore uses a different parameter type for the same name.
        public IDataReader PersonnelTypesGet(string offeringTypes)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.personnel_types_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@offering_type", DbType.String, offeringTypes);
				return _db.ExecuteReader(cmd);
            }
        }

        // Saves a personnel type keyed by school, offering type and role. The description is sent
        // as given.
        public void PersonnelTypeSave(IPersonnelTypes type)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.personnel_types_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, type.OfferingType);
                _db.AddInParameter(cmd, "@personnel_description", DbType.String, type.PersonnelDescription);
                // A role of zero or less is left out rather than sent, so the procedure sees no
                // @role and not a 0.
                if (type.Role > 0)
                {
                    _db.AddInParameter(cmd, "@role", DbType.Int32, type.Role);
                }
                // last_modify_user_id is read through .Value, so it must be set before calling. If
                // it is empty, reading it throws before any database call is made.
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, type.last_modify_user_id.Value);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Deletes by offering type and role. Unlike the save, @role is always sent here, including
        // when it is 0.
        public void PersonnelTypeDelete(IPersonnelTypes type)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.personnel_types_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, type.OfferingType);
                _db.AddInParameter(cmd, "@role", DbType.Int32, type.Role);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Asks the procedure whether the viewer may see the student as a teacher and returns its
        // scalar as a bool.
        public bool TeacherViewingStudent(int ViewerID, int ShowID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_role_teacher_viewing_student"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, ViewerID);
                _db.AddInParameter(cmd, "@show_id", DbType.Int32, ShowID);

                // Convert.ToBoolean turns a null result, meaning no rows, into false, and a
                // numeric 1 into true. A DBNull value throws instead of returning false.
                return Convert.ToBoolean(_db.ExecuteScalar(cmd));
            }
        }

        // Checks by the shown user alone whether assignments are available; no viewer id is sent.
        // An empty result gives false, in the same way as TeacherViewingStudent.
        public bool ShowUserAssignments(int ShowID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_role_assignment_check"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@show_id", DbType.Int32, ShowID);

                return Convert.ToBoolean(_db.ExecuteScalar(cmd));
            }
        }

        // The persona version of the assignment check also sends userId, so the answer can depend
        // on who is viewing as well as who is shown.
        public bool ShowPersonaAssignments(int ShowID, int userId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_persona_assignment_check"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@show_id", DbType.Int32, ShowID);

                return Convert.ToBoolean(_db.ExecuteScalar(cmd));
            }
        }

        // Returns true if the procedure returns any row for this viewer and shown user. It also
        // reports through bViewingCandidate whether one of those rows links the viewer to an
        // admissions candidate.
        public bool ShowUserAdmissions(int ViewerID, int ShowID, ref bool bViewingCandidate)
        {
            // Starts false so that an empty result denies access.
            bool bAdmit = false;
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_role_candidate_check"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, ViewerID);
                _db.AddInParameter(cmd, "@show_id", DbType.Int32, ShowID);
                
                // The reader is disposed here, so its connection is released before the method
                // returns.
                using (IDataReader reader = _db.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        bAdmit = true;

                        // The column value is unboxed straight into the enum. The column must hold
                        // an integer matching the enum's underlying type; DBNull or another
                        // numeric type throws InvalidCastException.
                        cEnum.ParentRoleEnum parentRole = (cEnum.ParentRoleEnum)reader["parent_role_id"];

                        //these users are viewing prospects so we need to identify these users to restrict access to prospect appilcation fields
                        if (parentRole == cEnum.ParentRoleEnum.CounselorOfCandidate ||
                            parentRole == cEnum.ParentRoleEnum.GeneralOfCandidate ||
                            parentRole == cEnum.ParentRoleEnum.GuardianOfCandidate ||
                            parentRole == cEnum.ParentRoleEnum.PrimaryGuardianOfCandidate ||
                            parentRole == cEnum.ParentRoleEnum.RecommenderOfCandidate ||
                            parentRole == cEnum.ParentRoleEnum.SecondaryGuardianOfCandidate)
                        {
                            // The flag is only ever set to true here and never cleared, so the
                            // caller must pass it in as false. For example, rows with a
                            // non-candidate role followed by GuardianOfCandidate return true with
                            // the flag set, stopping at the second row.
                            bViewingCandidate = true;
                            break;
                        }
                    }
                }

                return bAdmit;
            }
        }

        // Grants schedule access when the procedure returns at least one row. The contents of the
        // row are never read.
        public bool ShowSchedule(int ViewerID, int ShowID)
        {
            bool bShow = false;
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.vSchedule"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, ViewerID);
                _db.AddInParameter(cmd, "@show_id", DbType.Int32, ShowID);

                using (IDataReader reader = _db.ExecuteReader(cmd))
                {
                    // Reading a single row is enough. The break stops at the first row and ignores
                    // any that follow.
                    while (reader.Read())
                    {
                        bShow = true;
                        break;
                    }
                }

                return bShow;
            }
        }

        // Returns true if any persona row for the user has the persona id held in parentUserRole.
        // Despite the name, no student id is involved.
        public bool UserViewingStudent(int userId)
        {
            // The persona id that this check looks for, compared against each row's persona_id.
            const int parentUserRole = 2;
            
            var show = false;
            
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.user_persona_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);

                using (IDataReader reader = _db.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        // The cast unboxes persona_id as an Int32. A DBNull or non-int column
                        // throws rather than being skipped.
                        if((int)reader["persona_id"] == parentUserRole)
                        {
                            show = true;
                            break;
                        }
                    }
                }
            }

            return show;
        }

        // Grants access to course requests when any returned row has has_access set. A user with
        // no rows, or with only false rows, is denied.
        public bool AdvisorViewingStudentCourseRequests(int ViewerID, int ShowID)
        {
            bool show = false;
            
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_os_access_check"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, ViewerID);
                _db.AddInParameter(cmd, "@show_id", DbType.Int32, ShowID);

                using (var reader = _db.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        // Unboxing to bool requires has_access to be a bit column. A DBNull value
                        // throws InvalidCastException instead of counting as false.
                        if((bool)reader["has_access"]== true)
                        {
                            show = true;
                            break;
                        }
                    }
                }
            }

            return show;
        }
  }
}
