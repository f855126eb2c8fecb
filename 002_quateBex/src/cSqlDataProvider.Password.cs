/*
 * Adds methods to the shared SQL data provider that each run one stored procedure through the
 * `_db` database object. They cover team, level-of-play, school-year and duration records, school
 * settings lookups, and user validation, password and confirmation-key handling. Most methods add
 * `@school_id` from the provider's `SchoolId` as their first parameter, so each call is limited to
 * the current school; the `WH` methods are the exception and send no school id. Methods that
 * return `IDataReader` hand an open reader to the caller, who must read and dispose it. The others
 * run the command and return either a converted scalar, an output parameter, or a fixed value. No
 * method keeps state of its own between calls; they share only `_db` and `SchoolId`.
 */
#region

using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nSchool;
using quateBex.nDalInterfaces;
using quateBex.nProvider;

#endregion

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
        // Reports whether a season can still be edited for a department, judged only by whether
        // `pd_department_check_season` returns any rows for the school, department and season. If
        // there are no rows the result stays true; one or more rows make it false. For example, if
        // the procedure returns three rows, the loop sees the first row, sets false, and stops.
        public bool CanEditSeasonCheck(int departmentId, int seasonId)
        {
            // Starts as true, so a procedure that returns an empty result lets editing proceed.
            bool canEdit = true;

            using (var oCommand = _db.GetStoredProcCommand("dbo.pd_department_check_season"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(oCommand, "@department_id", DbType.Int32, departmentId);
                _db.AddInParameter(oCommand, "@season_id", DbType.Int32, seasonId);

                using (IDataReader reader = _db.ExecuteReader(oCommand))
                {
                    // The loop body runs at most once; the `break` means only the presence of a
                    // first row matters, and the column values are never read.
                    while (reader.Read())
                    {
                        canEdit = false;
                        // Stops after the first row so the rest of the result is not read before
                        // the reader is disposed.
                        break;
                    }
                }
            }

            return canEdit;
        }

        // Loads one team by passing the team id as `@offering_id` to `team_get`. The caller
        // receives the open reader and must dispose it.
        public IDataReader TeamGet(int teamId)
        {
            using (var oCommand = _db.GetStoredProcCommand("dbo.team_get"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(oCommand, "@offering_id", DbType.Int32, teamId);

                return _db.ExecuteReader(oCommand);
            }
        }

        // Writes a team through `team_save`, mapping team fields onto course and offering
        // parameters. `TeamId` goes to `@offering_id`, `TeamName` to `@course_title`, and
        // `SportId` to `@department_id`. It always returns 0, so any id the procedure assigns is
        // not passed back to the caller.
        public int TeamSave(int loggedInUser, ITeam team)
        {
            using (var oCommand = _db.GetStoredProcCommand("dbo.team_save"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(oCommand, "@offering_id", DbType.Int32, team.TeamId);
                _db.AddInParameter(oCommand, "@course_title", DbType.String, team.TeamName);
                _db.AddInParameter(oCommand, "@department_id", DbType.Int32, team.SportId);
                _db.AddInParameter(oCommand, "@levelofplay_id", DbType.Int32, team.LevelofplayId);
                _db.AddInParameter(oCommand, "@level_num", DbType.Int32, team.LevelNum);
                _db.AddInParameter(oCommand, "@gender", DbType.String, team.Gender);
                // Optional text fields go through `cNull.GetNull` before binding, while `TeamName`
                // and `Gender` are bound directly.
                _db.AddInParameter(oCommand, "@course_code", DbType.String, cNull.GetNull(team.TeamCode));
                _db.AddInParameter(oCommand, "@publish_ind", DbType.Boolean, team.PublishInd);
                _db.AddInParameter(oCommand, "@inactive", DbType.Boolean, team.Inactive);
                _db.AddInParameter(oCommand, "@course_description", DbType.String, cNull.GetNull(team.TeamDescription));
                _db.AddInParameter(oCommand, "@standard_code", DbType.String, cNull.GetNull(team.StandardCode));
                // The credit values use `GetNull_Obsolete<float>`, the GPA weights use
                // `CheckNullSingle`, and `GpaPoint` uses `CheckNullDecimal` bound as `Decimal`.
                // Keep each helper matched to the `DbType` beside it when changing these
                // parameters.
                _db.AddInParameter(oCommand, "@compulsory_credits", DbType.Single, cNull.GetNull_Obsolete<float>(team.CompulsoryCredits));
                _db.AddInParameter(oCommand, "@credits_attempted", DbType.Single, cNull.GetNull_Obsolete<float>(team.CreditsAttempted));
                _db.AddInParameter(oCommand, "@specify_credit_per_term", DbType.Boolean, team.SpecifyCreditPerTerm);
                _db.AddInParameter(oCommand, "@gpa_weight", DbType.Single, cNull.CheckNullSingle(team.GpaWeight));
                _db.AddInParameter(oCommand, "@alt_gpa_weight", DbType.Single, cNull.CheckNullSingle(team.AltGpaWeight));
                _db.AddInParameter(oCommand, "@gpa_point", DbType.Decimal, cNull.CheckNullDecimal(team.GpaPoint));
                _db.AddInParameter(oCommand, "@transcript_category", DbType.Int32, cNull.GetNull(team.TranscriptCategory));
                _db.AddInParameter(oCommand, "@standard_grade_plan_group_id", DbType.Int32, cNull.GetNull(team.StandardGradePlanGroupId));
                _db.AddInParameter(oCommand, "@assessment_grade_plan_group_id", DbType.Int32, cNull.GetNull(team.AssessmentGradePlanGroupId));
                // The `loggedInUser` argument, not any field of the team, is recorded as the last
                // modifying user.
                _db.AddInParameter(oCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.AddInParameter(oCommand, "@attendance_required", DbType.Boolean, team.AttendanceRequired);
                _db.ExecuteNonQuery(oCommand);

                return 0;
            }
        }

        // Deletes a team by passing only its `TeamId` as `@offering_id`, along with the acting
        // user, to `pd_offering_delete`. No other team field is read. It always returns 0 whatever
        // the procedure did.
        public int TeamDelete(int loggedInUser, ITeam team)
        {
            using (var oCommand = _db.GetStoredProcCommand("dbo.pd_offering_delete"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(oCommand, "@offering_id", DbType.Int32, team.TeamId);
                _db.AddInParameter(oCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.ExecuteNonQuery(oCommand);

                return 0;
            }
        }

        // Updates only the inactive flag of a team through `course_status_save`. No other team
        // field is sent, so name or level changes made on the object are not saved by this call.
        public void TeamStatusSave(int loggedInUser, ITeam team)
        {
            using (var oCommand = _db.GetStoredProcCommand("dbo.course_status_save"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(oCommand, "@offering_id", DbType.Int32, team.TeamId);
                _db.AddInParameter(oCommand, "@inactive", DbType.Boolean, team.Inactive);
                _db.AddInParameter(oCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.ExecuteNonQuery(oCommand);
            }
        }

        // Returns the levels of play for the current school from `levelofplay_view` as an open
        // reader.
        public IDataReader LevelofPlayGet()
        {
            using (var oCommand = _db.GetStoredProcCommand("dbo.levelofplay_view"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(oCommand);
            }
        }

        // Saves levels of play as one batch: the whole list goes as a single string from
        // `LevelListXml` in `@levelofplay_list`, rather than one call per level. Unlike the other
        // save methods, it sends no modifying-user parameter, and it always returns 0.
        public int LevelofPlaySave(int loggedInUser, ILevelofPlay lp)
        {
            using (var oCommand = _db.GetStoredProcCommand("dbo.levelofplay_save"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(oCommand, "@levelofplay_list", DbType.String, lp.LevelListXml);
                _db.ExecuteNonQuery(oCommand);

                return 0;
            }
        }

        // Looks up school years for the current school. The nullable `published` argument is bound
        // as it is, and the label is passed through `cNull.GetNull` before binding.
        public IDataReader SchoolYearGet(string school_year_label, bool? published)
        {
            using (DbCommand oCommand = _db.GetStoredProcCommand("dbo.ws_school_year_get"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(oCommand, "@published", DbType.Boolean, published);
                _db.AddInParameter(oCommand, "@school_year_label", DbType.String, cNull.GetNull(school_year_label));
                return _db.ExecuteReader(oCommand);
            }
        }

        // Fetches school-year rows from `ddlb_school_year_current`, with the caller's `display`
        // value sent unchanged as `@display`.
        public IDataReader SchoolYearDDLBGet(int display)
        {
            using (DbCommand oCommand = _db.GetStoredProcCommand("dbo.ddlb_school_year_current"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(oCommand, "@display", DbType.Int32, display);
                return _db.ExecuteReader(oCommand);
            }
        }

        // Gets school association rows, adding `@content_ids` only when `contentIds` is non-empty
        // after `cNull.CheckNull`.
        public IDataReader SchoolGroupsGet(string contentIds)
        {
            using (var oCommand = _db.GetStoredProcCommand("dbo.pd_school_association"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);
                // When the string is empty, the parameter is left off the command altogether
                // rather than sent as an empty value, so the procedure receives no `@content_ids`
                // at all.
                if (cNull.CheckNull(contentIds).Length > 0)
                {
                    _db.AddInParameter(oCommand, "@content_ids", DbType.String, contentIds);
                }
                return _db.ExecuteReader(oCommand);
            }
        }


        // Returns the current school's row from `intg_school_view` as an open reader, filtered
        // only by the school id.
        public IDataReader SchoolUrlGet()
        {
            using (DbCommand oCommand = _db.GetStoredProcCommand("dbo.intg_school_view"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(oCommand);
            }
        }

        // Returns the main school parameters from `pd_schoolparams_main_view` for the current
        // school, as an open reader.
        public IDataReader SchoolParamsMainView()
        {
            using (DbCommand oCommand = _db.GetStoredProcCommand("dbo.pd_schoolparams_main_view"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(oCommand);
            }
        }

        // Returns the display-name format settings for the current school from
        // `pd_data_display_name_view`.
        public IDataReader NameFormatGet()
        {
            using (DbCommand oCommand = _db.GetStoredProcCommand("dbo.pd_data_display_name_view"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(oCommand);
            }
        }

        // Saves a school year through `school_year_save`, passing the begin and end dates, the
        // current-year, publish and admission flags, and the label. It returns nothing, so the
        // caller gets no id or status back.
        public void SchoolYearSaveEdit(DateTime beginSchoolYear, DateTime endSchoolYear, bool currentYear, string schoolYearLabel, bool publishInd, int masterUserId, string roleListXml, bool admInd, bool admCurrentYearInd)
        {
            using (var oCommand = _db.GetStoredProcCommand("dbo.school_year_save"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);
                // The begin and end values are bound as `DbType.Date`, so only their date parts
                // are meant for the procedure.
                _db.AddInParameter(oCommand, "@begin_school_year", DbType.Date, beginSchoolYear);
                _db.AddInParameter(oCommand, "@end_school_year", DbType.Date, endSchoolYear);
                _db.AddInParameter(oCommand, "@current_year", DbType.Boolean, currentYear);
                _db.AddInParameter(oCommand, "@school_year_label", DbType.String, schoolYearLabel);
                _db.AddInParameter(oCommand, "@publish_ind", DbType.Boolean, publishInd);
                _db.AddInParameter(oCommand, "@last_modify_user_id", DbType.Int32, masterUserId);
                // The role list XML string is bound to the parameter named `@role_id`, not to a
                // parameter with a list-style name.
                _db.AddInParameter(oCommand, "@role_id", DbType.String, roleListXml);
                _db.AddInParameter(oCommand, "@adm_ind", DbType.Boolean, admInd);
                _db.AddInParameter(oCommand, "@adm_current_year_ind", DbType.Boolean, admCurrentYearInd);
                _db.ExecuteNonQuery(oCommand);
            }
        }

        // Inserts or updates a duration (term) through `pd_duration_save` and returns the duration
        // id the procedure leaves in its in/out parameter.
        public int DurationSave(int durationId, DateTime beginDate, DateTime endDate, string shortDescription, string thisDuration, int sortOrder, int? numDaysDefault, int? prevYearEquivalent, int? seasonId, int offeringType, int levelNum, string schoolYear, int masterUserId)
        {
            using (var oCommand = _db.GetStoredProcCommand("dbo.pd_duration_save"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);
                // `@duration_id` is bound both ways: the caller's id goes in, and the procedure's
                // value is read back after the command runs.
                _db.AddInOutParameter(oCommand, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(oCommand, "@begin_date", DbType.Date, beginDate);
                _db.AddInParameter(oCommand, "@end_date", DbType.Date, endDate);
                _db.AddInParameter(oCommand, "@short_description", DbType.String, shortDescription);
                _db.AddInParameter(oCommand, "@this_duration", DbType.String, thisDuration);
                _db.AddInParameter(oCommand, "@sort_order", DbType.Int32, sortOrder);
                // The three nullable ints go through `cNull.GetNull`, while the other ints are
                // bound as they are.
                _db.AddInParameter(oCommand, "@num_days_default", DbType.Int32, cNull.GetNull(numDaysDefault));
                _db.AddInParameter(oCommand, "@prev_year_equivalent", DbType.Int32, cNull.GetNull(prevYearEquivalent));
                _db.AddInParameter(oCommand, "@season_id", DbType.Int32, cNull.GetNull(seasonId));
                _db.AddInParameter(oCommand, "@offering_type", DbType.Int32, offeringType);
                _db.AddInParameter(oCommand, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(oCommand, "@school_year", DbType.String, schoolYear);
                _db.AddInParameter(oCommand, "@last_modify_user_id", DbType.Int32, masterUserId);

                _db.ExecuteNonQuery(oCommand);

                // The return value is read from the command after `ExecuteNonQuery`, so it
                // reflects whatever the procedure wrote to `@duration_id`, not the argument passed
                // in. For example, passing 0 returns whatever id the procedure set.
                return _db.GetParameterValueOrDefault<int>(oCommand, "@duration_id");
            }
        }

        // Returns the detail row for one duration from `pd_duration_detail`, using the current
        // school and the given duration id.
        public IDataReader DurationGet(int durationId)
        {
            using (var oCommand = _db.GetStoredProcCommand("dbo.pd_duration_detail"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(oCommand, "@duration_id", DbType.Int32, durationId);

                return _db.ExecuteReader(oCommand);
            }
        }

        // Looks up a user by username within the current school through `app_user_validate` and
        // returns the open reader.
        public IDataReader ValidateUserGet(string UserName)
        {
            using (DbCommand oCommand = _db.GetStoredProcCommand("dbo.app_user_validate"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(oCommand, "@username", DbType.String, UserName);

                return _db.ExecuteReader(oCommand);
            }
        }

        // Returns the stored hash information for one user of the current school from
        // `app_user_hash_info`.
        public IDataReader HashInfoGet(int userId)
        {
            using (DbCommand oCommand = _db.GetStoredProcCommand("dbo.app_user_hash_info"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(oCommand, "@user_id", DbType.Int32, userId);

                return _db.ExecuteReader(oCommand);
            }
        }

        // Validates a username through `app_user_validate_wh`. It sends no school id, so the
        // lookup is not limited to `SchoolId` the way `ValidateUserGet` is.
        public IDataReader WHValidateUserGet(string userName)
        {
            using (DbCommand oCommand = _db.GetStoredProcCommand("dbo.app_user_validate_wh"))
            {
                _db.AddInParameter(oCommand, "@username", DbType.String, userName);

                return _db.ExecuteReader(oCommand);
            }
        }

        // Checks a user id and an already-computed password hash against `app_user_authenticate`
        // and returns the scalar converted to bool. `Convert.ToBoolean` turns a null result (no
        // row) into false and a non-zero number into true.
        public bool AuthenticateUserGet(int UserID, string PasswordHash)
        {
            using (DbCommand oCommand = _db.GetStoredProcCommand("dbo.app_user_authenticate"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(oCommand, "@user_id", DbType.Int32, UserID);
                _db.AddInParameter(oCommand, "@p_word", DbType.String, PasswordHash);

                return Convert.ToBoolean(_db.ExecuteScalar(oCommand));
            }
        }

        // Sends a user id and password value to `app_user_authenticate_wh` without a school id. It
        // returns the open reader rather than the boolean that `AuthenticateUserGet` returns.
        public IDataReader WHAuthenticateUserGet(int userId, string pWord)
        {
            using (DbCommand oCommand = _db.GetStoredProcCommand("dbo.app_user_authenticate_wh"))
            {
                _db.AddInParameter(oCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(oCommand, "@p_word", DbType.String, pWord);

                return _db.ExecuteReader(oCommand);
            }
        }

        // Returns the authorization rows for one user of the current school from
        // `app_user_authorize`.
        public IDataReader AuthorizeUserGet(int UserID)
        {
            using (DbCommand oCommand = _db.GetStoredProcCommand("dbo.app_user_authorize"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(oCommand, "@user_id", DbType.Int32, UserID);

                return _db.ExecuteReader(oCommand);
            }
        }

        // Returns role authorization rows for one user from `app_user_authorize_role`.
        public IDataReader AuthorizeUserRoleGet(int UserID)
        {
            using (DbCommand oCommand = _db.GetStoredProcCommand("dbo.app_user_authorize_role"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);
                // The integer user id is bound with `DbType.String` here, while the other methods
                // bind it as `Int32`.
                _db.AddInParameter(oCommand, "@user_id", DbType.String, UserID);

                return _db.ExecuteReader(oCommand);
            }
        }

        // Returns the password change rules that apply to one user of the current school, from
        // `app_authenticate_change_rules_get`.
        public IDataReader UserPasswordRulesGet(int UserID)
        {
            using (DbCommand oCommand = _db.GetStoredProcCommand("dbo.app_authenticate_change_rules_get"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(oCommand, "@user_id", DbType.Int32, UserID);

                return _db.ExecuteReader(oCommand);
            }
        }

        // Returns the password change rules for a user from
        // `app_authenticate_change_rules_get_wh`, without sending a school id.
        public IDataReader WHUserPasswordRulesGet(int userId)
        {
            using (DbCommand oCommand = _db.GetStoredProcCommand("dbo.app_authenticate_change_rules_get_wh"))
            {
                _db.AddInParameter(oCommand, "@user_id", DbType.Int32, userId);

                return _db.ExecuteReader(oCommand);
            }
        }

        // Changes a user's password through `app_user_authenticate_change` and returns the
        // procedure's scalar result as an int. The current and new hashes go in `@old` and `@new`,
        // and the reuse count goes in `@check`.
        public int UserPasswordUpdate(int UserID, string CurrentPasswordHash, string NewPasswordHash, int ReuseCount, int CreatedByUserID, int HashTypeId)
        {
            using (DbCommand oCommand = _db.GetStoredProcCommand("dbo.app_user_authenticate_change"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(oCommand, "@user_id", DbType.Int32, UserID);
                _db.AddInParameter(oCommand, "@new", DbType.String, NewPasswordHash);
                _db.AddInParameter(oCommand, "@old", DbType.String, CurrentPasswordHash);
                _db.AddInParameter(oCommand, "@check", DbType.Int32, ReuseCount);
                _db.AddInParameter(oCommand, "@created_by_user_id", DbType.Int32, CreatedByUserID);
                _db.AddInParameter(oCommand, "@hash_type_id", DbType.Int32, HashTypeId);

                // `Convert.ToInt32` yields 0 when the procedure returns no row, so a caller cannot
                // tell that case apart from a scalar of 0.
                return Convert.ToInt32(_db.ExecuteScalar(oCommand));
            }
        }

        // Does the same change as `UserPasswordUpdate` through the `_wh` procedure, but with no
        // school id and no hash type parameter.
        public int WHUserPasswordUpdate(int userId, string currentPasswordHash, string newPasswordHash, int ReuseCount, int CreatedByUserID)
        {
            using (DbCommand oCommand = _db.GetStoredProcCommand("dbo.app_user_authenticate_change_wh"))
            {
                _db.AddInParameter(oCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(oCommand, "@new", DbType.String, newPasswordHash);
                _db.AddInParameter(oCommand, "@old", DbType.String, currentPasswordHash);
                _db.AddInParameter(oCommand, "@check", DbType.Int32, ReuseCount);
                _db.AddInParameter(oCommand, "@created_by_user_id", DbType.Int32, CreatedByUserID);

                return Convert.ToInt32(_db.ExecuteScalar(oCommand));
            }
        }

        // Sets a user's password directly through `app_authenticate_change_now`, with no current
        // hash to check against. It returns the procedure's scalar as an int, with 0 when no row
        // comes back.
        public int UserPasswordSet(int UserID, int PasswordType, string NewPasswordHash, int Check, int CreatedByUserID, int? VendorID, int HashTypeId)
        {
            using (DbCommand oCommand = _db.GetStoredProcCommand("dbo.app_authenticate_change_now"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(oCommand, "@user_id", DbType.Int32, UserID);
                _db.AddInParameter(oCommand, "@new", DbType.String, NewPasswordHash);
                _db.AddInParameter(oCommand, "@check", DbType.Int32, Check);
                _db.AddInParameter(oCommand, "@type", DbType.Int32, PasswordType);
                _db.AddInParameter(oCommand, "@created_by_user_id", DbType.Int32, CreatedByUserID);
                // `@vendor_id` is added only when a vendor id is given; a null `VendorID` leaves
                // the parameter off rather than sending a database null.
                if (VendorID.HasValue)
                {
                    _db.AddInParameter(oCommand, "@vendor_id", DbType.Int32, VendorID.Value);
                }
                _db.AddInParameter(oCommand, "@hash_type_id", DbType.Int32, HashTypeId);

                return Convert.ToInt32(_db.ExecuteScalar(oCommand));
            }
        }

        // Stores a confirmation key for a user, together with the client IP, through
        // `app_authentication_confirmation_key_save`. The return value is the `userId` argument
        // echoed back, not anything read from the database.
        public int PasswordConfirmationKeySave(int userId, string confirmationKey, string clientIP)
        {
            using (DbCommand oCommand = _db.GetStoredProcCommand("dbo.app_authentication_confirmation_key_save"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(oCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(oCommand, "@confirmation_key", DbType.String, confirmationKey);
                _db.AddInParameter(oCommand, "@client_ip", DbType.String, clientIP);

                _db.ExecuteNonQuery(oCommand);
                return userId;
            }
        }

        // Removes the confirmation key for a user and key pair. Like the save method, it returns
        // the `userId` it was given, whatever the procedure did.
        public int PasswordConfirmationKeyDelete(int userId, string confirmationKey)
        {
            using (var oCommand = _db.GetStoredProcCommand("dbo.app_authentication_confirmation_key_delete"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(oCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(oCommand, "@confirmation_key", DbType.String, confirmationKey);

                _db.ExecuteNonQuery(oCommand);
                return userId;
            }
        }

        // Resolves a confirmation key to a user id for the current school. `Convert.ToInt32` maps
        // a null scalar (no matching row) to 0, so a result of 0 means no user came back.
        public int PasswordConfirmationKeyUserIdGet(string confirmationKey)
        {
            using (var oCommand = _db.GetStoredProcCommand("dbo.app_authentication_confirmation_key_userid_get"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(oCommand, "@confirmation_key", DbType.String, confirmationKey);

                return Convert.ToInt32(_db.ExecuteScalar(oCommand));
            }
        }

        // Searches the current school's users by first name, last name and email through
        // `app_user_security_request_find`, also passing the client IP address. The names go
        // through `cNull.GetNull`, while the email and IP are bound exactly as given.
        public IDataReader AuthenticateRequestGet(string FirstName, string LastName, string Email, string ClientIPAddress)
        {
            using (var oCommand = _db.GetStoredProcCommand("dbo.app_user_security_request_find"))
            {
                _db.AddInParameter(oCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(oCommand, "@firstname", DbType.String, cNull.GetNull(FirstName));
                _db.AddInParameter(oCommand, "@lastname", DbType.String, cNull.GetNull(LastName));
                _db.AddInParameter(oCommand, "@email", DbType.String, Email);
                _db.AddInParameter(oCommand, "@client_ip_address", DbType.String, ClientIPAddress);

                return _db.ExecuteReader(oCommand);
            }
        }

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
    }
}
