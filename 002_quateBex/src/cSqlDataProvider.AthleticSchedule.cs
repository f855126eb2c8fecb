/*
 * Turns athletics requests into single stored-procedure calls on the Enterprise Library Database
 * held in _db, each scoped by passing SchoolId as @school_id. Every method follows the same path:
 * build a DbCommand for one procedure, copy values from the business object or arguments into
 * named parameters, run it once, and dispose the command when the using block ends. Methods that
 * return IDataReader hand an open reader to the caller, who then owns it and must close it to free
 * its connection. Methods that return DataSet hand back data that is already fully loaded. Apart
 * from _db and SchoolId, the methods share no state, so none depends on another having run first.
 */
using System;
using System.Data;
using System.Xml;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAthletics;
using quateBex.nBusObjInterfaces.nIntegration;
using quateBex.nBusObjInterfaces.nSchool;
using quateBex.nDalInterfaces;
using quateBex.nProvider;
using quateBex.nBusObjInterfaces.nDirectory;
using quateBex.nBusObjInterfaces.nMessage;
using quateBex.nBusObjInterfaces.nPortal;
using quateBex.nBusObjInterfaces.nPushpage;
using quateBex.nBusObjInterfaces.nSchedule;
using quateBex.nBusObjInterfaces.nEmergencyBulletin;
using quateBex.nBusObjInterfaces.nGradeBook;
using quateBex.nBusObjInterfaces.nMedia;
using quateBex.nBusObjInterfaces.nMobile;
using quateBex.nBusObjInterfaces.nP3Engine;
using quateBex.nBusObjInterfaces.nConduct;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nBusObjInterfaces.nFilterableView;
using quateBex.nBusObjInterfaces.nGoogleApi;
using quateBex.nBusObjInterfaces.nLti;
using quateBex.nBusObjInterfaces.nMonitorTeam;
using ISport = quateBex.nBusObjInterfaces.nSchool.ISport;

namespace quateBex
{
    public partial class cSqlDataProvider : cSqlDataProviderBase,
        IDbDataProvider, IDbDataProviderForAthletics, IDbDataProviderForAuthorization, IDbDataProviderForCalendar,
        IDbDataProviderForAddress, IDbDataProviderForEducation, IDbDataProviderForEmergencyContact, IDbDataProviderForMedia,
        IDbDataProviderForOccupation, IDbDataProviderForPhone, IDbDataProviderForRelationship, IDbDataProviderForRole,
        IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity, IDbDataProviderForUser, IDbDataProviderForVendor,
        IDbDataProviderForCM, IDbDataProviderForCMPhoto, IDbDataProviderForAudio, IDbDataProviderForVideo,
        IDbDataProviderForPoll, IDbDataProviderForTrivia, IDbDataProviderForListManager, IDbDataProviderForPushpage,
        IDbDataProviderForStyle, IDbDataProviderForUserFiles, IDbDataProviderForGroups, IDbDataProviderForNotification,
        IDbDataProviderForSearch, IDbDataProviderForAssignment, IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory,
        IDbDataProviderForMessagePodium, IDbDataProviderForMessage, IDbDataProviderForText, IDbDataProviderForNews,
        IDbDataProviderForEvents, IDbDataProviderForMobile, IDbDataProviderForSchedule, IDbDataProviderForAnnouncement,
        IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory, IDbDataProviderForAttendance, IDbDataProviderForLink,
        IDbDataProviderForDownload, IDbDataProviderForImpersonate, IDbDataProviderForWhConsole, IDbDataProviderForP3Engine,
        IDbDataProviderForGradeBook, IDbDataProviderForReport, IDbDataProviderForDV, IDbDataProviderForAssignmentType,
        IDbDataProviderForGrading, IDbDataProviderForDataDirect, IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric, IDbDataProviderForExpectations, IDbDataProviderForNewsComment, IDbDataProviderForTopic, IDbDataProviderForBroadcast, IDbDataProviderForOfficialNote, IDbDataProviderForWidget, IDbDataProviderForPageEngine, IDbDataProviderForDiscussion, IDbDataProviderForAdmissions, IDbDataProviderForRssReader, IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup, IDbDataProviderForOnlineApplication, IDbDataProviderForList, IDbDataProviderForFaq, IDbDataProviderForOffer, IDbDataProviderForContent, IDbDataProviderForFormContentType, IDbDataProviderForAffinity, IDbDataProviderForAnnualFund, IDbDataProviderForBusinessIndex, IDbDataProviderForSchool, IDbDataProviderForResourceBoard, IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam, IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile, IDbDataProviderForAssessment, IDbDataProviderForEnrollmentContract, IDbDataProviderForAward, IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker, IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging, IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester, IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry, IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter, IDbDataProviderForGroupPageAccess, IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores, IDbDataProviderForInterests, IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting, IDbDataProviderForAdmProcessFile, IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue, IDbDataProviderForSchoolForm, IDbDataProviderForMedical, IDbDataProviderForTransferSchool, IDbDataProviderForGoogleApi, IDbDataProviderForPersonnelTypes, IDbDataProviderForRegister, IDbDataProviderForDorm, IDbDataProviderForFinancials, IDbDataProviderForPaymentServices, IDbDataProviderForCustomFields, IDbDataProviderForLti, IDbDataProviderForConduct, IDbDataProviderForFilterableViews, IDbDataProviderForAdvisory, IDbDataProviderForConnectRE, IDbDataProviderForBackgroundJobs, IDbDataProviderForAdmProfileSettings, IDbDataProviderForSmartTuition, IDbDataProviderForSsatb
    {

        #region Interface Implementation IDbDataProviderForAthletics

        #region Roster
        // Sends the member's team and roster payload in one call and returns member.Id exactly as
        // it came in; nothing the procedure produces is read back, so if member.Id is 0 the method
        // returns 0 whatever rows the procedure writes.
        public Int32 AthleticRosterMemberSave(
            IAthleticRosterMember member, Int32 loggedInUserId)
        {

            using (DbCommand dbCommand =
                        _db.GetStoredProcCommand("dbo.pd_roster_member_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id",
                                   DbType.Int32, SchoolId);
                // member.TeamId is sent as @section_id; the delete and duration calls below map
                // TeamId to @section_id the same way, so the roster calls address a team as a
                // section.
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, member.TeamId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // MemberXml is the only member data this call sends; it goes through cNull.GetNull
                // and is typed as a fixed-length string, not DbType.Xml as the schedule methods'
                // XML parameters are.
                _db.AddInParameter(dbCommand, "@new_members", DbType.StringFixedLength, cNull.GetNull(member.MemberXml));
                _db.ExecuteNonQuery(dbCommand);
                return member.Id;
            }
        }

        // Saves one player's roster details (position, accolades, jersey, locker, height, weight,
        // publish flags, captain flag, photos) for member.Id on member.TeamId and returns the
        // procedure's rows as an open reader. Disposing the command here does not close that
        // reader, so the caller must read it and dispose it to release the connection.
        public IDataReader AthleticRosterSave(IAthleticRosterMember member, Int32 loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pb_atl_roster_item_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@team_id", DbType.Int32, member.TeamId);
                _db.AddInParameter(dbCommand, "@member_id", DbType.Int32, member.Id);
                _db.AddInParameter(dbCommand, "@position", DbType.String, cNull.GetNull(member.Position));
                _db.AddInParameter(dbCommand, "@accolades", DbType.String, cNull.GetNull(member.Accolades));
                // The jersey value is sent as Int32 while the locker number and combination are
                // sent as strings, so a locker value such as "12B" can be passed but the jersey
                // value must convert to an integer when the command runs.
                _db.AddInParameter(dbCommand, "@jersey_num", DbType.Int32, cNull.GetNull(member.JerseyNumber));
                _db.AddInParameter(dbCommand, "@locker_num", DbType.String, cNull.GetNull(member.LockerNumber));
                _db.AddInParameter(dbCommand, "@locker_combo", DbType.String, cNull.GetNull(member.LockerCombination));
                _db.AddInParameter(dbCommand, "@height", DbType.String, cNull.GetNull(member.Height));
                // Each optional boolean flag goes through the two-argument cNull.GetNull with
                // cNull.NullBoolean as its second argument, the same pattern the delete call uses
                // for its flags.
                _db.AddInParameter(dbCommand, "@publish_height", DbType.Boolean, cNull.GetNull(member.PublishHeight, cNull.NullBoolean));
                _db.AddInParameter(dbCommand, "@weight", DbType.String, cNull.GetNull(member.Weight));
                _db.AddInParameter(dbCommand, "@publish_weight", DbType.Boolean, cNull.GetNull(member.PublishWeight, cNull.NullBoolean));
                _db.AddInParameter(dbCommand, "@returning_letter_ind", DbType.Boolean, cNull.GetNull(member.ReturningLetterInd, cNull.NullBoolean));
                _db.AddInParameter(dbCommand, "@publish_name", DbType.Boolean, cNull.GetNull(member.PublishName, cNull.NullBoolean));
                _db.AddInParameter(dbCommand, "@teamcaptain_ind", DbType.Boolean, cNull.GetNull(member.TeamCaptainInd, cNull.NullBoolean));
                _db.AddInParameter(dbCommand, "@photos_xml", DbType.String, cNull.GetNull(member.PhotosXml));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Removes a player from a team by running the enrollment-drop procedure with member.Id as
        // @student_id and member.TeamId as @section_id. A roster removal is therefore recorded
        // through the same procedure as a section drop, and nothing is returned to the caller.
        public void AthleticRosterMemberDelete(IAthleticRosterMember member, Int32 loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.gr_ac_enrollment_drop"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@student_id", DbType.Int32, member.Id);
                // DurationId is passed with cNull.NullInteger as its second argument. This is the
                // only per-member duration value the drop receives.
                _db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, cNull.GetNull(member.DurationId, cNull.NullInteger));
                // @offering_id is always 0 and @comment is always DBNull.Value, so callers cannot
                // supply an offering or a drop comment through this method.
                _db.AddInParameter(dbCommand, "@offering_id", DbType.Int32, 0);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, member.TeamId);
                // DropChangeDate is passed with DBNull.Value as the second argument instead of a
                // cNull constant, and is typed as Date, so any time-of-day part is not carried by
                // the parameter type.
                _db.AddInParameter(dbCommand, "@end_date", DbType.Date, cNull.GetNull(member.DropChangeDate, DBNull.Value));
                _db.AddInParameter(dbCommand, "@changed_sections", DbType.Boolean, cNull.GetNull(member.ChangeSections, cNull.NullBoolean));
                _db.AddInParameter(dbCommand, "@comment", DbType.StringFixedLength, DBNull.Value);
                _db.AddInParameter(dbCommand, "@schedule_error", DbType.Boolean, cNull.GetNull(member.SchedulingError, cNull.NullBoolean));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Reads duration data for one team, sending teamId as @section_id, and returns an open
        // reader that the caller must dispose.
        public IDataReader AthleticRosterMemberGetTeamDuration(Int32 teamId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_section_duration"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, teamId);

                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion roster


        #region Schedule

        // Saves one game schedule in one call. Opponents and transportation arrive as separate XML
        // strings rather than coming from gameSchedule, and the enum-like values ScheduleType,
        // CancelType, HomeAwayType and LocationInd are sent as Int32. @schedule_id is sent as
        // given, with no check on its value here.
        public void AthleticGameScheduleSave(IAthleticGameSchedule gameSchedule, string opponentXML, string transportationXML, Int32 loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.athletic_schedule_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@schedule_id", DbType.Int32, gameSchedule.ScheduleId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, gameSchedule.SectionId);
                _db.AddInParameter(dbCommand, "@schedule_type", DbType.Int32, gameSchedule.ScheduleType);
                _db.AddInParameter(dbCommand, "@schedule_title", DbType.String, cNull.GetNull(gameSchedule.Title));

                _db.AddInParameter(dbCommand, "@schedule_date", DbType.DateTime, gameSchedule.Gamedate);
                _db.AddInParameter(dbCommand, "@cancelled_ind", DbType.Int32, gameSchedule.CancelType);
                _db.AddInParameter(dbCommand, "@home_away", DbType.Int32, gameSchedule.HomeAwayType);
                _db.AddInParameter(dbCommand, "@location_id", DbType.Int32, gameSchedule.LocationId);
                _db.AddInParameter(dbCommand, "@location_ind", DbType.Int32, gameSchedule.LocationInd);
                _db.AddInParameter(dbCommand, "@transportation_xml", DbType.Xml, cNull.GetNull(transportationXML));
                // A time is sent only when its Hours or Minutes component is non-zero; otherwise
                // the parameter is left off the call. For example, 15:30 has Hours 15 and is sent.
                // Zero, 0:00:45 (seconds only) and exactly one day (Hours is the component, not
                // the total, so it is 0) are all left off. Midnight therefore can never be sent as
                // a dismissal time.
                if (gameSchedule.DismissalTime.Hours > 0 || gameSchedule.DismissalTime.Minutes > 0)
                {
                    // DateTime.Today.Add turns the TimeSpan into a DateTime on today's date, so
                    // 15:30 becomes today at 15:30. A TimeSpan of 25:15 passes the check above
                    // (Hours is 1) and lands on tomorrow at 01:15.
                    _db.AddInParameter(dbCommand, "@dismissal_time", DbType.Time, DateTime.Today.Add(gameSchedule.DismissalTime));
                }
                // Departure time keeps the same rule, while @departure_note below is added on
                // every call, whether or not a departure time was sent.
                if (gameSchedule.DepartureTime.Hours > 0 || gameSchedule.DepartureTime.Minutes > 0)
                {
                    _db.AddInParameter(dbCommand, "@departure_time", DbType.Time, DateTime.Today.Add(gameSchedule.DepartureTime));
                }
                _db.AddInParameter(dbCommand, "@departure_note", DbType.String, cNull.GetNull(gameSchedule.DepartureNote));
                // Pickup time also follows the hours-or-minutes rule, and @pick_up_note is always
                // added, mirroring the departure pair.
                if (gameSchedule.PickupTime.Hours > 0 || gameSchedule.PickupTime.Minutes > 0)
                {
                    _db.AddInParameter(dbCommand, "@pick_up_time", DbType.Time, DateTime.Today.Add(gameSchedule.PickupTime));
                }
                _db.AddInParameter(dbCommand, "@pick_up_note", DbType.String, cNull.GetNull(gameSchedule.PickupNote));
                // The five game-kind flags each go through single-argument cNull.GetNull, unlike
                // the roster flags, which name cNull.NullBoolean explicitly.
                _db.AddInParameter(dbCommand, "@league_ind", DbType.Boolean, cNull.GetNull(gameSchedule.LeagueInd));
                _db.AddInParameter(dbCommand, "@scrimmage_ind", DbType.Boolean, cNull.GetNull(gameSchedule.ScrimmageInd));
                _db.AddInParameter(dbCommand, "@tournament_ind", DbType.Boolean, cNull.GetNull(gameSchedule.TournamentInd));
                _db.AddInParameter(dbCommand, "@invitational_ind", DbType.Boolean, cNull.GetNull(gameSchedule.InvitationalInd));
                _db.AddInParameter(dbCommand, "@playoff_ind", DbType.Boolean, cNull.GetNull(gameSchedule.PlayoffInd));
                _db.AddInParameter(dbCommand, "@opponent_xml", DbType.Xml, cNull.GetNull(opponentXML));
                _db.AddInParameter(dbCommand, "@additional_notes", DbType.String, cNull.GetNull(gameSchedule.AdditionalNotes));
                _db.AddInParameter(dbCommand, "@news_id", DbType.Int32, cNull.GetNull(gameSchedule.NewsId));
                // SendNotification and ClearReschedule are passed directly without cNull.GetNull,
                // as are the ids and type values at the top of the call.
                _db.AddInParameter(dbCommand, "@send_notif", DbType.Boolean, gameSchedule.SendNotification);
                _db.AddInParameter(dbCommand, "@clear_reschedule", DbType.Boolean, gameSchedule.ClearReschedule);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Reads one game schedule by id as a DataSet. ExecuteDataSet loads every result table
        // before returning, so the caller holds no open connection, and each result set the
        // procedure returns becomes one DataTable.
        public DataSet AthleticGameScheduleGet(Int32 scheduleId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.athletic_schedule_item_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@schedule_id", DbType.Int32, scheduleId);

                return _db.ExecuteDataSet(dbCommand);
            }
        }

        // Deletes a game schedule by id within the current school. The row count from
        // ExecuteNonQuery is discarded, so the caller gets no count of deleted rows.
        public void AthleticGameScheduleDelete(Int32 scheduleId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.athletic_schedule_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@schedule_id", DbType.Int32, scheduleId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Checks a proposed game date, location and transportation list for a section. It returns
        // the procedure's rows as an open reader for the caller to inspect and dispose.
        // dragAndDrop is always sent as @drag_and_drop.
        public IDataReader AthleticScheduleValidate(Int32 sectionId, DateTime scheduleDate, Int32 locationId, Int32 locationInd, string transportationList, Int32 scheduleId, bool dragAndDrop)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.athletic_schedule_validation"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(dbCommand, "@schedule_date", DbType.DateTime, scheduleDate);
                _db.AddInParameter(dbCommand, "@location_id", DbType.Int32, locationId);
                _db.AddInParameter(dbCommand, "@location_ind", DbType.Int32, locationInd);
                _db.AddInParameter(dbCommand, "@transportation_list", DbType.Xml, cNull.GetNull(transportationList));
                // The schedule id is sent only when it is positive. An id of 0 or below leaves
                // @ath_schedule_id off the call, while 42 is sent as 42. One method therefore
                // covers calls with and without an existing schedule id.
                if (scheduleId > 0)
                {
                    _db.AddInParameter(dbCommand, "@ath_schedule_id", DbType.Int32, scheduleId);
                }
                _db.AddInParameter(dbCommand, "@drag_and_drop", DbType.Boolean, dragAndDrop);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Moves an existing game to newDate through the single-item save procedure. It sends only
        // the id, the new date, the two flags and the user, so other schedule fields are not
        // passed. reschedule is sent as @reschedule_ind.
        public void AthleticScheduleDateChange(Int32 scheduleId, DateTime newDate, bool sendNotification, bool reschedule, Int32 loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.athletic_schedule_item_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@schedule_id", DbType.Int32, scheduleId);
                _db.AddInParameter(dbCommand, "@schedule_date", DbType.DateTime, newDate);
                _db.AddInParameter(dbCommand, "@send_notif", DbType.Boolean, sendNotification);
                // Both booleans are passed directly, so each call states the notification and
                // reschedule choice explicitly.
                _db.AddInParameter(dbCommand, "@reschedule_ind", DbType.Boolean, reschedule);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Moves one practice by sending both start and end as full DateTime values. This method
        // does not check that dateEnd comes after dateStart, so that order is left to the caller
        // or the procedure.
        public void AthleticPracticeDateChange(Int32 practiceId, DateTime dateStart, DateTime dateEnd, bool sendNotification, Int32 loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.athletic_practice_item_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@practice_schedule_id", DbType.Int32, practiceId);
                _db.AddInParameter(dbCommand, "@practice_date_start", DbType.DateTime, dateStart);
                _db.AddInParameter(dbCommand, "@practice_date_end", DbType.DateTime, dateEnd);
                _db.AddInParameter(dbCommand, "@send_notif", DbType.Boolean, sendNotification);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Records results for one schedule. resultsXml is passed straight through as @results_xml,
        // without the cNull.GetNull step the other XML parameters in this class go through.
        // scheduleType goes beside it as @schedule_type.
        public void AthleticResultsSave(Int32 scheduleId, string resultsXml, Int32 loggedInUserId, bool sendNotification, int scheduleType)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ath_team_schedule_opponents_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@ath_schedule_id", DbType.Int32, scheduleId);
                _db.AddInParameter(dbCommand, "@schedule_type", DbType.Int32, scheduleType);
                _db.AddInParameter(dbCommand, "@results_xml", DbType.Xml, resultsXml);
                _db.AddInParameter(dbCommand, "@send_notif", DbType.Boolean, sendNotification);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Validates practice times for a team against scheduleXML and returns the procedure's rows
        // as an open reader that the caller owns. excludeGameDates, dragAndDrop and bulkInsert are
        // always sent as booleans.
        public IDataReader AthleticPracticeScheduleValidation(Int32 teamId, bool excludeGameDates, string scheduleXML, int practiceId, DateTime updateStart, DateTime updateEnd, bool dragAndDrop, bool bulkInsert)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.athletic_practice_schedule_validation"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, teamId);
                _db.AddInParameter(dbCommand, "@schedule_xml", DbType.Xml, scheduleXML);
                // As in game validation, practiceId is sent only when it is above 0. A value of 0
                // leaves @practice_schedule_id off the call entirely.
                if (practiceId > 0)
                {
                    _db.AddInParameter(dbCommand, "@practice_schedule_id", DbType.Int32, practiceId);
                }
                _db.AddInParameter(dbCommand, "@exclude_game_dates", DbType.Boolean, excludeGameDates);
                // updateStart and updateEnd reach the procedure only when dragAndDrop is true.
                // With dragAndDrop false, any dates passed are ignored: neither
                // @practice_start_datetime nor @practice_end_datetime is added.
                if (dragAndDrop)
                {
                    _db.AddInParameter(dbCommand, "@practice_start_datetime", DbType.DateTime, updateStart);
                    _db.AddInParameter(dbCommand, "@practice_end_datetime", DbType.DateTime, updateEnd);
                }
                _db.AddInParameter(dbCommand, "@drag_and_drop", DbType.Boolean, dragAndDrop);
                _db.AddInParameter(dbCommand, "@bulk_insert", DbType.Boolean, bulkInsert);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Saves the practice items in scheduleXML under practiceId and returns the procedure's
        // rows as an open reader, which the caller must dispose to release the connection.
        public IDataReader AthleticPracticeBulkSave(Int32 practiceId, string scheduleXML, Int32 loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pb_atl_practice_schedule_item_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@practice_id", DbType.Int32, practiceId);
                // scheduleXML is passed directly as XML with no cNull.GetNull step, as in the
                // validation call above.
                _db.AddInParameter(dbCommand, "@schedule_xml", DbType.Xml, scheduleXML);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Deletes one practice, identified by both practiceId and teamId within the current
        // school. Nothing is returned, and the affected-row count is discarded.
        public void AthleticPracticeDelete(Int32 practiceId, Int32 teamId, Int32 loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pb_atl_practice_schedule_item_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@practice_id", DbType.Int32, practiceId);
                _db.AddInParameter(dbCommand, "@team_id", DbType.Int32, teamId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Reads one practice by practiceId and teamId and returns an open reader that the caller
        // must close.
        public IDataReader AthleticPracticeGet(Int32 practiceId, Int32 teamId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pb_atl_practice_schedule_item_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@team_id", DbType.Int32, teamId);
                _db.AddInParameter(dbCommand, "@practice_id", DbType.Int32, practiceId);

                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion Schedule

        #region Calendar
        // Reads calendar rows starting at startDate for scheduleDuration, filtered by userId and
        // an optional sport-level XML string. The reader stays open for the caller.
        public IDataReader AthleticCalendarGet(DateTime startDate, int scheduleDuration, int userId, string sportLevelXML, DateTime? endDate)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.athletic_schedule_by_date"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@start_date", DbType.DateTime, startDate);
                _db.AddInParameter(dbCommand, "@schedule_duration", DbType.Int32, scheduleDuration);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@sport_levels", DbType.Xml, cNull.GetNull(sportLevelXML));
                // endDate is nullable and goes through cNull.GetNull. @end_date is added on every
                // call, even when no end date is given.
                _db.AddInParameter(dbCommand, "@end_date", DbType.DateTime, cNull.GetNull(endDate));

                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion Calendar

        #region Sport

        // Reads one sport as a fully loaded DataSet. The sport is addressed by @department_id, the
        // same key that the delete and save calls below send from sport.SportId.
        public DataSet SportGet(Int32 departmentId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_department_prep"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@department_id", DbType.Int32, departmentId);

                return _db.ExecuteDataSet(dbCommand);
            }
        }

        // Deletes the sport whose SportId is sent as @department_id, recording loggedInUser as the
        // last modifier.
        public int SportDelete(int loggedInUser, ISport sport)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_department_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@department_id", DbType.Int32, sport.SportId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);

                _db.ExecuteNonQuery(dbCommand);
            }

            // Every call returns 0, so no id, row count or status from the delete reaches the
            // caller.
            return 0;
        }

        // Saves a sport through the department procedure, with the academic flag fixed to false
        // and the offering type fixed to athletics. It sends name, greeting, inactive and publish
        // flags, level list XML and season, and it always returns 0, so a newly created sport's id
        // is not reported back.
        public int SportSave(int loggedInUser, ISport sport)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.department_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@department_id", DbType.Int32, sport.SportId);
                _db.AddInParameter(dbCommand, "@short_description", DbType.String, sport.SportName);
                // The int 0 is sent under DbType.Boolean and converts to false, so every sport
                // saved here is marked non-academic.
                _db.AddInParameter(dbCommand, "@academic_ind", DbType.Boolean, 0);
                _db.AddInParameter(dbCommand, "@greeting", DbType.String, sport.Greeting);
                // SortOrder is nullable. With no value, @sort_order is left off the call; with a
                // value such as 3, it is sent as 3.
                if (sport.SortOrder.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@sort_order", DbType.Int32, sport.SortOrder);
                }
                _db.AddInParameter(dbCommand, "@inactive", DbType.Boolean, sport.Inactive);
                _db.AddInParameter(dbCommand, "@publish_ind", DbType.Boolean, sport.PublishInd);
                // LevelListXml is sent as XML under @level_num without cNull.GetNull, unlike most
                // optional text values in this class.
                _db.AddInParameter(dbCommand, "@level_num", DbType.Xml, sport.LevelListXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
                // The athletics enum member is cast to int because the parameter is declared
                // Int32. This fixes the offering type for every save made through this method.
                _db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, (int)clEnum.cEnum.OfferingTypeEnum.Athletic);
                _db.AddInParameter(dbCommand, "@season_id", DbType.Int32, sport.SeasonId);

                _db.ExecuteNonQuery(dbCommand);
            }

            // The fixed 0 matches SportDelete, so callers cannot tell an insert from an update by
            // the return value.
            return 0;
        }
        #endregion
        #endregion Interface Implementation IDbDataProviderForAthletics
    }
}
