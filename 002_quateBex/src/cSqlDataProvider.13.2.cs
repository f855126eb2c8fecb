/*
 * Sends this school platform's reads and writes to SQL Server stored procedures through the
 * Enterprise Library object held in _db, one method per procedure. Every method follows the same
 * steps: build a stored-procedure command, add named input parameters, run it, and return an open
 * IDataReader, a scalar converted to int or bool, or a fixed value. Almost every call sends
 * SchoolId as @school_id, so the shared SchoolId value must be set before any method runs. The WH
 * methods send no school, and WHAuthenticateUserLog takes the school as an argument. Password
 * methods take hashes that are already computed, because nothing in this code hashes or compares
 * passwords.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;


using System.Data.Common;
using System.Data.SqlClient;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nSchool;
using clEnum;

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProvider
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
                                        , IDbDataProviderForAssessnent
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

                                        ,IDbDataProviderForScoreboardSettings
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

    {
        #region clas IDbDataProviderForTeam
        /////////////////////////////////////////////////////////
        // Team
        /////////////////////////////////////////////////////////

        public int TeamSave(int loggedInUser, ITeam team)
        {

            // Saves one team through dbo.team_save. The procedure's parameters have course and
            // offering names, so a team is stored as an offering: TeamId goes to @offering_id,
            // TeamName to @course_title, SportId to @department_id and TeamCode to @course_code.
            // Keep this mapping when adding fields, because TeamDelete and TeamStatusSave find the
            // team by the same @offering_id.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.team_save"))
            {

                // SchoolId limits the call to the current school. The ITeam object carries no
                // school of its own.
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@offering_id", DbType.Int32, team.TeamId);
                _db.AddInParameter(dbCommand, "@course_title", DbType.String, team.TeamName);
                _db.AddInParameter(dbCommand, "@department_id", DbType.Int32, team.SportId);
                _db.AddInParameter(dbCommand, "@levelofplay_id", DbType.Int32, team.LevelofplayId);
                _db.AddInParameter(dbCommand, "@level_num", DbType.Int32, team.LevelNum);
                _db.AddInParameter(dbCommand, "@gender", DbType.String, team.Gender);
                // Optional text fields go through cNull.GetNull, while required ones such as
                // @course_title and @gender are passed unchanged. A new optional field should
                // follow the same split.
                _db.AddInParameter(dbCommand, "@course_code", DbType.String, cNull.GetNull(team.TeamCode));
                _db.AddInParameter(dbCommand, "@publish_ind", DbType.Boolean, team.PublishInd);
                _db.AddInParameter(dbCommand, "@inactive", DbType.Boolean, team.Inactive);
                _db.AddInParameter(dbCommand, "@course_description", DbType.String, cNull.GetNull(team.TeamDescription));
                _db.AddInParameter(dbCommand, "@standard_code", DbType.String, cNull.GetNull(team.StandardCode));
                // The credit values are sent as DbType.Single and @gpa_point as DbType.Decimal.
                // Any new numeric field must use the DbType that matches its procedure parameter,
                // or the value is converted on the way in.
                _db.AddInParameter(dbCommand, "@compulsory_credits", DbType.Single, cNull.GetNull_Obsolete(team.CompulsoryCredits));
                _db.AddInParameter(dbCommand, "@credits_attempted", DbType.Single, cNull.GetNull_Obsolete(team.CreditsAttempted));

                _db.AddInParameter(dbCommand, "@specify_credit_per_term", DbType.Boolean, team.SpecifyCreditPerTerm);

                _db.AddInParameter(dbCommand, "@gpa_weight", DbType.Single, cNull.CheckNullSingle(team.GpaWeight));
                _db.AddInParameter(dbCommand, "@alt_gpa_weight", DbType.Single, cNull.CheckNullSingle(team.AltGpaWeight));
                _db.AddInParameter(dbCommand, "@gpa_point", DbType.Decimal, cNull.CheckNullDecimal(team.GpaPoint));
                _db.AddInParameter(dbCommand, "@transcript_category", DbType.Int32, cNull.GetNull(team.TranscriptCategory));
                _db.AddInParameter(dbCommand, "@standard_grade_plan_group_id", DbType.Int32, cNull.GetNull(team.StandardGradePlanGroupId));
                _db.AddInParameter(dbCommand, "@assessment_grade_plan_group_id", DbType.Int32, cNull.GetNull(team.AssessmentGradePlanGroupId));
                // The modifying user comes from the loggedInUser argument, not from the team.
                // Every save and delete here takes the editor from an argument in the same way.
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);

                _db.AddInParameter(dbCommand, "@attendance_required", DbType.Boolean, team.AttendanceRequired);

                // The procedure runs through ExecuteReader, but nothing is read from the result.
                // The method returns 0 whatever was saved, so a caller cannot learn a new offering
                // id from this call, and a procedure error reaches it only as an exception.
                _db.ExecuteReader(dbCommand).Dispose();

                return 0;
            }
        }

        public int TeamDelete(int loggedInUser, ITeam team)
        {

            // Deletion uses the offering procedure with the same @offering_id key that TeamSave
            // writes. Only TeamId is read from the team; its other fields play no part.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_offering_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@offering_id", DbType.Int32, team.TeamId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);

                // ExecuteNonQuery's affected-row count is dropped and 0 is returned, so the caller
                // gets 0 whether or not a row matched.
                _db.ExecuteNonQuery(dbCommand);
                return 0;
              
            }
        }

        public void TeamStatusSave(int loggedInUser, ITeam team)
        {

            // Sends only the key, the Inactive flag and the modifying user. A caller can therefore
            // switch a team's status without filling the rest of ITeam the way TeamSave needs.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.course_status_save"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@offering_id", DbType.Int32, team.TeamId);
                _db.AddInParameter(dbCommand, "@inactive", DbType.Boolean, team.Inactive);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);

                // Nothing is read from the reader, and the method returns no value.
                _db.ExecuteReader(dbCommand).Dispose();
            }
        }

        #endregion
        #region clas IDbDataProviderForLevelOfPlay

        /////////////////////////////////////////////////////////
        // LevelOfPlay
        /////////////////////////////////////////////////////////

        public IDataReader LevelofPlayGet()
        {
            // Returns this school's levels of play as an open reader. Enterprise Library's
            // ExecuteReader keeps the connection open until the caller closes the reader, and the
            // reader stays usable after the using block disposes the command.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.levelofplay_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        public int LevelofPlaySave(int loggedInUser, ILevelofPlay lp)
        {

            // All levels go in one call as a single string, lp.LevelListXml, so the whole list is
            // saved in one round trip rather than one call per level.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.levelofplay_save"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@levelofplay_list", DbType.String, lp.LevelListXml);

                _db.ExecuteReader(dbCommand).Dispose();

                // 0 is returned whatever the procedure did.
                return 0;
            }
        }

        #endregion

        #region clas IDbDataProviderForSchoolYear
        public IDataReader SchoolYearGet(string school_year_label, bool? published)
        {

            // Both filters are optional. The label goes through cNull.GetNull, and published is a
            // nullable bool passed unchanged, so a caller may send no value for it.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_school_year_get"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@published", DbType.Boolean, published);
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, cNull.GetNull(school_year_label));


                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader SchoolYearDDLBGet(int display)
        {
            // The display integer goes straight to the procedure, which alone gives it meaning.
            // The caller reads the returned reader and must close it to free the connection.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ddlb_school_year_current"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@display", DbType.Int32, display);

                return _db.ExecuteReader(dbCommand);
            }
        }
        

        #endregion

        #region clas IDbDataProviderForUserLogon

        public IDataReader SchoolGroupsGet(string contentIds)
        {

            // Reads this school's associations, optionally narrowed by a string of content ids.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_school_association"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                // The content filter is added only when cNull.CheckNull returns a non-empty
                // string. For an empty result the parameter is left off entirely, so the procedure
                // runs with its own default for @content_ids; a non-empty string is sent as it is.
                if (cNull.CheckNull(contentIds).Length > 0)
                {
                    _db.AddInParameter(dbCommand, "@content_ids", DbType.String, contentIds);
                }
                

                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader SchoolUrlGet()
        {
            // Reads this school's integration record. Like the other readers here, the result
            // stays open until the caller closes it.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.intg_school_view"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader SchoolParamsMainView()
        {
            // Reads the main school parameters for SchoolId. Only the school id is sent, so the
            // result depends on no user.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_schoolparams_main_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader NameFormatGet()
        {
            // Reads the school's name display format as an open reader scoped to SchoolId.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_data_display_name_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion

        #region clas IDbDataProviderForSchoolYearEdit

        public void SchoolYearSaveEdit(
              DateTime beginSchoolYear
            , DateTime endSchoolYear
            , bool currentYear
            , string schoolYearLabel
            , bool publishInd
            , int masterUserId
            , string roleId
            , bool admInd
            , bool admCurrentYearInd
)
        {
            // Writes one school year. No numeric year id is sent, and the editing user travels as
            // masterUserId into @last_modify_user_id.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.school_year_save"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                // Begin and end are typed DbType.Date, so they travel as dates rather than
                // date-times. Nothing here checks that beginSchoolYear comes before endSchoolYear;
                // any such rule belongs to the procedure.
                _db.AddInParameter(dbCommand, "@begin_school_year", DbType.Date, beginSchoolYear);
                _db.AddInParameter(dbCommand, "@end_school_year", DbType.Date, endSchoolYear);
                // The flags are sent as given. This method does not change the current-year flag
                // of any other year itself.
                _db.AddInParameter(dbCommand, "@current_year", DbType.Boolean, currentYear);
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYearLabel);
                _db.AddInParameter(dbCommand, "@publish_ind", DbType.Boolean, publishInd);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, masterUserId);
                // roleId is a string, not an int, and is passed as DbType.String without
                // conversion.
                _db.AddInParameter(dbCommand, "@role_id", DbType.String, roleId);
                _db.AddInParameter(dbCommand, "@adm_ind", DbType.Boolean, admInd);
                _db.AddInParameter(dbCommand, "@adm_current_year_ind", DbType.Boolean, admCurrentYearInd);

                _db.ExecuteReader(dbCommand).Dispose();

            }
        }

        #endregion

        #region clas IDbDataProviderForDuration

        public void DurationSave(
              int durationId
            , DateTime beginDate
            , DateTime endDate
            , string shortDescription
            , string thisDuration
            , int sortOrder
            , int? numDaysDefault
            , int? prevYearEquivalent
            , int? seasonId
            , int offeringType
            , int levelNum
            , string schoolYear
            , int masterUserId
            )
        {

            // Writes one duration (a term). durationId selects the record. The three nullable ints
            // go through cNull.GetNull so that no value can be sent, while the other ints,
            // including offeringType and levelNum, are always sent as plain numbers.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_duration_save"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, durationId);
                // Dates are typed DbType.Date, as in SchoolYearSaveEdit, and their order is not
                // checked here.
                _db.AddInParameter(dbCommand, "@begin_date", DbType.Date, beginDate);
                _db.AddInParameter(dbCommand, "@end_date", DbType.Date, endDate);
                _db.AddInParameter(dbCommand, "@short_description", DbType.String, shortDescription);
                _db.AddInParameter(dbCommand, "@this_duration", DbType.String, thisDuration);
                _db.AddInParameter(dbCommand, "@sort_order", DbType.Int32, sortOrder);
                _db.AddInParameter(dbCommand, "@num_days_default", DbType.Int32, cNull.GetNull(numDaysDefault));
                _db.AddInParameter(dbCommand, "@prev_year_equivalent", DbType.Int32, cNull.GetNull(prevYearEquivalent));
                _db.AddInParameter(dbCommand, "@season_id", DbType.Int32, cNull.GetNull(seasonId));
                _db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, offeringType);
                _db.AddInParameter(dbCommand, "@level_num", DbType.Int32, levelNum);
                // The school year is sent as a string label, the same kind of value
                // SchoolYearSaveEdit takes as schoolYearLabel, not as a numeric id.
                _db.AddInParameter(dbCommand, "@school_year", DbType.String, schoolYear);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, masterUserId);

                _db.ExecuteReader(dbCommand).Dispose();
            }
        }

        public IDataReader DurationGet(int durationId)
        {
            // Reads one duration by id within SchoolId. The caller must close the returned reader.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_duration_detail"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, durationId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        #endregion

        #region clas IDbDataProviderForUserLogon

        public IDataReader ValidateUserGet(string UserName)
        {

            // Looks a user up by name within SchoolId, and no password is involved.
            // AuthenticateUserGet takes a numeric id rather than a name, so a sign-in by name
            // starts with a lookup such as this one.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_user_validate"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@username", DbType.String, UserName);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader WHValidateUserGet(string userName)
        {

            // The WH variant sends only the user name and no @school_id, so this code does not
            // limit the lookup to the current school.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_user_validate_wh"))
            {

                _db.AddInParameter(dbCommand, "@username", DbType.String, userName);


                return _db.ExecuteReader(dbCommand);
            }
        }

        public bool AuthenticateUserGet(int UserID, string PasswordHash)
        {

            // Takes a hash the caller has already computed. This method never hashes or compares
            // anything; dbo.app_user_authenticate gives the verdict.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_user_authenticate"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, UserID);
                _db.AddInParameter(dbCommand, "@p_word", DbType.String, PasswordHash);


                // ExecuteScalar returns the first column of the first row. Convert.ToBoolean turns
                // 1 into true and 0 into false, returns false when no row comes back (a null
                // scalar), and throws InvalidCastException if the column holds DBNull.
                return System.Convert.ToBoolean(_db.ExecuteScalar(dbCommand));
            }
        }

        public IDataReader WHAuthenticateUserGet(int userId, string pWord)
        {

            // Unlike AuthenticateUserGet, this returns a reader rather than a bool and sends no
            // school. The caller must read the verdict from the rows and close the reader.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_user_authenticate_wh"))
            {

                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@p_word", DbType.String, pWord);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader AuthorizeUserGet(int UserID)
        {

            // Reads what the user may do at SchoolId. It takes only the user id, so it does not
            // repeat any password check.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_user_authorize"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, UserID);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader AuthorizeUserRoleGet(int UserID)
        {

            // Has the same inputs as AuthorizeUserGet but calls a separate procedure, so a caller
            // needing both results makes two calls and closes two readers.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_user_authorize_role"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.String, UserID);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader UserPasswordRulesGet(int UserID)
        {

            // Returns this user's password-change rules as a reader. UserPasswordUpdate does not
            // read them, so any rule check against them happens in the caller or in the
            // procedures.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_authenticate_change_rules_get"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, UserID);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader WHUserPasswordRulesGet(int userId)
        {

            // The WH form sends only the user id, with no school.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_authenticate_change_rules_get_wh"))
            {

                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);

                return _db.ExecuteReader(dbCommand);
            }
        }


        #endregion
        #region clas IdbDataProviderForChangePassword

        public int UserPasswordUpdate(int UserID, string CurrentPasswordHash, string NewPasswordHash, int ReuseCount, int CreatedByUserID)
        {

            // Sends the current and new hashes as @old and @new, and ReuseCount as @check. Any
            // comparison with the old password or reuse test happens in the procedure, not here.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_user_authenticate_change"))
            {


                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, UserID);
                _db.AddInParameter(dbCommand, "@new", DbType.String, NewPasswordHash);
                _db.AddInParameter(dbCommand, "@old", DbType.String, CurrentPasswordHash);
                _db.AddInParameter(dbCommand, "@check", DbType.Int32, ReuseCount);
                _db.AddInParameter(dbCommand, "@created_by_user_id", DbType.Int32, CreatedByUserID);

                // Convert.ToInt32 turns the scalar into the result code. A null scalar (no row)
                // becomes 0 and DBNull throws InvalidCastException; the meaning of each code is
                // set by the procedure.
                return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
            }
        }

        public int WHUserPasswordUpdate(int userId, string currentPasswordHash, string newPasswordHash, int ReuseCount, int CreatedByUserID)
        {

            // Same as UserPasswordUpdate but without @school_id. The result code is converted the
            // same way, so no row also gives 0.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_user_authenticate_change_wh"))
            {

                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@new", DbType.String, newPasswordHash);
                _db.AddInParameter(dbCommand, "@old", DbType.String, currentPasswordHash);
                _db.AddInParameter(dbCommand, "@check", DbType.Int32, ReuseCount);
                _db.AddInParameter(dbCommand, "@created_by_user_id", DbType.Int32, CreatedByUserID);

                return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
            }
        }

        public int UserPasswordSet(int UserID, int PasswordType, string NewPasswordHash, int Check, int CreatedByUserID, int? VendorID)
        {

            // No current hash is sent here, unlike UserPasswordUpdate, so the caller does not have
            // to supply the old password. PasswordType goes to @type and Check to @check.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_authenticate_change_now"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, UserID);
                _db.AddInParameter(dbCommand, "@new", DbType.String, NewPasswordHash);
                _db.AddInParameter(dbCommand, "@check", DbType.Int32, Check);
                _db.AddInParameter(dbCommand, "@type", DbType.Int32, PasswordType);
                _db.AddInParameter(dbCommand, "@created_by_user_id", DbType.Int32, CreatedByUserID);
                // @vendor_id is added only when VendorID has a value; for null it is left off, and
                // the procedure's default applies. For example, VendorID 7 adds @vendor_id = 7,
                // while null adds nothing.
                if (VendorID.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, VendorID.Value);
                }


                // Same conversion as UserPasswordUpdate: no row gives 0 and DBNull throws.
                return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
            }
        }

        public int PasswordConfirmationKeySave(int userId, string confirmationKey, string clientIP)
        {
            // Stores a reset key for userId together with the requesting client IP. The caller
            // produces the key; this method neither creates nor checks it.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_authentication_confirmation_key_save"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@confirmation_key", DbType.String, confirmationKey);
                _db.AddInParameter(dbCommand, "@client_ip", DbType.String, clientIP);

                _db.ExecuteNonQuery(dbCommand);
                // The return value is the userId argument echoed back, not anything read from the
                // database. ExecuteNonQuery's row count is dropped, so a call that changed 0 rows
                // still returns userId.
                return userId;
            }
        }

        public int PasswordConfirmationKeyDelete(int userId, string confirmationKey)
        {
            // Sends both the user id and the key, so only that pair is targeted. The user id can
            // come from PasswordConfirmationKeyUserIdGet.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_authentication_confirmation_key_delete"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@confirmation_key", DbType.String, confirmationKey);

                _db.ExecuteNonQuery(dbCommand);
                // Echoes userId whatever the delete affected, as PasswordConfirmationKeySave does.
                return userId;
            }
        }

        public int PasswordConfirmationKeyUserIdGet(string confirmationKey)
        {
            // Maps a reset key back to its user within SchoolId.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_authentication_confirmation_key_userid_get"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@confirmation_key", DbType.String, confirmationKey);

                // No matching row gives a null scalar, which Convert.ToInt32 turns into 0, so
                // callers see 0 when the key is not found. A DBNull value would throw instead.
                return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
            }
        }

        #endregion

        #region class IdbDataProviderForSigninRequest
        public IDataReader AuthenticateRequestGet(string FirstName, string LastName, string Email, string ClientIPAddress)
        {

            // First and last name go through cNull.GetNull, while Email and ClientIPAddress are
            // passed as given. The caller therefore always supplies those two.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_user_security_request_find"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@firstname", DbType.String, cNull.GetNull(FirstName));
                _db.AddInParameter(dbCommand, "@lastname", DbType.String, cNull.GetNull(LastName));
                _db.AddInParameter(dbCommand, "@email", DbType.String, Email);
                _db.AddInParameter(dbCommand, "@client_ip_address", DbType.String, ClientIPAddress);

                return _db.ExecuteReader(dbCommand);
            }

        }

        public IDataReader AuthenticateRequestMessageGet(int MessageID)
        {

            // MessageID is an int but is typed DbType.String here, so the parameter is sent as
            // text.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.notif_signin_message_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@message_id", DbType.String, MessageID);
                return _db.ExecuteReader(dbCommand);
            }

        }
        #endregion

        #region class cLogs
        public int AuthenticateUserLog(int userId, string userName, int result, string clientIpAddress, int? vendor_id)
        {
            // userId and clientIpAddress go through cNull.GetNull, and userName is sent unchanged.
            // vendor_id is passed as the nullable int directly, unlike UserPasswordSet, which
            // leaves @vendor_id off when it is null.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_user_authenticate_log"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull(userId));
                _db.AddInParameter(dbCommand, "@username", DbType.String, userName);
                _db.AddInParameter(dbCommand, "@client_ip_address", DbType.String, cNull.GetNull(clientIpAddress));
                _db.AddInParameter(dbCommand, "@result", DbType.Int32, result);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, vendor_id);

                // The scalar is returned as an int, and a null scalar becomes 0.
                return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
            }
        }

        public void WHAuthenticateUserLog(int schoolId, int userId, string userName, int result, string clientIpAddress, string serverName)
        {
            // Takes schoolId as an argument instead of using SchoolId, so the caller chooses the
            // school, and also records the server name. Nothing is returned.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_user_authenticate_log_wh"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull(userId));
                _db.AddInParameter(dbCommand, "@username", DbType.String, userName);
                _db.AddInParameter(dbCommand, "@client_ip_address", DbType.String, cNull.GetNull(clientIpAddress));
                _db.AddInParameter(dbCommand, "@result", DbType.Int32, result);
                _db.AddInParameter(dbCommand, "@server_name", DbType.String, serverName);

                _db.ExecuteNonQuery(dbCommand);

            }
        }

        public void AuthenticateRequestLog(int userId, int requestType, string requestEmail, string clientIpAddress)
        {
            // Records a sign-in help request by type and email. userId goes through cNull.GetNull,
            // and ExecuteNonQuery's row count is dropped, so the method returns nothing.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_user_signin_info_request_log"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull(userId));
                _db.AddInParameter(dbCommand, "@request_type", DbType.Int32, requestType);
                _db.AddInParameter(dbCommand, "@request_email", DbType.String, requestEmail);
                _db.AddInParameter(dbCommand, "@client_ip_address", DbType.String, clientIpAddress);

                _db.ExecuteNonQuery(dbCommand);

            }
        }

        #endregion
    }
}
