/*
 * Provides the athletics pages with their database reads and writes. Each method wraps one stored
 * procedure call through the shared _db object and passes the provider's SchoolId first, so every
 * call is scoped to one school. Reads come back as an IDataReader, a buffered DataSet or a single
 * DataRow, and writes run as non-query calls. Saving a schedule is the one multi-step path:
 * settings are written first, then the schedule with its XML payloads, and scores are stored only
 * when that save returns a positive schedule id. Team details are put together in memory by
 * merging two result sets into one row.
 */
using System;
using System.Data;
using System.Data.Common;

using quateBex.nBusObjInterfaces.nAttendance;
using quateBex.nBusObjInterfaces.nAthletics;
using quateBex.nDalInterfaces;

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProvider
    {
        #region Athletics 

        /// <summary>
        /// Writes one game location and its address fields in a single procedure call, sending the
        /// location's Id as given along with the school.
        /// </summary>
        public int AthleticLocationSave(IAthleticLocation location)
        {
            // Each command is created inside a using block, so it is disposed when the method
            // returns, including when the procedure throws.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_atl_location_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@location_id", DbType.Int32, location.Id);
                // The address id and opponent id are sent only when positive; at 0 or below the
                // parameter is left off the command entirely, so the procedure receives no value
                // for it.
                if (location.AddressId > 0)
                    _db.AddInParameter(cmd, "@address_id", DbType.Int32, location.AddressId);
                if (location.OpponentId > 0)
                    _db.AddInParameter(cmd, "@opponent_id", DbType.Int32, location.OpponentId);
                _db.AddInParameter(cmd, "@short_description", DbType.String, location.Name);
                _db.AddInParameter(cmd, "@directions", DbType.String, location.Directions);
                _db.AddInParameter(cmd, "@travel_time", DbType.String, location.TraveTime);
                _db.AddInParameter(cmd, "@line_one", DbType.String, location.AddressLine1);
                _db.AddInParameter(cmd, "@line_two", DbType.String, location.AddressLine2);
                _db.AddInParameter(cmd, "@line_three", DbType.String, location.AddressLine3);
                _db.AddInParameter(cmd, "@city", DbType.String, location.City);
                _db.AddInParameter(cmd, "@state", DbType.String, location.State);
                _db.AddInParameter(cmd, "@state_short", DbType.String, location.StateShort);
                _db.AddInParameter(cmd, "@country", DbType.String, location.Country);
                _db.AddInParameter(cmd, "@zip", DbType.String, location.Zip);
                _db.AddInParameter(cmd, "@province", DbType.String, location.Province);
                _db.AddInParameter(cmd, "@map_url", DbType.String, location.MapUrl);
                _db.ExecuteNonQuery(cmd);
                // The procedure's result is never read, so the method returns 0 whatever was
                // saved, and callers cannot learn a new location's id from it.
                return 0;
            }
        }

        /// <summary>
        /// Builds a team record from the first row of SectionInfoGet and adds three text columns
        /// copied from the first row of the team info procedure. Both result sets must contain at
        /// least one row, because Rows[0] throws IndexOutOfRangeException otherwise. The merged
        /// data set is handed back as a DataTableReader, and callers read the added columns by
        /// name.
        /// </summary>
        public IDataReader AthleticTeamGet(int loggedInUserId, int sectionId)
        {
            using (DataSet teamout = SectionInfoGet(loggedInUserId, sectionId, 2))
            {
                //Fix for using section_id in place of pk (As sp pd_sections_view does not return pk).
                if (sectionId != cNull.CheckNullInteger(teamout.Tables[0].Rows[0]["pk"]))
                    teamout.Tables[0].Rows[0]["pk"] = sectionId.ToString();

                // The info set is disposed as soon as its three values are copied, since only
                // teamout is returned.
                using (DataSet teaminfoout = AthleticTeamInfoGet(sectionId))
                {
                    // Columns.Add with only a name creates string columns, so the copied
                    // description, accolades and course description are held as text in the
                    // returned row.
                    teamout.Tables[0].Columns.Add("ac_section_description");
                    teamout.Tables[0].Columns.Add("accolades");
                    teamout.Tables[0].Columns.Add("course_description");
                    teamout.Tables[0].Rows[0]["ac_section_description"] = teaminfoout.Tables[0].Rows[0]["description"];
                    teamout.Tables[0].Rows[0]["accolades"] = teaminfoout.Tables[0].Rows[0]["accolades"];
                    teamout.Tables[0].Rows[0]["course_description"] = teaminfoout.Tables[0].Rows[0]["course_description"];
                }
                // CreateDataReader walks every table of teamout in order, so the merged first
                // table is read before any other tables the section query returned.
                return teamout.CreateDataReader();
            }
        }

        /// <summary>
        /// Returns the team info result for one section. AthleticTeamGet relies on its first table
        /// having description, accolades and course_description columns.
        /// </summary>
        private DataSet AthleticTeamInfoGet(int sectionId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_atl_team_info_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
                return _db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// Lists teams for a picker. Season and level are always sent as given, while the year
        /// label, sort order and gender pass through cNull.GetNull.
        /// </summary>
        public IDataReader AthleticTeamPickerGet(string school_year_label, string sortby, int season_id, int level_num, string gender)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.vAthTeamPicker"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, cNull.GetNull(school_year_label));
                _db.AddInParameter(cmd, "@sortby", DbType.String, cNull.GetNull(sortby));
                _db.AddInParameter(cmd, "@season_id", DbType.Int32, season_id);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, level_num);
                // A gender of "A" is turned into an empty string before cNull.GetNull, so the
                // procedure never receives "A"; any other value is sent unchanged.
                if (gender == "A")
                    gender = string.Empty;
                _db.AddInParameter(cmd, "@gender", DbType.String, cNull.GetNull(gender));
                return _db.ExecuteReader(cmd);
            }
        }

        public int AthleticTeamUpdate(IAthleticTeam team)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("pd_atl_team_info_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, team.Id);
                _db.AddInParameter(cmd, "@accolades", DbType.String, cNull.CheckNull(team.Accolades));
                _db.AddInParameter(cmd, "@description", DbType.String, cNull.CheckNull(team.Name));
                _db.ExecuteNonQuery(cmd);
                return team.Id.Value;
            }
        }

        /// <summary>
        /// Finds the section row for a team's sport level and duration. Only rows with
        /// offering_type 9 are kept, they are sorted by section_id descending, and the first one is
        /// returned. For example, matching sections 12 and 30 yield the row for 30; with no match
        /// the result is null, so callers must check for it.
        /// </summary>
        public DataRow AthleticTeamGetSection(IAthleticTeam team)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_offering_section_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@offering_id", DbType.Int32, team.SportLevelId);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, team.Duration.Id);
                // ExecuteDataSet buffers the rows, so they can be filtered with DataTable.Select
                // after the command has run.
                using (DataSet scheduleout = _db.ExecuteDataSet(cmd))
                {
                    DataRow[] rows = scheduleout.Tables[0].Select("offering_type=9", "section_id DESC");
                    return rows.Length > 0 ? rows[0] : null;
                }
            }
        }

        /// <summary>
        /// Loads one schedule item of a team as a buffered DataSet, keyed by both the team id and
        /// the schedule id.
        /// </summary>
        public DataSet AthleticScheduleItemGet(int teamId, int scheduleId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pb_atl_schedule_item_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@team_id", DbType.Int32, teamId);
                _db.AddInParameter(cmd, "@schedule_id", DbType.Int32, scheduleId);
                return _db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// Returns the scores of one schedule item. The caller owns the returned reader and must
        /// close it, since only the command is disposed here.
        /// </summary>
        public IDataReader AthleticScheduleScoresGet(int scheduleId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pb_atl_schedule_item_scores_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@schedule_id", DbType.Int32, scheduleId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Reads the schedule settings of one team; AthleticScheduleSave rewrites these settings
        /// through AthleticScheduleSettingsSave on every schedule save.
        /// </summary>
        public DataSet AthleticScheduleSettingsGet(int teamId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pb_atl_schedule_settings"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@team_id", DbType.Int32, teamId);
                return _db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// Returns a team's schedule for one user, filtered by the type mask and the date range.
        /// dateSort and both dates go through cNull.GetNull, while the mask, user id and lite flag
        /// are sent as given.
        /// </summary>
        public IDataReader AthleticScheduleGet(int teamId, int scheduleType, int dateSort, DateTime startDate, DateTime endDate, int userID, bool isLite)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ath_team_schedule_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@team_id", DbType.Int32, teamId);
                _db.AddInParameter(cmd, "@schedule_type_mask", DbType.Int32, scheduleType);
                _db.AddInParameter(cmd, "@date_sort", DbType.Int32, cNull.GetNull(dateSort));
                _db.AddInParameter(cmd, "@start_date", DbType.Date, cNull.GetNull(startDate));
                _db.AddInParameter(cmd, "@end_date", DbType.Date, cNull.GetNull(endDate));
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userID);
                _db.AddInParameter(cmd, "@athletics_lite", DbType.Boolean, isLite);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Lists the school's recent scores. Every filter except showScores passes through
        /// cNull.GetNull, and showScores is sent as a plain int.
        /// </summary>
        public IDataReader RecentScoresGet(string schoolYear, DateTime? startDate, DateTime? endDate, int? numberOfDays, int showScores)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.vAthRecentScores"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, cNull.GetNull(schoolYear));
                _db.AddInParameter(cmd, "@begin_school_year", DbType.Date, cNull.GetNull(startDate));
                _db.AddInParameter(cmd, "@end_school_year", DbType.Date, cNull.GetNull(endDate));
                _db.AddInParameter(cmd, "@numberofdays", DbType.Int32, cNull.GetNull(numberOfDays));
                _db.AddInParameter(cmd, "@show_scores", DbType.Int32, showScores);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Lists upcoming games using the same school-year label and date filters as
        /// RecentScoresGet, with the practice setting taken from showPractice.
        /// </summary>
        public IDataReader UpcomingGamesGet(int? numberOfDays, int? showPractice, string schoolYear, DateTime? startDate, DateTime? endDate)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.vAthUpcomingGames"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, cNull.GetNull(schoolYear));
                _db.AddInParameter(cmd, "@begin_school_year", DbType.Date, cNull.GetNull(startDate));
                _db.AddInParameter(cmd, "@end_school_year", DbType.Date, cNull.GetNull(endDate));
                _db.AddInParameter(cmd, "@numberofrows", DbType.Int32, cNull.GetNull(numberOfDays));
                _db.AddInParameter(cmd, "@include_practice", DbType.Int32, showPractice);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Lists schedule alerts. It takes an optional row count and an optional day count
        /// alongside the same school-year filters as the score and game listings.
        /// </summary>
        public IDataReader AthleticAlerts(int? numberOfDays, int? showPractice, int? numberofRows, string schoolYear, DateTime? startDate, DateTime? endDate)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.vAthSchedAlert"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, cNull.GetNull(schoolYear));
                _db.AddInParameter(cmd, "@begin_school_year", DbType.Date, cNull.GetNull(startDate));
                _db.AddInParameter(cmd, "@end_school_year", DbType.Date, cNull.GetNull(endDate));
                _db.AddInParameter(cmd, "@numberofrows", DbType.Int32, cNull.GetNull(numberofRows));
                _db.AddInParameter(cmd, "@number_of_days", DbType.Int32, cNull.GetNull(numberOfDays));
                _db.AddInParameter(cmd, "@include_practice", DbType.Int32, showPractice);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Stores the publish and notification choices for a section's game and practice schedules,
        /// together with the user making the change; the four bool flags are bound as Int32
        /// parameters.
        /// </summary>
        public void AthleticSchedulePublishSave(int sectionId, bool publishGameSchedule, bool sendGameNotif, bool publishPracticeSchedule, bool sendPracticeNotif, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.athletic_schedule_publish_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(cmd, "@publish_game_schedule", DbType.Int32, publishGameSchedule);
                _db.AddInParameter(cmd, "@send_game_notif", DbType.Int32, sendGameNotif);
                _db.AddInParameter(cmd, "@publish_practice_schedule", DbType.Int32, publishPracticeSchedule);
                _db.AddInParameter(cmd, "@send_practice_notif", DbType.Int32, sendPracticeNotif);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Saves a whole schedule in three ordered calls: settings, the full schedule, then scores.
        /// schedule.AthleticTeam must not be null, because both of the first two calls read its Id.
        /// </summary>
        public int AthleticScheduleSave(IAthleticSchedule schedule, int loggedInUserId)
        {
            int ret;
            // Settings are written before the schedule, with the manage type fixed at 0; a missing
            // team id is sent as 0 and a missing publish flag as false.
            AthleticScheduleSettingsSave(schedule.AthleticTeam.Id ?? 0, 0, schedule.PublishSchedule ?? false, loggedInUserId);
            ret = AthleticScheduleSaveFull(schedule, loggedInUserId);
            // Scores need the schedule id returned by the full save, so they are stored only when
            // that id is positive. For example, 57 stores WinLossXml under schedule 57, while 0
            // skips the scores.
            if (ret > 0)
                AthleticScheduleScoresSave(schedule, ret);
            return ret;
        }

        /// <summary>
        /// Writes a team's manage type and publish flag along with the modifying user;
        /// AthleticScheduleSave always calls it with manage type 0.
        /// </summary>
        public void AthleticScheduleSettingsSave(int teamId, int manageType, bool publish, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pb_atl_schedule_settings_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@team_id", DbType.Int32, teamId);
                _db.AddInParameter(cmd, "@manage_type", DbType.Int32, manageType);
                _db.AddInParameter(cmd, "@publish_schedule", DbType.Boolean, publish);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Saves one schedule item, sending its schedule, transportation and official data as XML
        /// strings and ScheduleId through cNull.GetNull, and returns the id the procedure yields as
        /// its scalar result.
        /// </summary>
        public int AthleticScheduleSaveFull(IAthleticSchedule schedule, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pb_atl_schedule_save_full"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@team_id", DbType.Int32, schedule.AthleticTeam.Id);
                _db.AddInParameter(cmd, "@schedule_id", DbType.Int32, cNull.GetNull(schedule.ScheduleId));
                _db.AddInParameter(cmd, "@schedule_xml", DbType.StringFixedLength, cNull.GetNull(schedule.ScheduleXml));
                _db.AddInParameter(cmd, "@trans_xml", DbType.StringFixedLength, cNull.GetNull(schedule.TransportationXml));
                _db.AddInParameter(cmd, "@official_xml", DbType.StringFixedLength, cNull.GetNull(schedule.OfficialXml));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // The scalar is cast directly to int, so the procedure must return an integer in
                // its first column; that number becomes the id AthleticScheduleSave uses for the
                // scores.
                return cNull.CheckNullInteger((int)_db.ExecuteScalar(cmd));
            }
        }

        /// <summary>
        /// Stores the win/loss results XML against a schedule id. In this code it is called only
        /// from AthleticScheduleSave, after the full save has returned a positive id.
        /// </summary>
        private void AthleticScheduleScoresSave(IAthleticSchedule schedule, int ret)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pb_atl_schedule_item_scores_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@schedule_id", DbType.Int32, ret);
                _db.AddInParameter(cmd, "@results_xml", DbType.StringFixedLength, cNull.GetNull(schedule.WinLossXml));
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Deletes one schedule item, identified by both the team id and the schedule id.
        /// </summary>
        public void AthleticScheduleDelete(int teamId, int scheduleId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pb_atl_schedule_item_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@team_id", DbType.Int32, teamId);
                _db.AddInParameter(cmd, "@schedule_id", DbType.Int32, scheduleId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Loads the transportation rows for one schedule item of a team as a buffered DataSet.
        /// </summary>
        public DataSet AthleticTransportationGet(int teamId, int scheduleId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pl_atl_schedule_item_transporation"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@team_id", DbType.Int32, teamId);
                _db.AddInParameter(cmd, "@schedule_id", DbType.Int32, scheduleId);
                return _db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// Loads the officials for one schedule item; only the school and the schedule id are sent.
        /// </summary>
        public DataSet AthleticOfficaialsGet(int scheduleId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pl_atl_schedule_item_official"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@schedule_id", DbType.Int32, scheduleId);
                return _db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// Reads one coach of a team by member id; the caller owns the returned reader and must
        /// close it.
        /// </summary>
        public IDataReader AthleticCoachGet(int teamId, int userId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pb_atl_coach_item_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@team_id", DbType.Int32, teamId);
                _db.AddInParameter(cmd, "@member_id", DbType.Int32, userId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Adds owners to the team's section. The single team id is sent as the section id list,
        /// the offering type is fixed at 9 (the same value AthleticTeamGetSection filters on), and
        /// the new owners come from groupXml rather than from the coach object. It returns coach.Id
        /// unchanged, not a value read from the database.
        /// </summary>
        public int AthleticCoachSave(IAthleticCoach coach, string groupXml, int loggedInUserId, string modifiedBy)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_group_owner_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@section_id_list", DbType.String, coach.TeamId.ToString());
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, (int)clEnum.cEnum.OfferingTypeEnum.Athletic);
                _db.AddInParameter(cmd, "@new_owners", DbType.Xml, groupXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@modified_by", DbType.String, modifiedBy);
                _db.ExecuteNonQuery(cmd);
                return coach.Id;
            }
        }

        /// <summary>
        /// Updates a coach's type, head flag, appointment text and bio for one team; CoachType is
        /// bound as Int16, and the method returns the coach id it was given.
        /// </summary>
        public int AthleticCoachUpdate(IAthleticCoach coach, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pb_atl_coach_item_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@team_id", DbType.Int32, coach.TeamId);
                _db.AddInParameter(cmd, "@member_id", DbType.Int32, coach.Id);
                _db.AddInParameter(cmd, "@coach_type", DbType.Int16, coach.CoachType);
                _db.AddInParameter(cmd, "@head", DbType.Boolean, coach.Head);
                _db.AddInParameter(cmd, "@appointed", DbType.String, coach.Appointed);
                _db.AddInParameter(cmd, "@bio", DbType.String, coach.Bio);
                _db.AddInParameter(cmd, "@modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
                return coach.Id;
            }
        }

        /// <summary>
        /// Removes a coach from a team through the faculty delete procedure, sending the team id as
        /// the section id.
        /// </summary>
        public void AthleticCoachDelete(IAthleticCoach coach,
            int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_faculty_item_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, coach.TeamId);
                _db.AddInParameter(cmd, "@member_id", DbType.Int32, coach.Id);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Reads one roster member of a team by member id; as with the other reader methods here,
        /// the caller owns the returned reader.
        /// </summary>
        public IDataReader AthleticRosterMemberGet(int teamId, int userId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pb_atl_roster_item_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@team_id", DbType.Int32, teamId);
                _db.AddInParameter(cmd, "@member_id", DbType.Int32, userId);
                return _db.ExecuteReader(cmd);
            }
        }

        #endregion Athletics
    }
}
