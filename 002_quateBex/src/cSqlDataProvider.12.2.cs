/*
 * Turns athletics roster, game and practice schedule, result, sport and team operations into
 * stored procedure calls through the shared Enterprise Library database object _db. Each method
 * builds a command and adds @school_id from SchoolId first, so every procedure works within the
 * current school. It then adds that operation's parameters and runs the command. Read methods hand
 * back an IDataReader or a DataSet. Write methods run ExecuteNonQuery and send the caller-supplied
 * logged-in user id as @last_modify_user_id. Optional values go through cNull.GetNull, and several
 * parameters are added only under a condition, so in those cases the procedure gets no value for
 * them at all.
 */
namespace quateBex
{
    using quateBex.nBusObjInterfaces.nAthletics;
    using quateBex.nBusObjInterfaces.nCommon;
    using quateBex.nBusObjInterfaces.nSchool;
    using quateBex.nDalInterfaces;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;

    public partial class cSqlDataProvider : IDbDataProvider, IDbDataProviderForAthletics, IDbDataProviderForAuthorization, IDbDataProviderForCalendar, IDbDataProviderForAddress, IDbDataProviderForEducation, IDbDataProviderForEmergencyContact, IDbDataProviderForMedia, IDbDataProviderForOccupation, IDbDataProviderForPhone, IDbDataProviderForRelationship, IDbDataProviderForRole, IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity, IDbDataProviderForUser, IDbDataProviderForVendor, IDbDataProviderForCM, IDbDataProviderForCMPhoto, IDbDataProviderForAudio, IDbDataProviderForVideo, IDbDataProviderForPoll, IDbDataProviderForTrivia, IDbDataProviderForListManager, IDbDataProviderForPushpage, IDbDataProviderForStyle, IDbDataProviderForUserFiles, IDbDataProviderForGroups, IDbDataProviderForNotification, IDbDataProviderForSearch, IDbDataProviderForAssignment, IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory, IDbDataProviderForMessagePodium, IDbDataProviderForMessage, IDbDataProviderForText, IDbDataProviderForNews, IDbDataProviderForEvents, IDbDataProviderForMobile, IDbDataProviderForSchedule, IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory, IDbDataProviderForAttendance, IDbDataProviderForLink, IDbDataProviderForDownload, IDbDataProviderForImpersonate, IDbDataProviderForWhConsole, IDbDataProviderForP3Engine, IDbDataProviderForGradeBook, IDbDataProviderForReport, IDbDataProviderForDV, IDbDataProviderForAssignmentType, IDbDataProviderForGrading, IDbDataProviderForDataDirect, IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric, IDbDataProviderForExpectations, IDbDataProviderForNewsComment, IDbDataProviderForTopic, IDbDataProviderForBroadcast, IDbDataProviderForOfficialNote, IDbDataProviderForWidget, IDbDataProviderForPageEngine, IDbDataProviderForDiscussion, IDbDataProviderForAdmissions, IDbDataProviderForRssReader, IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup, IDbDataProviderForOnlineApplication, IDbDataProviderForList, IDbDataProviderForFaq, IDbDataProviderForOffer, IDbDataProviderForContent, IDbDataProviderForFormContentType, IDbDataProviderForAffinity, IDbDataProviderForAnnualFund, IDbDataProviderForBusinessIndex, IDbDataProviderForSchool, IDbDataProviderForResourceBoard, IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam, IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile, IDbDataProviderForAssessnent, IDbDataProviderForEnrollmentContract, IDbDataProviderForAward, IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker, IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging, IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester, IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry, IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter, IDbDataProviderForGroupPageAccess, IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores, IDbDataProviderForInterests, IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting, IDbDataProviderForAdmProcessFile, IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue, IDbDataProviderForSchoolForm, IDbDataProviderForMedical, IDbDataProviderForTransferSchool
    {
        // Sends one roster entry for a team to the roster save procedure and returns the
        // procedure's rows as a reader. TeamId and Id are sent as they are. Position, accolades,
        // jersey, locker, height, weight and photos pass through cNull.GetNull, and the boolean
        // flags give cNull.NullBoolean as the second argument. The caller receives an open reader
        // and must dispose it.
        public IDataReader AthleticRosterSave(IAthleticRosterMember member, int loggedInUserId)
        {
            IDataReader reader;
            using (DbCommand command = this._db.GetStoredProcCommand("dbo.pb_atl_roster_item_save"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(command, "@team_id", DbType.Int32, member.TeamId);
                this._db.AddInParameter(command, "@member_id", DbType.Int32, member.Id);
                this._db.AddInParameter(command, "@position", DbType.String, cNull.GetNull(member.Position));
                this._db.AddInParameter(command, "@accolades", DbType.String, cNull.GetNull(member.Accolades));
                this._db.AddInParameter(command, "@jersey_num", DbType.Int32, cNull.GetNull(member.JerseyNumber));
                this._db.AddInParameter(command, "@locker_num", DbType.String, cNull.GetNull(member.LockerNumber));
                this._db.AddInParameter(command, "@locker_combo", DbType.String, cNull.GetNull(member.LockerCombination));
                this._db.AddInParameter(command, "@height", DbType.String, cNull.GetNull(member.Height));
                this._db.AddInParameter(command, "@publish_height", DbType.Boolean, cNull.GetNull(member.PublishHeight, cNull.NullBoolean));
                this._db.AddInParameter(command, "@weight", DbType.String, cNull.GetNull(member.Weight));
                this._db.AddInParameter(command, "@publish_weight", DbType.Boolean, cNull.GetNull(member.PublishWeight, cNull.NullBoolean));
                this._db.AddInParameter(command, "@returning_letter_ind", DbType.Boolean, cNull.GetNull(member.ReturningLetterInd, cNull.NullBoolean));
                this._db.AddInParameter(command, "@publish_name", DbType.Boolean, cNull.GetNull(member.PublishName, cNull.NullBoolean));
                this._db.AddInParameter(command, "@teamcaptain_ind", DbType.Boolean, cNull.GetNull(member.TeamCaptainInd, cNull.NullBoolean));
                this._db.AddInParameter(command, "@photos_xml", DbType.String, cNull.GetNull(member.PhotosXml));
                // The acting user is the loggedInUserId argument, not the roster member being
                // saved.
                this._db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // The reader is assigned inside the using block and returned after it, so only the
                // command is disposed here and the reader's lifetime belongs to the caller.
                reader = this._db.ExecuteReader(command);
            }
            return reader;
        }

        // Removes a member from a team by running the enrollment drop procedure. The member id
        // goes in as @student_id and the team id as @section_id, so the team is treated as a
        // section for this call. DurationId, the drop date and the ChangeSections and
        // SchedulingError flags are optional values sent through cNull.GetNull. Nothing is
        // returned, and a failure surfaces as an exception from ExecuteNonQuery.
        public void AthleticRosterMemberDelete(IAthleticRosterMember member, int loggedInUserId)
        {
            using (DbCommand command = this._db.GetStoredProcCommand("dbo.gr_ac_enrollment_drop"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(command, "@student_id", DbType.Int32, member.Id);
                this._db.AddInParameter(command, "@duration_id", DbType.Int32, cNull.GetNull(member.DurationId, cNull.NullInteger));
                // @offering_id is always 0 here, so the team is identified only through
                // @section_id.
                this._db.AddInParameter(command, "@offering_id", DbType.Int32, 0);
                this._db.AddInParameter(command, "@section_id", DbType.Int32, member.TeamId);
                // DBNull.Value is the null marker for the drop date. The parameter is typed
                // DbType.Date, so only the calendar date of DropChangeDate is meant to reach the
                // procedure.
                this._db.AddInParameter(command, "@end_date", DbType.Date, cNull.GetNull(member.DropChangeDate, DBNull.Value));
                this._db.AddInParameter(command, "@changed_sections", DbType.Boolean, cNull.GetNull(member.ChangeSections, cNull.NullBoolean));
                // No comment is ever supplied by this call, so @comment is always database null.
                this._db.AddInParameter(command, "@comment", DbType.StringFixedLength, DBNull.Value);
                this._db.AddInParameter(command, "@schedule_error", DbType.Boolean, cNull.GetNull(member.SchedulingError, cNull.NullBoolean));
                this._db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                this._db.ExecuteNonQuery(command);
            }
        }


        // Returns a reader over the duration rows for a team, using the same team-as-section
        // mapping as AthleticRosterMemberDelete. The caller must dispose the reader.
        public IDataReader AthleticRosterMemberGetTeamDuration(int teamId)
        {
            using (DbCommand command = this._db.GetStoredProcCommand("dbo.pd_section_duration"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(command, "@section_id", DbType.Int32, teamId);
                return this._db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// Athletics the game schedule save.
        /// </summary>
        /// <param name="gameSchedule">The game schedule.</param>
        /// <param name="loggedInUserId">The logged in user id.</param>        
        public void AthleticGameScheduleSave(IAthleticGameSchedule gameSchedule, string opponentXML, string transportationXML, int loggedInUserId)
        {
            // Creates or updates one game schedule entry in a single call. Opponents and
            // transportation arrive as XML strings built by the caller and are sent as DbType.Xml
            // beside the scalar fields of gameSchedule. ScheduleType, CancelType, HomeAwayType and
            // LocationInd are sent as Int32 values.
            using (DbCommand command = this._db.GetStoredProcCommand("dbo.athletic_schedule_save"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(command, "@schedule_id", DbType.Int32, gameSchedule.ScheduleId);
                this._db.AddInParameter(command, "@section_id", DbType.Int32, gameSchedule.SectionId);
                this._db.AddInParameter(command, "@schedule_type", DbType.Int32, gameSchedule.ScheduleType);
                this._db.AddInParameter(command, "@schedule_title", DbType.String, cNull.GetNull(gameSchedule.Title));
                this._db.AddInParameter(command, "@schedule_date", DbType.DateTime, gameSchedule.Gamedate);
                this._db.AddInParameter(command, "@cancelled_ind", DbType.Int32, gameSchedule.CancelType);
                this._db.AddInParameter(command, "@home_away", DbType.Int32, gameSchedule.HomeAwayType);
                this._db.AddInParameter(command, "@location_id", DbType.Int32, gameSchedule.LocationId);
                this._db.AddInParameter(command, "@location_ind", DbType.Int32, gameSchedule.LocationInd);
                this._db.AddInParameter(command, "@transportation_xml", DbType.Xml, cNull.GetNull(transportationXML));
                // A time of day is added only when its hours or minutes are nonzero, so a TimeSpan
                // of 00:00 means not set and the parameter is left off. For example, a
                // DismissalTime of 14:45 has Hours 14, so today's date plus 14:45 is sent. A value
                // of 00:00 or 00:00:30 sends nothing, and so does a negative span.
                if (gameSchedule.DismissalTime.Hours > 0 || gameSchedule.DismissalTime.Minutes > 0)
                {
                    // DateTime.Today is added only to turn the TimeSpan into a DateTime value. The
                    // parameter is typed DbType.Time, so the time of day is what the procedure
                    // receives.
                    this._db.AddInParameter(command, "@dismissal_time", DbType.Time, DateTime.Today.Add(gameSchedule.DismissalTime));
                }

                // Departure time follows the same rule: 00:00 leaves @departure_time off the
                // command.
                if (gameSchedule.DepartureTime.Hours > 0 || gameSchedule.DepartureTime.Minutes > 0)
                {
                    this._db.AddInParameter(command, "@departure_time", DbType.Time, DateTime.Today.Add(gameSchedule.DepartureTime));
                }

                this._db.AddInParameter(command, "@departure_note", DbType.String, cNull.GetNull(gameSchedule.DepartureNote));
                // Pickup time follows the same rule: 00:00 leaves @pick_up_time off the command.
                if (gameSchedule.PickupTime.Hours > 0 || gameSchedule.PickupTime.Minutes > 0)
                {
                    this._db.AddInParameter(command, "@pick_up_time", DbType.Time, DateTime.Today.Add(gameSchedule.PickupTime));
                }

                this._db.AddInParameter(command, "@pick_up_note", DbType.String, cNull.GetNull(gameSchedule.PickupNote));
                // Each game-type flag goes through cNull.GetNull on its own, so any combination of
                // league, scrimmage, tournament, invitational and playoff can be sent.
                this._db.AddInParameter(command, "@league_ind", DbType.Boolean, cNull.GetNull(gameSchedule.LeagueInd));
                this._db.AddInParameter(command, "@scrimmage_ind", DbType.Boolean, cNull.GetNull(gameSchedule.ScrimmageInd));
                this._db.AddInParameter(command, "@tournament_ind", DbType.Boolean, cNull.GetNull(gameSchedule.TournamentInd));
                this._db.AddInParameter(command, "@invitational_ind", DbType.Boolean, cNull.GetNull(gameSchedule.InvitationalInd));
                this._db.AddInParameter(command, "@playoff_ind", DbType.Boolean, cNull.GetNull(gameSchedule.PlayoffInd));
                this._db.AddInParameter(command, "@opponent_xml", DbType.Xml, cNull.GetNull(opponentXML));
                this._db.AddInParameter(command, "@additional_notes", DbType.String, cNull.GetNull(gameSchedule.AdditionalNotes));
                this._db.AddInParameter(command, "@news_id", DbType.Int32, cNull.GetNull(gameSchedule.NewsId));
                // SendNotification and ClearReschedule are not wrapped in cNull.GetNull like the
                // flags above, so these two are always sent as plain booleans.
                this._db.AddInParameter(command, "@send_notif", DbType.Boolean, gameSchedule.SendNotification);
                this._db.AddInParameter(command, "@clear_reschedule", DbType.Boolean, gameSchedule.ClearReschedule);
                this._db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                this._db.ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Athletics the game schedule get.
        /// </summary>
        /// <param name="scheduleId">The schedule id.</param>
        /// <returns></returns>
        public DataSet AthleticGameScheduleGet(int scheduleId)
        {
            // Returns every result set the view procedure produces for the schedule as one
            // DataSet. The data is loaded in full before the command is disposed, so unlike the
            // reader methods here the caller has no open reader to close.
            using (DbCommand command = this._db.GetStoredProcCommand("dbo.athletic_schedule_item_view"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(command, "@schedule_id", DbType.Int32, scheduleId);
                return this._db.ExecuteDataSet(command);
            }
        }

        /// <summary>
        /// Athletics the game schedule delete.
        /// </summary>
        /// <param name="scheduleId">The schedule id.</param>
        public void AthleticGameScheduleDelete(int scheduleId)
        {
            // Deletes the schedule entry by id within the current school. Unlike the other write
            // calls here, it sends no user id.
            using (DbCommand command = this._db.GetStoredProcCommand("dbo.athletic_schedule_delete"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(command, "@schedule_id", DbType.Int32, scheduleId);
                this._db.ExecuteNonQuery(command);
            }
        }

        // Asks the validation procedure to check a proposed game slot for a team against its date,
        // location and transportation list, and returns the findings as a reader for the caller to
        // inspect. Nothing is saved here; saving is the separate AthleticGameScheduleSave call.
        public IDataReader AthleticScheduleValidate(int sectionId, DateTime scheduleDate, int locationId, int locationInd, string transportationList, int scheduleId, bool dragAndDrop)
        {
            using (DbCommand command = this._db.GetStoredProcCommand("dbo.athletic_schedule_validation"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(command, "@section_id", DbType.Int32, sectionId);
                this._db.AddInParameter(command, "@schedule_date", DbType.DateTime, scheduleDate);
                this._db.AddInParameter(command, "@location_id", DbType.Int32, locationId);
                this._db.AddInParameter(command, "@location_ind", DbType.Int32, locationInd);
                this._db.AddInParameter(command, "@transportation_list", DbType.Xml, cNull.GetNull(transportationList));

                // @ath_schedule_id is sent only for a positive scheduleId. With 0 or a negative
                // id, the parameter is left off and the check runs without reference to an
                // existing entry.
                if (scheduleId > 0)
                {
                    this._db.AddInParameter(command, "@ath_schedule_id", DbType.Int32, scheduleId);
                }
                // dragAndDrop is always sent, including when false.
                this._db.AddInParameter(command, "@drag_and_drop", DbType.Boolean, dragAndDrop);
                return this._db.ExecuteReader(command);
            }
        }

        // Moves an existing game to newDate through a dedicated item save procedure. Only the
        // date, the notification flag and the reschedule flag are sent, so the rest of the
        // schedule does not need to be resent as it does in AthleticGameScheduleSave.
        public void AthleticScheduleDateChange(int scheduleId, DateTime newDate, bool sendNotification, bool reschedule, int loggedInUserId)
        {
            using (DbCommand command = this._db.GetStoredProcCommand("dbo.athletic_schedule_item_save"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(command, "@schedule_id", DbType.Int32, scheduleId);
                this._db.AddInParameter(command, "@schedule_date", DbType.DateTime, newDate);
                this._db.AddInParameter(command, "@send_notif", DbType.Boolean, sendNotification);
                this._db.AddInParameter(command, "@reschedule_ind", DbType.Boolean, reschedule);
                this._db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                this._db.ExecuteNonQuery(command);
            }
        }

        // The practice counterpart of AthleticScheduleDateChange. It takes a start and an end
        // DateTime instead of a single date, and it has no reschedule flag.
        public void AthleticPracticeDateChange(int practiceId, DateTime dateStart, DateTime dateEnd, bool sendNotification, int loggedInUserId)
        {
            using (DbCommand command = this._db.GetStoredProcCommand("dbo.athletic_practice_item_save"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(command, "@practice_schedule_id", DbType.Int32, practiceId);
                this._db.AddInParameter(command, "@practice_date_start", DbType.DateTime, dateStart);
                this._db.AddInParameter(command, "@practice_date_end", DbType.DateTime, dateEnd);
                this._db.AddInParameter(command, "@send_notif", DbType.Boolean, sendNotification);
                this._db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                this._db.ExecuteNonQuery(command);
            }
        }

        // Saves results for one scheduled event. The results come in as an XML string, and
        // scheduleType is sent with the schedule id. Unlike the optional XML elsewhere here,
        // resultsXml is passed without cNull.GetNull.
        public void AthleticResultsSave(int scheduleId, string resultsXml, int loggedInUserId, bool sendNotification, int scheduleType)
        {
            using (DbCommand command = this._db.GetStoredProcCommand("dbo.ath_team_schedule_opponents_save"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(command, "@ath_schedule_id", DbType.Int32, scheduleId);
                this._db.AddInParameter(command, "@schedule_type", DbType.Int32, scheduleType);
                this._db.AddInParameter(command, "@results_xml", DbType.Xml, resultsXml);
                this._db.AddInParameter(command, "@send_notif", DbType.Boolean, sendNotification);
                this._db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                this._db.ExecuteNonQuery(command);
            }
        }        

        // Checks proposed practice times for a team and returns the findings as a reader.
        // scheduleXML carries the proposed times. practiceId, updateStart and updateEnd reach the
        // procedure only in the cases gated below.
        public IDataReader AthleticPracticeScheduleValidation(int teamId, bool excludeGameDates, string scheduleXML, int practiceId,
            DateTime updateStart, DateTime updateEnd, bool dragAndDrop, bool bulkInsert)
        {
            using (DbCommand command = this._db.GetStoredProcCommand("dbo.athletic_practice_schedule_validation"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(command, "@section_id", DbType.Int32, teamId);
                this._db.AddInParameter(command, "@schedule_xml", DbType.Xml, scheduleXML);
                // A positive practiceId is sent as @practice_schedule_id. Zero or a negative value
                // leaves the parameter off.
                if (practiceId > 0)
                {
                    this._db.AddInParameter(command, "@practice_schedule_id", DbType.Int32, practiceId);
                }
                this._db.AddInParameter(command, "@exclude_game_dates", DbType.Boolean, excludeGameDates);
                // updateStart and updateEnd are sent only when dragAndDrop is true; otherwise they
                // are not sent even if the caller set them.
                if (dragAndDrop)
                {
                    this._db.AddInParameter(command, "@practice_start_datetime", DbType.DateTime, updateStart);
                    this._db.AddInParameter(command, "@practice_end_datetime", DbType.DateTime, updateEnd);
                }
                this._db.AddInParameter(command, "@drag_and_drop", DbType.Boolean, dragAndDrop);
                // dragAndDrop and bulkInsert are sent as separate booleans on every call, so a
                // caller may set either, both or neither.
                this._db.AddInParameter(command, "@bulk_insert", DbType.Boolean, bulkInsert);
                return this._db.ExecuteReader(command);
            }
        }

        // Saves the practices described by scheduleXML under practiceId in one call and returns
        // the procedure's rows as a reader, which the caller must dispose.
        public IDataReader AthleticPracticeBulkSave(int practiceId, string scheduleXML, int loggedInUserId)
        {
            using (DbCommand command = this._db.GetStoredProcCommand("dbo.pb_atl_practice_schedule_item_save"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(command, "@practice_id", DbType.Int32, practiceId);
                this._db.AddInParameter(command, "@schedule_xml", DbType.Xml, scheduleXML);
                this._db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                return this._db.ExecuteReader(command);
            }
        }

        // Deletes a practice, sending the team id and the acting user together with the practice
        // id.
        public void AthleticPracticeDelete(int practiceId, int teamId, int loggedInUserId)
        {
            using (DbCommand command = this._db.GetStoredProcCommand("dbo.pb_atl_practice_schedule_item_delete"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(command, "@practice_id", DbType.Int32, practiceId);
                this._db.AddInParameter(command, "@team_id", DbType.Int32, teamId);
                this._db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                this._db.ExecuteNonQuery(command);
            }
        }

        // Reads one practice, keyed by both the practice id and the team id, and returns a reader
        // the caller must dispose.
        public IDataReader AthleticPracticeGet(int practiceId, int teamId)
        {
            using (DbCommand command = this._db.GetStoredProcCommand("dbo.pb_atl_practice_schedule_item_view"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(command, "@team_id", DbType.Int32, teamId);
                this._db.AddInParameter(command, "@practice_id", DbType.Int32, practiceId);
                return this._db.ExecuteReader(command);
            }
        }

        // Reads calendar entries from startDate for the given user and sport levels.
        // scheduleDuration and the optional endDate are both sent, with a null endDate and
        // sportLevelXML going through cNull.GetNull. How the two range values combine is up to the
        // procedure.
        public IDataReader AthleticCalendarGet(DateTime startDate, int scheduleDuration, int userId, string sportLevelXML, DateTime? endDate)
        {
            using (DbCommand command = this._db.GetStoredProcCommand("dbo.athletic_schedule_by_date"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(command, "@start_date", DbType.DateTime, startDate);
                this._db.AddInParameter(command, "@schedule_duration", DbType.Int32, scheduleDuration);
                this._db.AddInParameter(command, "@user_id", DbType.Int32, userId);
                this._db.AddInParameter(command, "@sport_levels", DbType.Xml, cNull.GetNull(sportLevelXML));
                this._db.AddInParameter(command, "@end_date", DbType.DateTime, cNull.GetNull(endDate));
                return this._db.ExecuteReader(command);
            }
        }

        // Loads one sport as a DataSet. The sport id is sent as @department_id, and SportDelete
        // and SportSave address sports the same way.
        public DataSet SportGet(int departmentId)
        {
            using (DbCommand command = this._db.GetStoredProcCommand("dbo.pd_department_prep"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(command, "@department_id", DbType.Int32, departmentId);
                return this._db.ExecuteDataSet(command);
            }
        }

        // Deletes a sport, sending SportId as the department id and loggedInUser as the acting
        // user.
        public int SportDelete(int loggedInUser, ISport sport)
        {
            using (DbCommand command = this._db.GetStoredProcCommand("dbo.pd_department_delete"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(command, "@department_id", DbType.Int32, sport.SportId);
                this._db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUser);
                this._db.ExecuteNonQuery(command);

                // Always returns 0. A failed delete surfaces as an exception from ExecuteNonQuery,
                // not through this value.
                return 0;
            }
        }

        // Creates or updates a sport through the department save procedure. Every sport is marked
        // non-academic and given the athletics offering type, along with its season, level list
        // and publish and inactive flags. The method returns 0.
        public int SportSave(int loggedInUser, ISport sport)
        {
            using (DbCommand command = this._db.GetStoredProcCommand("dbo.department_save"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(command, "@department_id", DbType.Int32, sport.SportId);
                this._db.AddInParameter(command, "@short_description", DbType.String, sport.SportName);
                // @academic_ind is fixed to false (0) for every sport saved here.
                this._db.AddInParameter(command, "@academic_ind", DbType.Boolean, 0);
                this._db.AddInParameter(command, "@greeting", DbType.String, sport.Greeting);

                // @sort_order is added only when SortOrder has a value, so a null sort order
                // leaves the parameter off.
                if (sport.SortOrder.HasValue)
                {
                    this._db.AddInParameter(command, "@sort_order", DbType.Int32, sport.SortOrder);
                }
                this._db.AddInParameter(command, "@inactive", DbType.Boolean, sport.Inactive);
                this._db.AddInParameter(command, "@publish_ind", DbType.Boolean, sport.PublishInd);
                // The sport's level list is sent as XML under @level_num.
                this._db.AddInParameter(command, "@level_num", DbType.Xml, sport.LevelListXml);
                this._db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUser);
                // The enum is cast to int so the procedure receives the numeric athletics offering
                // type.
                this._db.AddInParameter(command, "@offering_type", DbType.Int32, (int)OFFERINGTYPE.Athletics);
                this._db.AddInParameter(command, "@season_id", DbType.Int32, sport.SeasonId);

                this._db.ExecuteNonQuery(command);
                return 0;
            }
        }
        // Reads a team and returns a reader the caller must dispose. Here the team id is sent as
        // @offering_id, whereas the roster methods send a team id as @team_id or @section_id.
        public IDataReader TeamGet(int teamId)
        {
            using (DbCommand command = this._db.GetStoredProcCommand("dbo.team_get"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(command, "@offering_id", DbType.Int32, teamId);
                return this._db.ExecuteReader(command);
            }
        }
    }
}
