#region -- Using --

using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Security.Cryptography;
using clEnum;
using quateBex.nDalInterfaces;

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

        var db = _db as Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase;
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
        var db = _db as Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase;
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
        _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, transferSchool.last_modify_user_id);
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
  }
}
