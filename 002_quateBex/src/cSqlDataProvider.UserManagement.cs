/*
 * Saves and reads member profile data by wrapping stored procedures, with no SQL in the code
 * itself. Every method asks the shared _db object for a stored-procedure command and attaches
 * typed input parameters. Almost all of them start with the school id from SchoolId. The command
 * is then run with ExecuteNonQuery, ExecuteReader or ExecuteScalar. The methods keep no state of
 * their own beyond _db and SchoolId, and none needs another to be called first, except
 * AddressUpdate, which simply forwards to AddressSave. Read methods hand back an open IDataReader
 * that the caller owns and must close, and write methods return nothing useful except AddressAdd,
 * which reads the new id from an output parameter.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Security.Cryptography;

using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nUserManagement;
namespace quateBex
{
  /// <summary>
  /// This file has the collection of common strored procedure calls.
  /// </summary>
  public partial class cSqlDataProvider : nDalInterfaces.IDbDataProvider, 
      nDalInterfaces.IDbDataProviderForAthletics, nDalInterfaces.IDbDataProviderForAuthorization, 
      nDalInterfaces.IDbDataProviderForCalendar,
      nDalInterfaces.IDbDataProviderForAddress, nDalInterfaces.IDbDataProviderForEducation,     
      nDalInterfaces.IDbDataProviderForEmergencyContact, nDalInterfaces.IDbDataProviderForMedia, 
      nDalInterfaces.IDbDataProviderForOccupation, nDalInterfaces.IDbDataProviderForPhone, 
      nDalInterfaces.IDbDataProviderForRelationship, nDalInterfaces.IDbDataProviderForRole, 
      nDalInterfaces.IDbDataProviderForSchoolInfo, nDalInterfaces.IDbDataProviderForSecurity,
      nDalInterfaces.IDbDataProviderForUser, nDalInterfaces.IDbDataProviderForVendor, 
      nDalInterfaces.IDbDataProviderForCM, nDalInterfaces.IDbDataProviderForCMPhoto, 
      nDalInterfaces.IDbDataProviderForAudio, nDalInterfaces.IDbDataProviderForVideo,
      nDalInterfaces.IDbDataProviderForPoll, nDalInterfaces.IDbDataProviderForTrivia, 
      nDalInterfaces.IDbDataProviderForListManager, nDalInterfaces.IDbDataProviderForPushpage, 
      nDalInterfaces.IDbDataProviderForStyle, nDalInterfaces.IDbDataProviderForUserFiles, 
      nDalInterfaces.IDbDataProviderForGroups, nDalInterfaces.IDbDataProviderForNotification,
      nDalInterfaces.IDbDataProviderForSearch, nDalInterfaces.IDbDataProviderForAssignment, 
      nDalInterfaces.IDbDataProviderForPortal, nDalInterfaces.IDbDataProviderForPerformanceHistory, 
      nDalInterfaces.IDbDataProviderForMessagePodium, nDalInterfaces.IDbDataProviderForMessage,
      nDalInterfaces.IDbDataProviderForText, nDalInterfaces.IDbDataProviderForNews, 
      nDalInterfaces.IDbDataProviderForEvents, nDalInterfaces.IDbDataProviderForMobile, 
      nDalInterfaces.IDbDataProviderForSchedule, nDalInterfaces.IDbDataProviderForAnnouncement,
      nDalInterfaces.IDbDataProviderForFormsCommerce, nDalInterfaces.IDbDataProviderForDirectory, 
      nDalInterfaces.IDbDataProviderForAttendance, nDalInterfaces.IDbDataProviderForLink, 
      nDalInterfaces.IDbDataProviderForDownload, nDalInterfaces.IDbDataProviderForImpersonate, 
      nDalInterfaces.IDbDataProviderForWhConsole, nDalInterfaces.IDbDataProviderForP3Engine, 
      nDalInterfaces.IDbDataProviderForGradeBook, nDalInterfaces.IDbDataProviderForReport, 
      nDalInterfaces.IDbDataProviderForDV, nDalInterfaces.IDbDataProviderForAssignmentType, 
      nDalInterfaces.IDbDataProviderForGrading, nDalInterfaces.IDbDataProviderForDataDirect, 
      nDalInterfaces.IDbDataProviderForSyllabus, nDalInterfaces.IDbDataProviderForGradingRubric, 
      nDalInterfaces.IDbDataProviderForExpectations, nDalInterfaces.IDbDataProviderForNewsComment, 
      nDalInterfaces.IDbDataProviderForTopic, nDalInterfaces.IDbDataProviderForBroadcast, 
      nDalInterfaces.IDbDataProviderForOfficialNote, nDalInterfaces.IDbDataProviderForWidget, 
      nDalInterfaces.IDbDataProviderForPageEngine, nDalInterfaces.IDbDataProviderForDiscussion, 
      nDalInterfaces.IDbDataProviderForAdmissions, nDalInterfaces.IDbDataProviderForRssReader, 
      nDalInterfaces.IDbDataProviderForGuidedTour, nDalInterfaces.IDbDataProviderForOnlineSignup, 
      nDalInterfaces.IDbDataProviderForOnlineApplication, nDalInterfaces.IDbDataProviderForList, 
      nDalInterfaces.IDbDataProviderForFaq, nDalInterfaces.IDbDataProviderForOffer, 
      nDalInterfaces.IDbDataProviderForContent, nDalInterfaces.IDbDataProviderForFormContentType, 
      nDalInterfaces.IDbDataProviderForAffinity, nDalInterfaces.IDbDataProviderForAnnualFund,
      nDalInterfaces.IDbDataProviderForBusinessIndex, nDalInterfaces.IDbDataProviderForSchool, 
	    nDalInterfaces.IDbDataProviderForResourceBoard, nDalInterfaces.IDbDataProviderForEmergencyBulletin, 
      nDalInterfaces.IDbDataProviderForPlayingField, nDalInterfaces.IDbDataProviderForMonitorTeam, 
      nDalInterfaces.IDbDataProviderForEnrollment, nDalInterfaces.IDbDataProviderForIntermediateLM, 
      nDalInterfaces.IDbDataProviderForLearningProfile, nDalInterfaces.IDbDataProviderForAssessnent, 
      nDalInterfaces.IDbDataProviderForEnrollmentContract, nDalInterfaces.IDbDataProviderForAward, 
      nDalInterfaces.IDbDataProviderForAdmissionsTest, nDalInterfaces.IDbDataProviderForScheduleMaker, 
      nDalInterfaces.IDbDataProviderForDuplicateUsers, nDalInterfaces.IDbDataProviderForLogging, 
	    nDalInterfaces.IDbDataProviderForBulletinBoard, nDalInterfaces.IDbDataProviderForAppTester, 
      nDalInterfaces.IDbDataProviderForAdmChecklist, nDalInterfaces.IDbDataProviderForInquiry, 
      nDalInterfaces.IDbDataProviderForPeopleFinder, nDalInterfaces.IDbDataProviderForAssignmentCenter, 
      nDalInterfaces.IDbDataProviderForGroupPageAccess, nDalInterfaces.IDbDataProviderForScoreboardSettings, 
      nDalInterfaces.IDbDataProviderForTestScores, nDalInterfaces.IDbDataProviderForInterests, 
      nDalInterfaces.IDbDataProviderForProspectChecklist, nDalInterfaces.IDbDataProviderPreferenceSetting,
      nDalInterfaces.IDbDataProviderForAdmProcessFile, nDalInterfaces.IDbDataProviderForEEConnect, 
      nDalInterfaces.IDbDataProviderForAdmNeedsChecklist, nDalInterfaces.IDbDataProviderForVenue, 
      nDalInterfaces.IDbDataProviderForSchoolForm, nDalInterfaces.IDbDataProviderForMedical, 
      nDalInterfaces.IDbDataProviderForTransferSchool      
  {
    #region User Management

    /// <summary>
    /// Save General User Information
    /// </summary>
    /// <param name="modifyUserId"></param>
    /// <param name="user"></param>
    /// <returns></returns>
    public int UserSave(int modifyUserId, nBusObjInterfaces.nUserManagement.IUser user)
    {
      // Sends the whole general profile in one procedure call, building every parameter from the
      // user object plus the caller's modifyUserId and the current SchoolId. Most values pass
      // through cNull.GetNull before binding, but a handful of flags are bound as they are.
      using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_r_user_general_info_save"))
      {
        // The school id comes from SchoolId, not from the user object, so the save is scoped to
        // the current school whatever the user carries.
        _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
        // user must be non-null: there is no guard like the one in UserMiscSave, so the first
        // property access here would throw NullReferenceException before any database work.
        _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull(user.user_id));
        _db.AddInParameter(dbCommand, "@firstname", DbType.String, cNull.GetNull(user.firstname));
        _db.AddInParameter(dbCommand, "@lastname", DbType.String, cNull.GetNull(user.lastname));
        _db.AddInParameter(dbCommand, "@grad_year", DbType.String, cNull.GetNull(user.grad_year));
        _db.AddInParameter(dbCommand, "@email", DbType.String, cNull.GetNull(user.email));
        // The external host id travels under the procedure's @conversion_string name, the same
        // parameter name the xref_userinfo procedures use for their hostId argument.
        _db.AddInParameter(dbCommand, "@conversion_string", DbType.String, cNull.GetNull(user.host_id));
        _db.AddInParameter(dbCommand, "@maidenname", DbType.String, cNull.GetNull(user.maidenname));
        _db.AddInParameter(dbCommand, "@nickname", DbType.String, cNull.GetNull(user.nickname));
        _db.AddInParameter(dbCommand, "@prefix", DbType.String, cNull.GetNull(user.prefix));
        _db.AddInParameter(dbCommand, "@suffix", DbType.String, cNull.GetNull(user.suffix));
        _db.AddInParameter(dbCommand, "@middlename", DbType.String, cNull.GetNull(user.middlename));
        _db.AddInParameter(dbCommand, "@ssn", DbType.String, cNull.GetNull(user.ssn));
        _db.AddInParameter(dbCommand, "@user_name", DbType.String, cNull.GetNull(user.user_name));
        _db.AddInParameter(dbCommand, "@greeting", DbType.String, cNull.GetNull(user.greeting));
        _db.AddInParameter(dbCommand, "@affiliation", DbType.String, cNull.GetNull(user.affiliation));
        _db.AddInParameter(dbCommand, "@retire_date", DbType.DateTime, cNull.GetNull(user.retire_date));
        _db.AddInParameter(dbCommand, "@other_lastname", DbType.String, cNull.GetNull(user.other_lastname));
        _db.AddInParameter(dbCommand, "@cc_email", DbType.String, cNull.GetNull(user.cc_email));
        _db.AddInParameter(dbCommand, "@religion_type_id", DbType.Int32, cNull.GetNull(user.religion_type_id));
        _db.AddInParameter(dbCommand, "@personal_web", DbType.String, cNull.GetNull(user.personal_web));
        // deceased, lost, is_abroad and publish_user_page are bound as they are, with no
        // cNull.GetNull wrapping, unlike the neighbouring text and date fields.
        _db.AddInParameter(dbCommand, "@deceased", DbType.Boolean, user.deceased);
        _db.AddInParameter(dbCommand, "@lost", DbType.Boolean, user.lost);
        _db.AddInParameter(dbCommand, "@gender", DbType.String, cNull.GetNull(user.gender));
        _db.AddInParameter(dbCommand, "@living_status", DbType.String, cNull.GetNull(user.living_status));
        _db.AddInParameter(dbCommand, "@dob", DbType.DateTime, cNull.GetNull(user.dob));
        _db.AddInParameter(dbCommand, "@deceased_date", DbType.DateTime, cNull.GetNull(user.deceased_date));
        _db.AddInParameter(dbCommand, "@boarding_or_day", DbType.String, cNull.GetNull(user.boarding_or_day));
        _db.AddInParameter(dbCommand, "@citizenship", DbType.String, cNull.GetNull(user.citizenship));
        _db.AddInParameter(dbCommand, "@is_abroad", DbType.Boolean, user.is_abroad);
        _db.AddInParameter(dbCommand, "@screen_name", DbType.String, cNull.GetNull(user.screen_name));
        _db.AddInParameter(dbCommand, "@im_service", DbType.String, cNull.GetNull(user.im_service));
        _db.AddInParameter(dbCommand, "@ethnicity_type_id", DbType.Int32, cNull.GetNull(user.ethnicity_type_id));
        _db.AddInParameter(dbCommand, "@publish_user_page", DbType.Boolean, user.publish_user_page);
        // Both bad-email flags are typed DbType.String; an unset flag goes as null, so the stored
        // one is left unchanged.
        _db.AddInParameter(dbCommand, "@email_bad", DbType.String, cNull.GetNull(user.email_bad_bool.HasValue ? user.email_bad : null));
        _db.AddInParameter(dbCommand, "@cc_email_bad", DbType.String, cNull.GetNull(user.cc_email_bad_bool.HasValue ? user.cc_email_bad : null));
        // The ten custom_field properties map in order onto @sdf_varchar1 to @sdf_varchar10; for
        // example custom_field3 goes to @sdf_varchar3. UserSchoolDefinedFieldSave sends the same
        // properties to a different procedure under @custom_field names.
        _db.AddInParameter(dbCommand, "@sdf_varchar1", DbType.String, cNull.GetNull(user.custom_field1));
        _db.AddInParameter(dbCommand, "@sdf_varchar2", DbType.String, cNull.GetNull(user.custom_field2));
        _db.AddInParameter(dbCommand, "@sdf_varchar3", DbType.String, cNull.GetNull(user.custom_field3));
        _db.AddInParameter(dbCommand, "@sdf_varchar4", DbType.String, cNull.GetNull(user.custom_field4));
        _db.AddInParameter(dbCommand, "@sdf_varchar5", DbType.String, cNull.GetNull(user.custom_field5));
        _db.AddInParameter(dbCommand, "@sdf_varchar6", DbType.String, cNull.GetNull(user.custom_field6));
        _db.AddInParameter(dbCommand, "@sdf_varchar7", DbType.String, cNull.GetNull(user.custom_field7));
        _db.AddInParameter(dbCommand, "@sdf_varchar8", DbType.String, cNull.GetNull(user.custom_field8));
        _db.AddInParameter(dbCommand, "@sdf_varchar9", DbType.String, cNull.GetNull(user.custom_field9));
        _db.AddInParameter(dbCommand, "@sdf_varchar10", DbType.String, cNull.GetNull(user.custom_field10));
        _db.AddInParameter(dbCommand, "@personal_bio", DbType.String, cNull.GetNull(user.personal_bio));
        _db.AddInParameter(dbCommand, "@bio", DbType.String, cNull.GetNull(user.bio));
        // FieldsToNull is flattened by cNull.ConvertToCommaSepString into one comma separated
        // string, and that string then goes through cNull.GetNull. The procedure therefore
        // receives a single text parameter rather than one parameter per entry.
        _db.AddInParameter(dbCommand, "@fields_to_null", DbType.String, cNull.GetNull(cNull.ConvertToCommaSepString(user.FieldsToNull)));
        // Apart from SchoolId, modifyUserId is the only value bound here that does not come from
        // the user object; it is recorded as the last modifier.
        _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, cNull.GetNull(modifyUserId));
        _db.AddInParameter(dbCommand, "@note", DbType.String, cNull.GetNull(user.Note));
        // Nothing is caught, so any error raised by the procedure surfaces as an exception from
        // ExecuteNonQuery; otherwise control reaches the fixed return below.
        _db.ExecuteNonQuery(dbCommand);
        return -1;  // Dummy return. Not in use.
      }
    }

    /// <summary>
    /// Save miscellaneous information about a user into USER_ACCT table
    /// </summary>
    /// <param name="modifyUserId"></param>
    /// <param name="user"></param>
    public void UserMiscSave(int modifyUserId, nBusObjInterfaces.nUserManagement.IUserExtended user)
    {
      // The only explicit null check among these methods: it fails with ArgumentNullException
      // before a command is built, so a missing user never reaches the database.
      if (user == null)
        throw new ArgumentNullException("user");

      // Saves a subset of what UserSave sends: the personal and status columns, bound the same
      // way. Names, emails, custom fields and bios are not included.
      using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_user_misc_save"))
      {
        _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
        // user_id is bound directly here, whereas UserSave passes it through cNull.GetNull.
        _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, user.user_id);
        _db.AddInParameter(dbCommand, "@personal_web", DbType.String, cNull.GetNull(user.personal_web));
        _db.AddInParameter(dbCommand, "@deceased", DbType.Boolean, user.deceased);
        _db.AddInParameter(dbCommand, "@lost", DbType.Boolean, user.lost);
        _db.AddInParameter(dbCommand, "@gender", DbType.String, cNull.GetNull(user.gender));
        _db.AddInParameter(dbCommand, "@living_status", DbType.String, cNull.GetNull(user.living_status));
        _db.AddInParameter(dbCommand, "@dob", DbType.DateTime, cNull.GetNull(user.dob));
        _db.AddInParameter(dbCommand, "@deceased_date", DbType.DateTime, cNull.GetNull(user.deceased_date));
        _db.AddInParameter(dbCommand, "@boarding_or_day", DbType.String, cNull.GetNull(user.boarding_or_day));
        _db.AddInParameter(dbCommand, "@citizenship", DbType.String, cNull.GetNull(user.citizenship));
        _db.AddInParameter(dbCommand, "@is_abroad", DbType.Boolean, user.is_abroad);
        _db.AddInParameter(dbCommand, "@screen_name", DbType.String, cNull.GetNull(user.screen_name));
        _db.AddInParameter(dbCommand, "@im_service", DbType.String, cNull.GetNull(user.im_service));
        _db.AddInParameter(dbCommand, "@ethnicity_type_id", DbType.Int32, cNull.GetNull(user.ethnicity_type_id));
        // The modifier id goes through cNull.GetNull, matching UserSave and differing from
        // UserSchoolDefinedFieldSave.
        _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, cNull.GetNull(modifyUserId));
        _db.ExecuteNonQuery(dbCommand);
      }
    }

    /// <summary>
    /// Save user parameter such as protect user profile page and sets last modification
    /// information.  All of these data are saved in user_parameter table
    /// </summary>
    /// <param name="modifyUserId"></param>
    /// <param name="user"></param>
    public void UserParameterSave(int modifyUserId, nBusObjInterfaces.nUserManagement.IUserExtended user)
    {
      // Binds only the school id, the user id and the publish flag, so this call touches nothing
      // else on the profile.
      using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_user_parameter_save"))
      {
        _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, user.user_id);
        // Reading .Value requires publish_user_page to hold a value when this is called; an empty
        // nullable would throw InvalidOperationException before the procedure runs.
        _db.AddInParameter(dbCommand, "@publish_user_page", DbType.Boolean, user.publish_user_page.Value);
        _db.ExecuteNonQuery(dbCommand);
      }
    }

    /// <summary>
    /// Save school defined text fields.
    /// The field allow school to store 10 varchar fields of 254 character long
    /// </summary>
    /// <param name="modifyUserId"></param>
    /// <param name="user"></param>
    public void UserSchoolDefinedFieldSave(int modifyUserId, nBusObjInterfaces.nUserManagement.IUserExtended user)
    {
      // Writes the ten school defined text fields in one call. Unlike UserSave, the values are
      // bound without cNull.GetNull, so each property reaches the procedure exactly as the object
      // holds it.
      using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_user_schooldefined_save"))
      {
        _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, user.user_id);
        // custom_field1 through custom_field10 bind one-to-one to @custom_field1 through
        // @custom_field10; the numbering must stay aligned on both sides.
        _db.AddInParameter(dbCommand, "@custom_field1", DbType.String, user.custom_field1);
        _db.AddInParameter(dbCommand, "@custom_field2", DbType.String, user.custom_field2);
        _db.AddInParameter(dbCommand, "@custom_field3", DbType.String, user.custom_field3);
        _db.AddInParameter(dbCommand, "@custom_field4", DbType.String, user.custom_field4);
        _db.AddInParameter(dbCommand, "@custom_field5", DbType.String, user.custom_field5);
        _db.AddInParameter(dbCommand, "@custom_field6", DbType.String, user.custom_field6);
        _db.AddInParameter(dbCommand, "@custom_field7", DbType.String, user.custom_field7);
        _db.AddInParameter(dbCommand, "@custom_field8", DbType.String, user.custom_field8);
        _db.AddInParameter(dbCommand, "@custom_field9", DbType.String, user.custom_field9);
        _db.AddInParameter(dbCommand, "@custom_field10", DbType.String, user.custom_field10);
        // modifyUserId is bound directly as the last modifier, with no cNull.GetNull wrapping.
        _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, modifyUserId);
        _db.ExecuteNonQuery(dbCommand);
      }
    }

    /// <summary>
    /// Get the custom labels for school defined text fields
    /// </summary>
    /// <returns></returns>
    public IDataReader CustomUserFieldLabelGet()
    {
      // Only the school id is sent, so the labels returned are the same for every user of that
      // school.
      using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_school_custom_fields"))
      {
        _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
        // The reader is handed back still open; the caller owns it and must read and close it.
        IDataReader reader = _db.ExecuteReader(dbCommand);
        return reader;
      }
    }
    /// <summary>
    /// Returns host id and user_type_id of the user for the school
    /// </summary>
    /// <param name="userId"></param>
    /// <returns></returns>
    public IDataReader XrefUserInfoView(int userId)
    {
      // Unlike the other procedures in this file, only @user_id is sent, so this call carries no
      // school id at all.
      using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.xref_userinfo_view"))
      {
        _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
        IDataReader reader = _db.ExecuteReader(dbCommand);
        return reader;
      }
    }
    /// <summary>
    /// Saves host id to xref_userinfo table
    /// </summary>
    /// <param name="userId"></param>
    /// <param name="hostId"></param>
    public void XrefUserInfoInsert(int userId, string hostId, int userTypeId)
    {
      // Creates a link between a user, a host id and a user type for the current school. The host
      // id is bound as @conversion_string, the same name UserSave uses for host_id.
      using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.xref_userinfo_insert"))
      {
        _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
        _db.AddInParameter(dbCommand, "@conversion_string", DbType.String, cNull.GetNull(hostId));
        // userTypeId is a plain int, so a number is always supplied; it still passes through
        // cNull.GetNull like the nullable values elsewhere.
        _db.AddInParameter(dbCommand, "@user_type_id", DbType.Int32, cNull.GetNull(userTypeId));
        _db.ExecuteNonQuery(dbCommand);
      }
    }
    /// <summary>
    /// Updates the host id to xref_userinfo table.  Entire record is set to new host id.
    /// </summary>
    /// <param name="userId"></param>
    /// <param name="hostId"></param>
    public void XrefUserInfoUpdate(int userId, string hostId, string oldHostId, int userTypeId, int oldUserTypeId)
    {
      // Both the new and the old host id and user type are sent, so the caller must still hold the
      // previous pair of values when asking for the change.
      using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.xref_userinfo_update"))
      {
        _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
        _db.AddInParameter(dbCommand, "@conversion_string", DbType.String, cNull.GetNull(hostId));
        // The old values are bound in the same way as the new ones, through cNull.GetNull, so old
        // and new pairs are treated alike.
        _db.AddInParameter(dbCommand, "@old_conversion_string", DbType.String, cNull.GetNull(oldHostId));
        _db.AddInParameter(dbCommand, "@user_type_id", DbType.Int32, cNull.GetNull(userTypeId));
        _db.AddInParameter(dbCommand, "@old_user_type_id", DbType.Int32, cNull.GetNull(oldUserTypeId));
        _db.ExecuteNonQuery(dbCommand);
      }
    }
    /// <summary>
    /// Deletes the user's host id associatoin
    /// </summary>
    /// <param name="userId"></param>
    /// <param name="hostId"></param>
    /// <param name="userTypeId"></param>
    public void XrefUserInfoDelete(int userId, string hostId, int userTypeId)
    {
      // Removes one link, identified by school, user, host id and user type together; it takes the
      // same four parameters as XrefUserInfoInsert.
      using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.xref_userinfo_delete"))
      {
        _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
        _db.AddInParameter(dbCommand, "@conversion_string", DbType.String, cNull.GetNull(hostId));
        _db.AddInParameter(dbCommand, "@user_type_id", DbType.Int32, cNull.GetNull(userTypeId));
        _db.ExecuteNonQuery(dbCommand);
      }
    }
    /// <summary>
    /// Gets user audit data sorted by user name, timestamp then order_by column
    /// </summary>
    /// <param name="schoolId"></param>
    /// <param name="roleId"></param>
    /// <param name="baseRoleId"></param>
    /// <param name="startDate"></param>
    /// <param name="endDate"></param>
    /// <param name="downloadInd"></param>
    /// <param name="handleInd"></param>
    /// <param name="report"></param>
    /// <returns></returns>
    public IDataReader UserAuditLogGet(int schoolId, string roleId, string baseRoleId, DateTime startDate,
                    DateTime endDate, bool downloadInd, bool handleInd, int report)
    {
      // Unlike most methods here, the school id comes from the schoolId argument rather than
      // SchoolId, so the caller chooses which school's audit report is read.
      using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_profilechanges_get_2"))
      {
        _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, schoolId);
        // Both role filters are strings passed through cNull.GetNull, so whatever that helper
        // makes of an empty or null value is what the procedure filters on.
        _db.AddInParameter(dbCommand, "@role_id", DbType.String, cNull.GetNull(roleId));
        _db.AddInParameter(dbCommand, "@base_role_id", DbType.String, cNull.GetNull(baseRoleId));
        // startDate is bound directly while endDate goes through cNull.GetNull, so only the end of
        // the range passes through the helper.
        _db.AddInParameter(dbCommand, "@start_date", DbType.DateTime, startDate);
        _db.AddInParameter(dbCommand, "@end_date", DbType.DateTime, cNull.GetNull(endDate));
        _db.AddInParameter(dbCommand, "@download_ind", DbType.Boolean, downloadInd);
        _db.AddInParameter(dbCommand, "@handle_ind", DbType.Boolean, handleInd);
        // report is passed as given; its values are interpreted only by the procedure.
        _db.AddInParameter(dbCommand, "@report", DbType.Int32, report);
        IDataReader reader = _db.ExecuteReader(dbCommand);
        return reader;
      }
    }

    /// <summary>
    /// Save users photos.
    /// </summary>
    /// <param name="schoolId"></param>
    /// <param name="userId"></param>
    /// <param name="photoXml"></param>
    /// <returns></returns>
    public IDataReader UserPhotoSave(int schoolId, int userId, string photoXml)
    {
      // Saves photos described by a single XML string and returns a reader over whatever the
      // procedure selects afterwards; the caller must close that reader.
      using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_r_user_photo_save"))
      {
        // The school comes from the schoolId argument here, not from SchoolId.
        _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, schoolId);
        _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
        _db.AddInParameter(dbCommand, "@photos_xml", DbType.String, cNull.GetNull(photoXml));
        // @OnProduct_ind is always sent as the integer 1 typed as Boolean; no caller can change
        // it.
        _db.AddInParameter(dbCommand, "@OnProduct_ind", DbType.Boolean, 1);
        IDataReader reader = _db.ExecuteReader(dbCommand);
        return reader;
      }
    }
    #endregion

    #region User's address Management

    /// <summary>
    /// Returns address_id, search_ind of an address using address_id and user_id as search keys.  If
    /// Address_id is null then it returns all addresses associated with the user.
    /// If viewerID is null then it does not enforce hide_from_public rule on an address
    /// </summary>
    /// <param name="userId"></param>
    /// <param name="addressId"></param>
    /// <param name="viewerID">Enforces hide_from_public. Pass null to disable it</param>
    /// <returns></returns>
    public IDataReader AddressPlusTypeGetByUser(int userId, int viewerID, int? addressId)
    {
      // Returns the user's addresses for the given viewer. addressId is nullable and goes through
      // cNull.GetNull, while viewerID is a plain int and is always bound as given.
      using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_r_user_address"))
      {
        _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
        _db.AddInParameter(dbCommand, "@address_id", DbType.Int32, cNull.GetNull(addressId));
        _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerID);
        // @onProduct is always 1 on this path.
        _db.AddInParameter(dbCommand, "@onProduct", DbType.Int32, 1);
        IDataReader reader = _db.ExecuteReader(dbCommand);
        return reader;
      }
    }


    /// <summary>
    /// Retrieves access in columns in ADDRESS table for a given AddressId.
    /// Returns min_grad_year, max_grad_year, search_inds,deceased_prolong_years.  
    /// Also retrieves the address_type_ids associated with the address.
    /// </summary>
    /// <param name="AddressId"></param>
    /// <returns></returns>
    public IDataReader AddressPlusTypeGet(int AddressId)
    {
      // Calls the same procedure with the same two parameters as AddressGet below, so both methods
      // return identical result sets.
      using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_address_get"))
      {
        _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCommand, "@address_id", DbType.Int32, AddressId);

        IDataReader reader = _db.ExecuteReader(dbCommand);
        return reader;
      }
    }
    /// <summary>
    ///  Retrieves an ADDRESS information
    /// </summary>
    /// <param name="AddressId"></param>
    /// <returns></returns>
    public IDataReader AddressGet(int AddressId)
    {
      // Identical in procedure and parameters to AddressPlusTypeGet, so any change to
      // ws_address_get affects the callers of both methods.
      using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_address_get"))
      {
        _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCommand, "@address_id", DbType.Int32, AddressId);

        IDataReader reader = _db.ExecuteReader(dbCommand);
        return reader;
      }
    }

    // Looks up by user id rather than address id, still within the current school; the caller owns
    // and must close the returned reader.
    public IDataReader AddressGetUserID(int UserID)
    {
      using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_address_get_userid"))
      {
        _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, UserID);
        IDataReader reader = _db.ExecuteReader(dbCommand);
        return reader;
      }
    }
    /// <summary>
    /// Retrieves address types defined by school
    /// </summary>
    /// <returns></returns>
    public IDataReader AddressTypeGet()
    {
      // Parameterless overload: only the school id is sent, so it returns the school-wide list of
      // address types, independent of any user.
      using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_address_type_get_school"))
      {
        _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
        IDataReader reader = _db.ExecuteReader(dbCommand);
        return reader;
      }
    }

    /// <summary>
    /// Retrieves all the address types which user has.  The rule is that it needs to belong
    /// to a user and the type_types has been defined by school.
    /// </summary>
    /// <param name="UserID"></param>
    /// <returns></returns>
    public IDataReader AddressTypeGet(int UserID, int AddressTypeId, int AddressId)
    {
      // All three filters are ints passed through cNull.GetNull, so whatever that helper makes of
      // each number is what the procedure filters on; the overload differs from the one above only
      // by these filters and the procedure name.
      using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_address_type_get"))
      {
        _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull(UserID));
        _db.AddInParameter(dbCommand, "@address_type_id", DbType.Int32, cNull.GetNull(AddressTypeId));
        _db.AddInParameter(dbCommand, "@address_id", DbType.Int32, cNull.GetNull(AddressId));

        IDataReader reader = _db.ExecuteReader(dbCommand);
        return reader;
      }
    }

    /// <summary>
    /// Retrieves all the address types which user has including the undisclosed address assigned to the user
    /// </summary>
    /// <param name="UserID"></param>
    /// <returns></returns>
    public IDataReader AddressTypeLinkExtendedGet(int UserID)
    {
      // Besides the school, only the user id is sent. A different procedure from AddressTypeGet is
      // what adds the undisclosed address to the result.
      using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_address_type_extended_get_user"))
      {
        _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, UserID);

        IDataReader reader = _db.ExecuteReader(dbCommand);
        return reader;
      }
    }

    /// <summary>
    /// Returns the count of users that share this address
    /// </summary>
    /// <param name="AddressId"></param>
    /// <returns></returns>
    public int AddressSharedCount(int AddressId)
    {
      using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_address_shared_count"))
      {
        _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCommand, "@address_id", DbType.Int32, AddressId);

        // ExecuteScalar yields the first column of the first row, or null when there are no rows.
        // Convert.ToInt32 turns null into 0, returns a number as that count (a result of 3 gives
        // 3), and throws InvalidCastException on DBNull.
        int count = Convert.ToInt32(_db.ExecuteScalar(dbCommand));
        return count;
      }
    }

    /// <summary>
    /// Add a new address
    /// </summary>
    /// <param name="ModifyUserId"></param>
    /// <param name="address"></param>
    /// <param name="AddressTypeXML"></param>
    /// <returns></returns>
    public int AddressAdd(int ModifyUserId, nBusObjInterfaces.nUserManagement.IAddress address,
                          string AddressTypeXML)
    {
      // Inserts an address and its type links in one call. AddressTypeXML, addressline1 and city
      // are bound raw, while the other optional address lines go through cNull.GetNull.
      using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_address_add"))
      {
        _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
        _db.AddInParameter(dbCommand, "@addressline1", DbType.String, address.addressline1);
        _db.AddInParameter(dbCommand, "@addressline2", DbType.String, cNull.GetNull(address.addressline2));
        _db.AddInParameter(dbCommand, "@addressline3", DbType.String, cNull.GetNull(address.addressline3));
        _db.AddInParameter(dbCommand, "@city", DbType.String, address.city);
        _db.AddInParameter(dbCommand, "@state_short", DbType.String, cNull.GetNull(address.state_short));
        _db.AddInParameter(dbCommand, "@zip", DbType.String, cNull.GetNull(address.zip));
        _db.AddInParameter(dbCommand, "@country", DbType.String, cNull.GetNull(address.country));
        _db.AddInParameter(dbCommand, "@region", DbType.String, cNull.GetNull(address.region));
        // The owner comes from address.user_id and the author from ModifyUserId, so the owner and
        // the person making the change can differ.
        _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, address.user_id);
        _db.AddInParameter(dbCommand, "@modify_user_id", DbType.Int32, ModifyUserId);
        _db.AddInParameter(dbCommand, "@province", DbType.String, cNull.GetNull(address.province));
        _db.AddInParameter(dbCommand, "@label_salutation", DbType.String, cNull.GetNull(address.label_salutation));
        _db.AddInParameter(dbCommand, "@formal_salutation", DbType.String, cNull.GetNull(address.formal_salutation));
        _db.AddInParameter(dbCommand, "@household_salutation", DbType.String, cNull.GetNull(address.household_salutation));
        // mail_ind is sent from the integer form mail_ind_int rather than from a boolean.
        _db.AddInParameter(dbCommand, "@mail_ind", DbType.Int32, cNull.GetNull(address.mail_ind_int));
        _db.AddInParameter(dbCommand, "@b_or_h", DbType.String, cNull.GetNull(address.b_or_h));
        _db.AddInParameter(dbCommand, "@address_type_xml", DbType.String, AddressTypeXML);
        // Declares @address_id as a 4-byte output. Its value exists only after ExecuteNonQuery has
        // run, so the read below must stay after the execute.
        _db.AddOutParameter(dbCommand, "@address_id", DbType.Int32, 4);
        _db.ExecuteNonQuery(dbCommand);
        // Converts the output to int: if the procedure sets @address_id to 57, AddressAdd returns
        // 57. A DBNull output would make Convert.ToInt32 throw InvalidCastException.
        return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@address_id"));
      }
    }

    // Has no procedure of its own: it forwards both arguments to AddressSave, so any change to how
    // an address is updated belongs in AddressSave.
    public void AddressUpdate(int loggedInUserId, nBusObjInterfaces.nUserManagement.IAddress address)
    {
      AddressSave(loggedInUserId, address);
    }


    #endregion

      // Returns the current school's profile-change history from dbo.ws_profilechanges_get_2 as an
      // open reader that the caller must dispose. roleId and baseRoleId are strings passed through
      // cNull.GetNull. downloadInd, handleInd and report are bound unchanged.
      public IDataReader UserAuditLogGet(string roleId, string baseRoleId, DateTime startDate, DateTime endDate, bool downloadInd, bool handleInd, int report)
      {
         using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_profilechanges_get_2"))
         {
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@role_id", DbType.String, cNull.GetNull(roleId));
            _db.AddInParameter(dbCommand, "@base_role_id", DbType.String, cNull.GetNull(baseRoleId));
            // startDate is bound directly, while endDate passes through cNull.GetNull. Both are
            // non-nullable DateTime arguments, so the caller always supplies both ends of the
            // range.
            _db.AddInParameter(dbCommand, "@start_date", DbType.DateTime, startDate);
            _db.AddInParameter(dbCommand, "@end_date", DbType.DateTime, cNull.GetNull(endDate));
            _db.AddInParameter(dbCommand, "@download_ind", DbType.Boolean, downloadInd);
            _db.AddInParameter(dbCommand, "@handle_ind", DbType.Boolean, handleInd);
            _db.AddInParameter(dbCommand, "@report", DbType.Int32, report);

            return _db.ExecuteReader(dbCommand);
         }
      }

      // Sends one user's photo set, given as XML text, to dbo.pd_r_user_photo_save. It returns the
      // procedure's result set as an open reader that the caller owns.
      public IDataReader UserPhotoSave(int userId, String photoXml)
      {
         using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_r_user_photo_save"))
         {
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
            // The XML travels as DbType.String rather than DbType.Xml, so no XML typing is applied
            // on the way in.
            _db.AddInParameter(dbCommand, "@photos_xml", DbType.String, cNull.GetNull(photoXml));
            // A fixed 1 is bound to the Boolean @OnProduct_ind on every call. Callers have no way
            // to send any other value.
            _db.AddInParameter(dbCommand, "@OnProduct_ind", DbType.Boolean, 1);
            return _db.ExecuteReader(dbCommand);
         }
      }

      // Reads one user's login settings for the current school from dbo.app_user_security_info_get
      // as an open reader. The caller must dispose the reader to release its connection.
      public IDataReader LoginInfoGet(int userId)
      {
         using (DbCommand dbCommand
               = _db.GetStoredProcCommand("dbo.app_user_security_info_get"))
         {
            _db.AddInParameter(dbCommand, "@school_id"
                  , DbType.Int32, SchoolId);

            _db.AddInParameter(dbCommand, "@user_id"
                  , DbType.Int32, userId);


            IDataReader dataReader;

            // The reader comes back open after the command is disposed by the surrounding using
            // block.
            dataReader = _db.ExecuteReader(dbCommand);

            return dataReader;
           
         }
      }

      // Saves the user name and deny type for loginInfo.UserId through
      // dbo.app_user_security_info_save. It returns the first column of the first row the
      // procedure yields, converted to int. The values are bound without cNull.GetNull, so
      // loginInfo must be non-null and its properties are sent as they stand.
      public int LoginInfoSave(int modifyUserId, ILoginInfo loginInfo)
      {
         using (DbCommand dbCommand
               = _db.GetStoredProcCommand("dbo.app_user_security_info_save"))
         {
            _db.AddInParameter(dbCommand, "@school_id"
                  , DbType.Int32, SchoolId);

            _db.AddInParameter(dbCommand, "@user_id"
                  , DbType.Int32, loginInfo.UserId);

            _db.AddInParameter(dbCommand, "@user_name"
                  , DbType.String, loginInfo.UserName);

            // The acting modifier id is separate from loginInfo.UserId, the account whose settings
            // change.
            _db.AddInParameter(dbCommand, "@last_modify_user_id"
                  , DbType.Int32, modifyUserId);
            
            _db.AddInParameter(dbCommand, "@deny_type"
                  , DbType.Int32, loginInfo.DenyType);

      
            // ExecuteScalar returns null when the procedure yields no rows, and Convert.ToInt32
            // turns that into 0. A NULL in that first cell arrives as DBNull and makes
            // Convert.ToInt32 throw InvalidCastException instead.
            return Convert.ToInt32( _db.ExecuteScalar(dbCommand));
         }
      }
  }
}
