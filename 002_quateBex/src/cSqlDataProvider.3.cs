/*
 * Saves and reads one person's profile data for the current school by running stored procedures
 * through the inherited _db object. Each method builds one stored-procedure command, binds its
 * parameters and runs it in a single call, so no state is kept between calls beyond the inherited
 * _db and SchoolId, and the code needs no particular call order. UserSave sends in one command
 * what UserMainSave, UserMiscSave, UserParameterSave and UserSchoolDefinedFieldSave send
 * separately, plus further personal, visa and locker fields. The read methods hand back open
 * readers that the caller owns. The save methods return nothing, a fixed -1, or, in LoginInfoSave,
 * a scalar from the procedure.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using quateBex.nBusObjInterfaces.nInquiry;
using quateBex.nBusObjInterfaces.nUserManagement;
using clEnum;
using quateBex.nBusObjInterfaces.nCalendar;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace quateBex
{
   public partial class cSqlDataProvider : nProvider.cSqlDataProviderBase
         , nDalInterfaces.IDbDataProvider
         , nDalInterfaces.IDbDataProviderForAthletics
         , nDalInterfaces.IDbDataProviderForAuthorization
         , nDalInterfaces.IDbDataProviderForCalendar
         , nDalInterfaces.IDbDataProviderForAddress
         , nDalInterfaces.IDbDataProviderForEducation
         , nDalInterfaces.IDbDataProviderForEmergencyContact
         , nDalInterfaces.IDbDataProviderForMedia
         , nDalInterfaces.IDbDataProviderForOccupation
         , nDalInterfaces.IDbDataProviderForPhone
         , nDalInterfaces.IDbDataProviderForRelationship
         , nDalInterfaces.IDbDataProviderForRole
         , nDalInterfaces.IDbDataProviderForSchoolInfo
         , nDalInterfaces.IDbDataProviderForSecurity
         , nDalInterfaces.IDbDataProviderForUser
         , nDalInterfaces.IDbDataProviderForVendor
         , nDalInterfaces.IDbDataProviderForCM
         , nDalInterfaces.IDbDataProviderForCMPhoto
         , nDalInterfaces.IDbDataProviderForAudio
         , nDalInterfaces.IDbDataProviderForVideo
         , nDalInterfaces.IDbDataProviderForPoll
         , nDalInterfaces.IDbDataProviderForTrivia
         , nDalInterfaces.IDbDataProviderForListManager
         , nDalInterfaces.IDbDataProviderForPushpage
         , nDalInterfaces.IDbDataProviderForStyle
         , nDalInterfaces.IDbDataProviderForUserFiles
         , nDalInterfaces.IDbDataProviderForGroups
         , nDalInterfaces.IDbDataProviderForNotification
         , nDalInterfaces.IDbDataProviderForSearch
         , nDalInterfaces.IDbDataProviderForAssignment
         , nDalInterfaces.IDbDataProviderForPortal
         , nDalInterfaces.IDbDataProviderForPerformanceHistory
         , nDalInterfaces.IDbDataProviderForMessagePodium
         , nDalInterfaces.IDbDataProviderForMessage
         , nDalInterfaces.IDbDataProviderForText
         , nDalInterfaces.IDbDataProviderForNews
         , nDalInterfaces.IDbDataProviderForEvents
         , nDalInterfaces.IDbDataProviderForMobile
         , nDalInterfaces.IDbDataProviderForSchedule
         , nDalInterfaces.IDbDataProviderForAnnouncement
         , nDalInterfaces.IDbDataProviderForFormsCommerce
         , nDalInterfaces.IDbDataProviderForDirectory
         , nDalInterfaces.IDbDataProviderForAttendance
         , nDalInterfaces.IDbDataProviderForLink
         , nDalInterfaces.IDbDataProviderForDownload
         , nDalInterfaces.IDbDataProviderForImpersonate
         , nDalInterfaces.IDbDataProviderForWhConsole
         , nDalInterfaces.IDbDataProviderForP3Engine
         , nDalInterfaces.IDbDataProviderForGradeBook
         , nDalInterfaces.IDbDataProviderForReport
         , nDalInterfaces.IDbDataProviderForDV
         , nDalInterfaces.IDbDataProviderForAssignmentType
         , nDalInterfaces.IDbDataProviderForGrading
         , nDalInterfaces.IDbDataProviderForDataDirect
         , nDalInterfaces.IDbDataProviderForSyllabus
         , nDalInterfaces.IDbDataProviderForGradingRubric
         , nDalInterfaces.IDbDataProviderForExpectations
         , nDalInterfaces.IDbDataProviderForNewsComment
         , nDalInterfaces.IDbDataProviderForTopic
         , nDalInterfaces.IDbDataProviderForBroadcast
         , nDalInterfaces.IDbDataProviderForOfficialNote
         , nDalInterfaces.IDbDataProviderForWidget
         , nDalInterfaces.IDbDataProviderForPageEngine
         , nDalInterfaces.IDbDataProviderForDiscussion
         , nDalInterfaces.IDbDataProviderForAdmissions
         , nDalInterfaces.IDbDataProviderForRssReader
         , nDalInterfaces.IDbDataProviderForGuidedTour
         , nDalInterfaces.IDbDataProviderForOnlineSignup
         , nDalInterfaces.IDbDataProviderForOnlineApplication
         , nDalInterfaces.IDbDataProviderForList
         , nDalInterfaces.IDbDataProviderForFaq
         , nDalInterfaces.IDbDataProviderForOffer
         , nDalInterfaces.IDbDataProviderForContent
         , nDalInterfaces.IDbDataProviderForFormContentType
         , nDalInterfaces.IDbDataProviderForAffinity
         , nDalInterfaces.IDbDataProviderForAnnualFund
         , nDalInterfaces.IDbDataProviderForBusinessIndex
         , nDalInterfaces.IDbDataProviderForSchool
         , nDalInterfaces.IDbDataProviderForResourceBoard
         , nDalInterfaces.IDbDataProviderForEmergencyBulletin
         , nDalInterfaces.IDbDataProviderForPlayingField
         , nDalInterfaces.IDbDataProviderForMonitorTeam
         , nDalInterfaces.IDbDataProviderForEnrollment
         , nDalInterfaces.IDbDataProviderForIntermediateLM
         , nDalInterfaces.IDbDataProviderForLearningProfile
         , nDalInterfaces.IDbDataProviderForAssessment
         , nDalInterfaces.IDbDataProviderForEnrollmentContract
         , nDalInterfaces.IDbDataProviderForAward
         , nDalInterfaces.IDbDataProviderForAdmissionsTest
         , nDalInterfaces.IDbDataProviderForScheduleMaker
         , nDalInterfaces.IDbDataProviderForDuplicateUsers
         , nDalInterfaces.IDbDataProviderForLogging
         , nDalInterfaces.IDbDataProviderForBulletinBoard
         , nDalInterfaces.IDbDataProviderForAppTester
         , nDalInterfaces.IDbDataProviderForAdmChecklist
         , nDalInterfaces.IDbDataProviderForInquiry
         , nDalInterfaces.IDbDataProviderForPeopleFinder
         , nDalInterfaces.IDbDataProviderForAssignmentCenter
         , nDalInterfaces.IDbDataProviderForGroupPageAccess
         , nDalInterfaces.IDbDataProviderForScoreboardSettings
         , nDalInterfaces.IDbDataProviderForTestScores
         , nDalInterfaces.IDbDataProviderForInterests
         , nDalInterfaces.IDbDataProviderForProspectChecklist
         , nDalInterfaces.IDbDataProviderPreferenceSetting
         , nDalInterfaces.IDbDataProviderForAdmProcessFile
         , nDalInterfaces.IDbDataProviderForEEConnect
         , nDalInterfaces.IDbDataProviderForAdmNeedsChecklist
         , nDalInterfaces.IDbDataProviderForVenue
         , nDalInterfaces.IDbDataProviderForSchoolForm
         , nDalInterfaces.IDbDataProviderForMedical
         , nDalInterfaces.IDbDataProviderForTransferSchool
         , nDalInterfaces.IDbDataProviderForGoogleApi
         , nDalInterfaces.IDbDataProviderForPersonnelTypes
         , nDalInterfaces.IDbDataProviderForRegister
         , nDalInterfaces.IDbDataProviderForDorm
         , nDalInterfaces.IDbDataProviderForFinancials
         , nDalInterfaces.IDbDataProviderForPaymentServices
         , nDalInterfaces.IDbDataProviderForCustomFields
         , nDalInterfaces.IDbDataProviderForLti
         , nDalInterfaces.IDbDataProviderForConduct
         , nDalInterfaces.IDbDataProviderForFilterableViews
         , nDalInterfaces.IDbDataProviderForAdvisory
         , nDalInterfaces.IDbDataProviderForConnectRE
         , nDalInterfaces.IDbDataProviderForBackgroundJobs
         , nDalInterfaces.IDbDataProviderForAdmProfileSettings
         , nDalInterfaces.IDbDataProviderForSmartTuition
         , nDalInterfaces.IDbDataProviderForSsatb
   {
      // Writes the core identity fields in one non-query call to dbo.pd_user_main_save: name
      // parts, grad year, emails, username, ssn, retire date, affiliation and religion type. The
      // result of ExecuteNonQuery is discarded and -1 is returned on every path that completes.
      // Callers therefore get neither a new user id nor a row count from this method.
      public int UserMainSave(int modifyUserId, IUser user, bool updateSsn)
      {
         // The command lives only inside this using block, and ExecuteNonQuery finishes before the
         // command is disposed, so nothing from the command outlives the call.
         using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_user_main_save"))
         {
            // SchoolId comes from the inherited provider base and scopes the write to the current
            // school. It is the only value here not taken from the arguments.
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            // Each profile property passes through cNull.GetNull before binding, so the procedure
            // receives whatever that helper yields rather than the raw property value.
            _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull(user.user_id));
            _db.AddInParameter(dbCommand, "@firstname", DbType.String, cNull.GetNull(user.firstname));
            _db.AddInParameter(dbCommand, "@lastname", DbType.String, cNull.GetNull(user.lastname));
            _db.AddInParameter(dbCommand, "@grad_year", DbType.String, cNull.GetNull(user.grad_year));
            _db.AddInParameter(dbCommand, "@email", DbType.String, cNull.GetNull(user.email));
            _db.AddInParameter(dbCommand, "@username", DbType.String, cNull.GetNull(user.user_name));
            // The user's host_id is sent under the procedure's @conversion_string name. UserSave
            // and the Xref methods use the same mapping, so a search for host_id alone misses
            // these parameters.
            _db.AddInParameter(dbCommand, "@conversion_string", DbType.String, cNull.GetNull(user.host_id));
            _db.AddInParameter(dbCommand, "@greeting", DbType.String, cNull.GetNull(user.greeting));
            _db.AddInParameter(dbCommand, "@maidenname", DbType.String, cNull.GetNull(user.maidenname));
            _db.AddInParameter(dbCommand, "@nickname", DbType.String, cNull.GetNull(user.nickname));
            _db.AddInParameter(dbCommand, "@prefix", DbType.String, cNull.GetNull(user.prefix));
            _db.AddInParameter(dbCommand, "@suffix", DbType.String, cNull.GetNull(user.suffix));
            _db.AddInParameter(dbCommand, "@middlename", DbType.String, cNull.GetNull(user.middlename));
            _db.AddInParameter(dbCommand, "@ssn", DbType.String, cNull.GetNull(user.ssn));
            _db.AddInParameter(dbCommand, "@email_bad", DbType.String, cNull.GetNull(user.email_bad));
            _db.AddInParameter(dbCommand, "@retire_date", DbType.DateTime, cNull.GetNull(user.retire_date));
            _db.AddInParameter(dbCommand, "@affiliation", DbType.String, cNull.GetNull(user.affiliation));
            _db.AddInParameter(dbCommand, "@other_lastname", DbType.String, cNull.GetNull(user.other_lastname));
            _db.AddInParameter(dbCommand, "@cc_email", DbType.String, cNull.GetNull(user.cc_email));
            _db.AddInParameter(dbCommand, "@cc_email_bad", DbType.String, cNull.GetNull(user.cc_email_bad));
            _db.AddInParameter(dbCommand, "@religion_type_id", DbType.Int32, cNull.GetNull(user.religion_type_id));
            // modifyUserId is recorded as the last modifier and is kept separate from
            // user.user_id, which identifies the row being saved.
            _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, cNull.GetNull(modifyUserId));
            // The updateSsn flag is sent beside @ssn unchanged, so the procedure receives both the
            // value and the caller's choice. This method itself always binds @ssn, whatever the
            // flag holds.
            _db.AddInParameter(dbCommand, "@update_ssn", DbType.Boolean, updateSsn);
                        
            _db.ExecuteNonQuery(dbCommand);
            
            // The procedure's outcome is not read, so this value is the same constant for every
            // user saved.
            return -1;
         }
      }

      // Saves the whole general profile in one call to dbo.pd_r_user_general_info_save. It covers
      // the core fields, the personal fields, the publish flag and the ten custom fields, plus
      // bio, residency, language, visa, passport, student id, locker and mailbox values, the
      // fields to clear and a note. Like UserMainSave, it discards the procedure's outcome and
      // returns -1. It sends no @update_ssn flag.
      public int UserSave(int modifyUserId, IUser user)
      {

         using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_r_user_general_info_save"))
         {
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull(user.user_id));
            _db.AddInParameter(dbCommand, "@firstname", DbType.String, cNull.GetNull(user.firstname));
            _db.AddInParameter(dbCommand, "@lastname", DbType.String, cNull.GetNull(user.lastname));
            _db.AddInParameter(dbCommand, "@grad_year", DbType.String, cNull.GetNull(user.grad_year));
            _db.AddInParameter(dbCommand, "@email", DbType.String, cNull.GetNull(user.email));
            _db.AddInParameter(dbCommand, "@conversion_string", DbType.String, cNull.GetNull(user.host_id));
            _db.AddInParameter(dbCommand, "@maidenname", DbType.String, cNull.GetNull(user.maidenname));
            _db.AddInParameter(dbCommand, "@nickname", DbType.String, cNull.GetNull(user.nickname));
            _db.AddInParameter(dbCommand, "@prefix", DbType.String, cNull.GetNull(user.prefix));
            _db.AddInParameter(dbCommand, "@suffix", DbType.String, cNull.GetNull(user.suffix));
            _db.AddInParameter(dbCommand, "@middlename", DbType.String, cNull.GetNull(user.middlename));
            _db.AddInParameter(dbCommand, "@ssn", DbType.String, cNull.GetNull(user.ssn));
            // The username goes in as @user_name here but as @username in UserMainSave. Parameter
            // lines therefore cannot be copied between the two commands unchanged.
            _db.AddInParameter(dbCommand, "@user_name", DbType.String, cNull.GetNull(user.user_name));
            _db.AddInParameter(dbCommand, "@greeting", DbType.String, cNull.GetNull(user.greeting));
            _db.AddInParameter(dbCommand, "@affiliation", DbType.String, cNull.GetNull(user.affiliation));
            _db.AddInParameter(dbCommand, "@retire_date", DbType.DateTime, cNull.GetNull(user.retire_date));
            _db.AddInParameter(dbCommand, "@other_lastname", DbType.String, cNull.GetNull(user.other_lastname));
            _db.AddInParameter(dbCommand, "@cc_email", DbType.String, cNull.GetNull(user.cc_email));
            _db.AddInParameter(dbCommand, "@religion_type_id", DbType.Int32, cNull.GetNull(user.religion_type_id));
            

            // From here the parameters match those of UserMiscSave, bound under the same names.
            // deceased, lost and is_abroad are bound directly, without cNull.GetNull.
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
            // publish_user_page is bound as it stands, without reading .Value. An unset flag
            // therefore does not throw here, as it does in UserParameterSave.
            _db.AddInParameter(dbCommand, "@publish_user_page", DbType.Boolean, user.publish_user_page);
            _db.AddInParameter(dbCommand, "@email_bad", DbType.String, user.email_bad);
            _db.AddInParameter(dbCommand, "@cc_email_bad", DbType.String, user.cc_email_bad);

            // The ten custom fields go under the procedure's @sdf_varchar1 to @sdf_varchar10
            // names, while UserSchoolDefinedFieldSave sends the same properties as @custom_field1
            // to @custom_field10. In both, property custom_fieldN always lands in slot N; for
            // example, custom_field3 goes to @sdf_varchar3 here and to @custom_field3 there.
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

            // latino_hispanic is bound as Int32, not Boolean, so the procedure receives a number
            // rather than a flag.
            _db.AddInParameter(dbCommand, "@latino_hispanic", DbType.Int32, cNull.GetNull(user.latino_hispanic));
            _db.AddInParameter(dbCommand, "@in_state_resident", DbType.Boolean, user.in_state_resident);
            _db.AddInParameter(dbCommand, "@resident_county", DbType.String, cNull.GetNull(user.resident_county));
            _db.AddInParameter(dbCommand, "@resident_from_date", DbType.DateTime, cNull.GetNull(user.resident_from_date));
            _db.AddInParameter(dbCommand, "@birth_place", DbType.String, cNull.GetNull(user.birth_place));
            _db.AddInParameter(dbCommand, "@primary_language_id", DbType.Int32, cNull.GetNull(user.primary_language_id));
            // languagesXml is bound with DbType.Xml, whereas UserPhotoSave sends its XML as plain
            // text.
            _db.AddInParameter(dbCommand, "@languages_xml", DbType.Xml, user.languagesXml);
            _db.AddInParameter(dbCommand, "@visa_status", DbType.Int32, cNull.GetNull(user.visa_status));
            _db.AddInParameter(dbCommand, "@visa_type_id", DbType.Int32, cNull.GetNull(user.visa_type_id));
            _db.AddInParameter(dbCommand, "@visa_number", DbType.String, cNull.GetNull(user.visa_number));
            _db.AddInParameter(dbCommand, "@visa_issue_date", DbType.DateTime, cNull.GetNull(user.visa_issue_date));
            _db.AddInParameter(dbCommand, "@visa_expire_date", DbType.DateTime, cNull.GetNull(user.visa_expire_date));
            _db.AddInParameter(dbCommand, "@passport_number", DbType.String, cNull.GetNull(user.passport_number));
            _db.AddInParameter(dbCommand, "@passport_expire_date", DbType.DateTime, cNull.GetNull(user.passport_expire_date));
            _db.AddInParameter(dbCommand, "@student_id", DbType.String, cNull.GetNull(user.student_id));
            _db.AddInParameter(dbCommand, "@locker_nbr", DbType.String, cNull.GetNull(user.locker_nbr));
            _db.AddInParameter(dbCommand, "@locker_combo", DbType.String, cNull.GetNull(user.locker_combo));
            _db.AddInParameter(dbCommand, "@mailbox_nbr", DbType.String, cNull.GetNull(user.mailbox_nbr));
            _db.AddInParameter(dbCommand, "@mailbox_combo", DbType.String, cNull.GetNull(user.mailbox_combo));

            // The FieldsToNull collection is combined by cNull.ConvertToCommaSepString into one
            // string before cNull.GetNull is applied. The procedure thus receives the whole list
            // in one parameter rather than one parameter per field.
            _db.AddInParameter(dbCommand, "@fields_to_null", DbType.String, cNull.GetNull(cNull.ConvertToCommaSepString(user.FieldsToNull)));
            // The same modifier id goes to this procedure as in UserMainSave, so both procedures
            // record the same acting account.
            _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, cNull.GetNull(modifyUserId));
            _db.AddInParameter(dbCommand, "@note", DbType.String,cNull.GetNull(user.Note));

            // Nothing is read back. Any error raised by the procedure surfaces here as an
            // exception from ExecuteNonQuery.
            _db.ExecuteNonQuery(dbCommand);
            return -1;

         }
      }
      
      // Saves the personal and status fields of an extended profile through dbo.pd_user_misc_save.
      // These are the web page, the deceased and lost flags, gender, living status, birth and
      // death dates, boarding or day, citizenship, the abroad flag, screen name, IM service and
      // ethnicity type. It returns nothing.
      public void UserMiscSave(int modifyUserId, IUserExtended user)
      {
         // This saver checks its argument up front. A null user is rejected with an
         // ArgumentNullException naming "user" before any command is created, so no database call
         // happens.
         if (user == null)
         {
            throw new System.ArgumentNullException("user");
         }

         using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_user_misc_save"))
         {
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            // user_id is bound directly here, while the other id and text fields go through
            // cNull.GetNull.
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
            // As in the other savers, the modifier id is sent separately from the profile's own
            // user_id.
            _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, cNull.GetNull(modifyUserId));
            
            _db.ExecuteNonQuery(dbCommand);
         }
      }
      // Sets only the publish-user-page flag of one profile through dbo.pd_user_parameter_save,
      // scoped to the current school.
      public void UserParameterSave(int modifyUserId, IUserExtended user)
      {
         using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_user_parameter_save"))
         {
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, user.user_id);
            // Reading publish_user_page.Value means the flag must hold a value. An unset nullable
            // throws InvalidOperationException here, before the command runs.
            _db.AddInParameter(dbCommand, "@publish_user_page", DbType.Boolean, user.publish_user_page.Value);
           
            _db.ExecuteNonQuery(dbCommand);
         }
      }
      // Saves the ten school-defined custom text fields through dbo.pd_user_schooldefined_save,
      // each under @custom_fieldN for property custom_fieldN. Values are bound as they are,
      // without the cNull.GetNull step the other savers use.
      public void UserSchoolDefinedFieldSave(int modifyUserId, IUserExtended user)
      {
         using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_user_schooldefined_save"))
         {
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, user.user_id);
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
            // The modifier id is bound directly, again without cNull.GetNull.
            _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, modifyUserId);
            _db.ExecuteNonQuery(dbCommand);
         }
      }
      // Returns the current school's custom field labels from dbo.pd_school_custom_fields as an
      // open reader. The command is disposed when the method returns, but the reader stays usable.
      // The caller owns the reader and must dispose it to release its connection.
      public IDataReader CustomUserFieldLabelGet()
      {
         using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_school_custom_fields"))
         {
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            
            // ExecuteReader runs before the using block disposes the command, so the reader is
            // already open when it is returned.
            return _db.ExecuteReader(dbCommand);
         }
      }
      // Reads the ID cross-reference rows for one user through dbo.xref_userinfo_view. Only
      // @user_id is bound; this method adds no school id. The caller owns and must dispose the
      // returned reader.
      public IDataReader XrefUserInfoView(int userId)
      {
         using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.xref_userinfo_view"))
         {
            _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);

            return _db.ExecuteReader(dbCommand);
         }
      }
      // Sends userId, hostId and userTypeId for the current school to dbo.xref_userinfo_insert.
      // hostId travels as @conversion_string, the same name the profile savers use for host_id.
      public void XrefUserInfoInsert(int userId, string hostId, int userTypeId)
      {
         using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.xref_userinfo_insert"))
         {
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
            _db.AddInParameter(dbCommand, "@conversion_string", DbType.String, cNull.GetNull(hostId));
            // userTypeId is a plain int, so it always carries a value. It still passes through
            // cNull.GetNull, like the nullable fields elsewhere.
            _db.AddInParameter(dbCommand, "@user_type_id", DbType.Int32, cNull.GetNull(userTypeId));
            
            _db.ExecuteNonQuery(dbCommand);
         }
      }

      // Sends the new and previous values side by side to dbo.xref_userinfo_update:
      // @conversion_string with @old_conversion_string, and @user_type_id with @old_user_type_id.
      // Callers must therefore know the stored host id and type as well as the new ones. For
      // example, changing only the type from 1 to 2 still needs the host id passed as both new and
      // old.
      public void XrefUserInfoUpdate(int userId, string hostId, string oldHostId, int userTypeId, int oldUserTypeId)
      {
         using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.xref_userinfo_update"))
         {
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
            _db.AddInParameter(dbCommand, "@conversion_string", DbType.String, cNull.GetNull(hostId));
            _db.AddInParameter(dbCommand, "@old_conversion_string", DbType.String, cNull.GetNull(oldHostId));
            _db.AddInParameter(dbCommand, "@user_type_id", DbType.Int32, cNull.GetNull(userTypeId));
            _db.AddInParameter(dbCommand, "@old_user_type_id", DbType.Int32, cNull.GetNull(oldUserTypeId));
            
            _db.ExecuteNonQuery(dbCommand);
         }
      }

      // Sends the same user, host id and type triple as XrefUserInfoInsert, but to
      // dbo.xref_userinfo_delete. It returns nothing.
      public void XrefUserInfoDelete(int userId, string hostId, int userTypeId)
      {
         using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.xref_userinfo_delete"))
         {
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
            _db.AddInParameter(dbCommand, "@conversion_string", DbType.String, cNull.GetNull(hostId));
            _db.AddInParameter(dbCommand, "@user_type_id", DbType.Int32, cNull.GetNull(userTypeId));
            
            _db.ExecuteNonQuery(dbCommand);
         }
      }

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
            var count = Convert.ToInt32( _db.ExecuteScalar(dbCommand));

            return count;
         }
      }
   }
}
