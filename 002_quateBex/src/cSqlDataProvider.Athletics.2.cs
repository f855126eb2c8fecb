/*
 * Reads and writes athletics data (game locations, teams, schedules with scores, transportation
 * and officials, coaches and roster members) by calling stored procedures through the shared _db
 * database object. Every method follows one pattern: build a stored-procedure command, bind
 * @school_id from SchoolId first so each call is limited to the current school, bind the caller's
 * values, then run it as a non-query, scalar, DataSet or reader. Reader-returning methods hand the
 * open reader to the caller, who must close it to release the connection. AthleticScheduleSave
 * chains three saves in a fixed order, and AthleticTeamGet merges two result sets into one
 * in-memory table before returning a reader over it.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nBusObjInterfaces.nAthletics;
using quateBex.nDalInterfaces;

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProvider, IDbDataProviderForAthletics
    {
        #region location

        /// <summary>
        /// Saves one location's description, travel details, address fields and map link in a
        /// single procedure call.
        /// </summary>
        public int AthleticLocationSave(IAthleticLocation location)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_atl_location_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@location_id", DbType.Int32, location.Id);
                // Address and opponent ids are bound only when positive, so for 0 or a negative id
                // the procedure gets no such parameter at all rather than a zero.
                if (location.AddressId > 0)
                {
                    _db.AddInParameter(dbCommand, "@address_id", DbType.Int32, location.AddressId);    
                }
                if (location.OpponentId > 0)
                {
                    _db.AddInParameter(dbCommand, "@opponent_id", DbType.Int32, location.OpponentId);
                }
                // The location's Name is what fills @short_description; the address lines and
                // other text fields are bound exactly as given, with no null handling here.
                _db.AddInParameter(dbCommand, "@short_description", DbType.String, location.Name);
                _db.AddInParameter(dbCommand, "@directions", DbType.String, location.Directions);
                _db.AddInParameter(dbCommand, "@travel_time", DbType.String, location.TraveTime);
                _db.AddInParameter(dbCommand, "@line_one", DbType.String, location.AddressLine1);
                _db.AddInParameter(dbCommand, "@line_two", DbType.String, location.AddressLine2);
                _db.AddInParameter(dbCommand, "@line_three", DbType.String, location.AddressLine3);
                _db.AddInParameter(dbCommand, "@city", DbType.String, location.City);
                _db.AddInParameter(dbCommand, "@state", DbType.String, location.State);
                _db.AddInParameter(dbCommand, "@state_short", DbType.String, location.StateShort);
                _db.AddInParameter(dbCommand, "@country", DbType.String, location.Country);
                _db.AddInParameter(dbCommand, "@zip", DbType.String, location.Zip);
                _db.AddInParameter(dbCommand, "@province", DbType.String, location.Province);
                _db.AddInParameter(dbCommand, "@map_url", DbType.String, location.MapUrl);
                _db.ExecuteNonQuery(dbCommand);
                // Always returns 0 whatever the procedure did; the saved location's id is not read
                // back.
                return 0;
            }
        }

        #endregion

        #region teams

        /// <summary>
        /// Builds one team record by taking the section row from SectionInfoGet and appending three
        /// descriptive columns from AthleticTeamInfoGet. Both result sets must contain at least one
        /// row, since Rows[0] throws IndexOutOfRangeException on an empty table.
        /// </summary>
        public IDataReader AthleticTeamGet(int loggedInUserId, int sectionId)
        {
            using (var ds = SectionInfoGet(loggedInUserId, sectionId, 2))
            {
                // Forces the returned pk to match the requested section. For example, asking for
                // section 42 when the first row's pk reads 17 rewrites pk to "42", so callers
                // always see the id they asked for.
                if (sectionId != cNull.CheckNullInteger(ds.Tables[0].Rows[0]["pk"]))
                {
                    ds.Tables[0].Rows[0]["pk"] = sectionId.ToString();
                }

                using (var ds1 = AthleticTeamInfoGet(sectionId))
                {
                    // The columns must be added before their values are assigned on the following
                    // lines, because DataRow indexing by name fails for columns the table doesn't
                    // have; Columns.Add with a name only creates string columns.
                    ds.Tables[0].Columns.Add("ac_section_description");
                    ds.Tables[0].Columns.Add("accolades");
                    ds.Tables[0].Columns.Add("course_description");
                    ds.Tables[0].Rows[0]["ac_section_description"] = ds1.Tables[0].Rows[0]["description"];
                    ds.Tables[0].Rows[0]["accolades"] = ds1.Tables[0].Rows[0]["accolades"];
                    ds.Tables[0].Rows[0]["course_description"] = ds1.Tables[0].Rows[0]["course_description"];
                }

                // The reader runs over the merged in-memory table, not over a live database query.
                return ds.CreateDataReader();
            }
        }

        /// <summary>
        /// Returns the description, accolades and course description for one section; within this
        /// document only AthleticTeamGet reads it, and only from its first row.
        /// </summary>
        private DataSet AthleticTeamInfoGet(int sectionId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_atl_team_info_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);
                return _db.ExecuteDataSet(dbCommand);
            }
        }

        /// <summary>
        /// Returns the team picker list filtered by school year, season, level and gender and
        /// ordered by sortby.
        /// </summary>
        public IDataReader AthleticTeamPickerGet(string school_year_label, string sortby, int season_id, int level_num, string gender)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.vAthTeamPicker"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, cNull.GetNull(school_year_label));
                _db.AddInParameter(dbCommand, "@sortby", DbType.String, cNull.GetNull(sortby));
                _db.AddInParameter(dbCommand, "@season_id", DbType.Int32, season_id);
                _db.AddInParameter(dbCommand, "@level_num", DbType.Int32, level_num);
                // Only the exact uppercase "A" is replaced; after replacement it is bound the same
                // way as an empty gender string.
                if (gender == "A")
                {
                    gender = string.Empty;
                }
                _db.AddInParameter(dbCommand, "@gender", DbType.String, cNull.GetNull(gender));
                return _db.ExecuteReader(dbCommand);
            }
        }

        public int AthleticTeamUpdate(IAthleticTeam team)
        {
            using (var dbCommand = _db.GetStoredProcCommand("pd_atl_team_info_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, team.Id);
                _db.AddInParameter(dbCommand, "@accolades", DbType.String, cNull.CheckNull(team.Accolades));
                _db.AddInParameter(dbCommand, "@description", DbType.String, cNull.CheckNull(team.Name));
                _db.ExecuteNonQuery(dbCommand);
                // team.Id is nullable, so Value throws InvalidOperationException when it has no
                // value; that happens only after the procedure has already run.
                return team.Id.Value;
            }
        }

        /// <summary>
        /// Finds the section row for a team from its sport level and duration, or returns null when
        /// none qualifies.
        /// </summary>
        public DataRow AthleticTeamGetSection(IAthleticTeam team)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_offering_section_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@offering_id", DbType.Int32, team.SportLevelId);
                _db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, team.Duration.Id);

                using (var ds = _db.ExecuteDataSet(dbCommand))
                {
                    // Keeps only rows with offering_type 9 and picks the one with the highest
                    // section_id. For example, qualifying rows with section_id 5 and 8 return the
                    // row for 8.
                    var rows = ds.Tables[0].Select("offering_type=9", "section_id DESC");
                    return rows.Length > 0 ? rows[0] : null;
                }
            }
        }

        #endregion

        #region athletic schedule item

        /// <summary>
        /// Returns the full DataSet for one schedule item of a team; how many tables it holds
        /// depends on the procedure.
        /// </summary>
        public DataSet AthleticScheduleItemGet(int teamId, int scheduleId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pb_atl_schedule_item_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@team_id", DbType.Int32, teamId);
                _db.AddInParameter(dbCommand, "@schedule_id", DbType.Int32, scheduleId);
                return _db.ExecuteDataSet(dbCommand);
            }
        }

        /// <summary>
        /// Returns the score rows for one schedule item, the same data AthleticScheduleScoresSave
        /// writes from its results XML.
        /// </summary>
        public IDataReader AthleticScheduleScoresGet(int scheduleId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pb_atl_schedule_item_scores_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@schedule_id", DbType.Int32, scheduleId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Returns a team's schedule settings, the values AthleticScheduleSettingsSave stores.
        /// </summary>
        public DataSet AthleticScheduleSettingsGet(int teamId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pb_atl_schedule_settings"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@team_id", DbType.Int32, teamId);
                return _db.ExecuteDataSet(dbCommand);
            }
        }

        /// <summary>
        /// Returns a team's schedule between two dates; scheduleType is bound as a mask, and isLite
        /// selects the procedure's lite mode.
        /// </summary>
        public IDataReader AthleticScheduleGet(int teamId, int scheduleType, int dateSort, DateTime startDate, DateTime endDate, int userID, bool isLite)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.ath_team_schedule_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@team_id", DbType.Int32, teamId);
                _db.AddInParameter(dbCommand, "@schedule_type_mask", DbType.Int32, scheduleType);
                // dateSort and both dates pass through cNull.GetNull, while teamId, the mask,
                // userID and isLite are bound as given.
                _db.AddInParameter(dbCommand, "@date_sort", DbType.Int32, cNull.GetNull(dateSort));
                _db.AddInParameter(dbCommand, "@start_date", DbType.Date, cNull.GetNull(startDate));
                _db.AddInParameter(dbCommand, "@end_date", DbType.Date, cNull.GetNull(endDate));
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userID);
                _db.AddInParameter(dbCommand, "@athletics_lite", DbType.Boolean, isLite);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Returns recent scores for the school, limited by school year label, date range and a day
        /// count; showScores is bound as an integer flag.
        /// </summary>
        public IDataReader RecentScoresGet(string schoolYear, DateTime? startDate, DateTime? endDate, int? numberOfDays, int showScores)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.vAthRecentScores"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, cNull.GetNull(schoolYear));
                _db.AddInParameter(dbCommand, "@begin_school_year", DbType.Date, cNull.GetNull(startDate));
                _db.AddInParameter(dbCommand, "@end_school_year", DbType.Date, cNull.GetNull(endDate));
                _db.AddInParameter(dbCommand, "@numberofdays", DbType.Int32, cNull.GetNull(numberOfDays));
                _db.AddInParameter(dbCommand, "@show_scores", DbType.Int32, showScores);

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Returns upcoming games for the school within the given school year and date range,
        /// optionally including practices.
        /// </summary>
        public IDataReader UpcomingGamesGet(int? numberOfDays, int? showPractice, string schoolYear, DateTime? startDate, DateTime? endDate)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.vAthUpcomingGames"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, cNull.GetNull(schoolYear));
                _db.AddInParameter(dbCommand, "@begin_school_year", DbType.Date, cNull.GetNull(startDate));
                _db.AddInParameter(dbCommand, "@end_school_year", DbType.Date, cNull.GetNull(endDate));
                // The numberOfDays argument fills @numberofrows; this procedure receives no
                // separate day-count parameter.
                _db.AddInParameter(dbCommand, "@numberofrows", DbType.Int32, cNull.GetNull(numberOfDays));
                _db.AddInParameter(dbCommand, "@include_practice", DbType.Int32, showPractice);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Returns schedule alerts; unlike UpcomingGamesGet it sends both a row limit and a day
        /// count, each possibly null.
        /// </summary>
        public IDataReader AthleticAlerts(int? numberOfDays, int? showPractice, int? numberofRows, string schoolYear, DateTime? startDate, DateTime? endDate)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.vAthSchedAlert"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, cNull.GetNull(schoolYear));
                _db.AddInParameter(dbCommand, "@begin_school_year", DbType.Date, cNull.GetNull(startDate));
                _db.AddInParameter(dbCommand, "@end_school_year", DbType.Date, cNull.GetNull(endDate));
                _db.AddInParameter(dbCommand, "@numberofrows", DbType.Int32, cNull.GetNull(numberofRows));
                _db.AddInParameter(dbCommand, "@number_of_days", DbType.Int32, cNull.GetNull(numberOfDays));
                _db.AddInParameter(dbCommand, "@include_practice", DbType.Int32, showPractice);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Stores a section's publish and notification choices for games and practices separately,
        /// along with the user who changed them.
        /// </summary>
        public void AthleticSchedulePublishSave(int sectionId, bool publishGameSchedule, bool sendGameNotif, bool publishPracticeSchedule, bool sendPracticeNotif, int loggedInUserId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.athletic_schedule_publish_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);
                // The four bool arguments are bound with DbType.Int32 rather than Boolean, so the
                // procedure receives them as integer flags.
                _db.AddInParameter(dbCommand, "@publish_game_schedule", DbType.Int32, publishGameSchedule);
                _db.AddInParameter(dbCommand, "@send_game_notif", DbType.Int32, sendGameNotif);
                _db.AddInParameter(dbCommand, "@publish_practice_schedule", DbType.Int32, publishPracticeSchedule);
                _db.AddInParameter(dbCommand, "@send_practice_notif", DbType.Int32, sendPracticeNotif);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #region save

        /// <summary>
        /// Saves a schedule in three steps: settings first, then the schedule with its
        /// transportation and officials, then scores against the id the second step returns.
        /// Returns that id, or a value of 0 or less when no schedule id came back.
        /// </summary>
        public int AthleticScheduleSave(IAthleticSchedule schedule, int loggedInUserId)
        {
            int ret;

            // Missing values fall back before the settings call: a null team id becomes 0 and a
            // null PublishSchedule becomes false. manageType is always 0 on this path.
            AthleticScheduleSettingsSave(schedule.AthleticTeam.Id ?? 0, 0, schedule.PublishSchedule ?? false, loggedInUserId);
            ret = AthleticScheduleSaveFull(schedule, loggedInUserId);

            // Scores are written only when a positive schedule id came back, because the scores
            // procedure keys its rows by that id.
            if (ret > 0)
            {
                AthleticScheduleScoresSave(schedule, ret);
            }

            return ret;
        }

        /// <summary>
        /// Upserts a team's schedule settings: manage type, publish flag and the modifying user.
        /// </summary>
        public void AthleticScheduleSettingsSave(int teamId, int manageType, bool publish, int loggedInUserId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pb_atl_schedule_settings_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@team_id", DbType.Int32, teamId);
                _db.AddInParameter(dbCommand, "@manage_type", DbType.Int32, manageType);
                _db.AddInParameter(dbCommand, "@publish_schedule", DbType.Boolean, publish);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Sends the schedule, transportation and official details as three XML strings in one call
        /// and returns the schedule id the procedure yields.
        /// </summary>
        public int AthleticScheduleSaveFull(IAthleticSchedule schedule, int loggedInUserId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pb_atl_schedule_save_full"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@team_id", DbType.Int32, schedule.AthleticTeam.Id);
                _db.AddInParameter(dbCommand, "@schedule_id", DbType.Int32, cNull.GetNull(schedule.ScheduleId));
                _db.AddInParameter(dbCommand, "@schedule_xml", DbType.StringFixedLength, cNull.GetNull(schedule.ScheduleXml));
                _db.AddInParameter(dbCommand, "@trans_xml", DbType.StringFixedLength, cNull.GetNull(schedule.TransportationXml));
                _db.AddInParameter(dbCommand, "@official_xml", DbType.StringFixedLength, cNull.GetNull(schedule.OfficialXml));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // ExecuteScalar reads the first column of the first row, which
                // cNull.CheckNullInteger turns into the int result.
                return cNull.CheckNullInteger(_db.ExecuteScalar(dbCommand));
            }
        }

        /// <summary>
        /// Writes the win/loss results XML for one schedule; ret is the schedule id returned by
        /// AthleticScheduleSaveFull, not a status code.
        /// </summary>
        private void AthleticScheduleScoresSave(IAthleticSchedule schedule, int ret)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pb_atl_schedule_item_scores_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@schedule_id", DbType.Int32, ret);
                _db.AddInParameter(dbCommand, "@results_xml", DbType.StringFixedLength, cNull.GetNull(schedule.WinLossXml));
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Deletes one schedule item; both the team and the schedule id are sent along with the
        /// school.
        /// </summary>
        public void AthleticScheduleDelete(int teamId, int scheduleId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pb_atl_schedule_item_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@team_id", DbType.Int32, teamId);
                _db.AddInParameter(dbCommand, "@schedule_id", DbType.Int32, scheduleId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion

        /// <summary>
        /// Returns transportation details for one schedule item of a team.
        /// </summary>
        public DataSet AthleticTransportationGet(int teamId, int scheduleId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pl_atl_schedule_item_transporation"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@team_id", DbType.Int32, teamId);
                _db.AddInParameter(dbCommand, "@schedule_id", DbType.Int32, scheduleId);
                return _db.ExecuteDataSet(dbCommand);
            }
        }

        /// <summary>
        /// Returns the officials assigned to one schedule item; unlike the transportation read, it
        /// takes no team id.
        /// </summary>
        public DataSet AthleticOfficaialsGet(int scheduleId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pl_atl_schedule_item_official"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@schedule_id", DbType.Int32, scheduleId);
                return _db.ExecuteDataSet(dbCommand);
            }
        }

        #endregion 

        #region coach

        public IDataReader AthleticCoachGet(int teamId, int userId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pb_atl_coach_item_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@team_id", DbType.Int32, teamId);
                _db.AddInParameter(dbCommand, "@member_id", DbType.Int32, userId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Assigns coaches by writing group owners: the team id is sent as a one-item section list
        /// and the new owners arrive as XML in groupXml, not from the coach object.
        /// </summary>
        public int AthleticCoachSave(IAthleticCoach coach, string groupXml, int loggedInUserId, string modifiedBy)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_group_owner_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id_list", DbType.String, coach.TeamId.ToString());
                // Offering type 9 is the same value AthleticTeamGetSection filters on, so owners
                // are written against the same kind of section that method returns.
                _db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, 9);
                _db.AddInParameter(dbCommand, "@new_owners", DbType.Xml, groupXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@modified_by", DbType.String, modifiedBy);
                _db.ExecuteNonQuery(dbCommand);

                // Returns the coach's own Id unchanged; nothing is read back from the procedure.
                return coach.Id;
            }
        }

        /// <summary>
        /// Updates one coach's team details: coach type, head flag, appointment text and bio.
        /// </summary>
        public int AthleticCoachUpdate(IAthleticCoach coach, int loggedInUserId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pb_atl_coach_item_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@team_id", DbType.Int32, coach.TeamId);
                _db.AddInParameter(dbCommand, "@member_id", DbType.Int32, coach.Id);
                // CoachType is bound as Int16, so its value must fit in a 16-bit integer.
                _db.AddInParameter(dbCommand, "@coach_type", DbType.Int16, coach.CoachType);
                _db.AddInParameter(dbCommand, "@head", DbType.Boolean, coach.Head);
                _db.AddInParameter(dbCommand, "@appointed", DbType.String, coach.Appointed);
                _db.AddInParameter(dbCommand, "@bio", DbType.String, coach.Bio);
                _db.AddInParameter(dbCommand, "@modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
                return coach.Id;
            }
        }

        public void AthleticCoachDelete(IAthleticCoach coach, int loggedInUserId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_faculty_item_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, coach.TeamId);
                _db.AddInParameter(dbCommand, "@member_id", DbType.Int32, coach.Id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion

        #region roster member

        public IDataReader AthleticRosterMemberGet(int teamId, int userId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pb_atl_roster_item_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@team_id", DbType.Int32, teamId);
                _db.AddInParameter(dbCommand, "@member_id", DbType.Int32, userId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        public int AthleticRosterMemberSave(IAthleticRosterMember member, int loggedInUserId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_roster_member_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, member.TeamId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@new_members", DbType.StringFixedLength, cNull.GetNull(member.MemberXml));
                _db.ExecuteNonQuery(dbCommand);
                // Returns member.Id as given; no id is read back from the procedure.
                return member.Id;
            }
        }

        #endregion
    }
}
