/*
 * Declares the athletics data contract for sports, teams, rosters, coaches, opponents, locations,
 * game and practice schedules, results and calendar views. Reads return open IDataReaders or
 * filled DataSets, several saves return an int, and AthleticTeamGetSection returns a single
 * DataRow. Bulk members take XML strings built by the caller, and most writes take the logged-in
 * user's id. The validate members take the same section, date and location arguments as the
 * schedule writes and return readers for the caller to inspect.
 */
using System;
using System.Data;
using quateBex.nBusObjInterfaces.nAthletics;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForAthletics
    {
        IDataReader AthleticViewGet(int loggedInUserId);
        IDataReader AthleticPresetsGet(int loggedInUserId, int presetId);
        /// <summary>
        /// Takes an explicit date range, a dateFilterType and the includePractice and appInd flags,
        /// all non-nullable, so callers must supply every one of them even when a filter is not
        /// wanted.
        /// </summary>
        IDataReader ScoreBoardsGet(int loggedInUserId, int teamId, DateTime startDate, DateTime endDate, int dateFilterType, string schoolYearLabel, bool includePractice, bool appInd);
        IDataReader SportsGet();
        IDataReader OfferedSportsGet(int loggedInUserId, string schoolYearLabel, int levelNum);
        IDataReader SportSeasonsGet();
        IDataReader TeamsGet(int loggedInUserId, string schoolYearLabel, int ignorePublish);
        /// <summary>
        /// Reads a whole roster by team id, while AthleticRosterMemberGet below needs both a team
        /// id and a user id.
        /// </summary>
        IDataReader AthleteRosterGet(int pLoggedInUserId, int pTeamId);
        IDataReader SportThumbnailGet(int pLoggedInUserId, int pSportId);
        IDataReader GroupThumbnailGet(int pLoggedInUserId, int pTeamId, int pAssociationId, string pSchoolYearLabel);
        DataSet AthleticsThumbnailsGet(int pLoggedInUserId);


        IDataReader OpponentLocationGet(int loggedInUserId, int locationId);
        IDataReader SportsPublicGet();
        /// <summary>
        /// sportId is a string here, while SportThumbnailGet takes an int sport id, so callers must
        /// convert the id before calling.
        /// </summary>
        IDataReader TeamsPublicGet(int loggedInUserId, string sportId);
        /// <summary>
        /// sportList is a single string, so several sports travel in one value whose format the
        /// caller builds to match the implementation.
        /// </summary>
        IDataReader ScoreBoardsSportsPublicGet(int loggedInUserId, string sportList, DateTime startDate, DateTime endDate, bool includePractice);

        IDataReader AthleticTeamsWithScheduleGet();
        IDataReader ScheduleDetailGet(int scheduleId);
        IDataReader PracticeDetailGet(int scheduleId);

        void AthleticSchedulePublishSave(int sectionId, bool publishGameSchedule, bool sendGameNotif, bool publishPracticeSchedule, bool sendPracticeNotif, int loggedInUserId);
        IDataReader AthleticOpponentGet(int opponentId);
        void AthleticOpponentDelete(int opponentId);
        /// <summary>
        /// Returns an int, the only value this save hands back. AthleticOpponentBulk instead takes
        /// one XML string and returns nothing.
        /// </summary>
        int AthleticOpponentSave(IAthleticOpponent opponent);
        void AthleticOpponentBulk(string xml);
        IDataReader AthleticLocationGet(int locationId);
        void AthleticLocationDelete(int locationId, int addressId);
        int AthleticLocationSave(IAthleticLocation location);
        void AthleticTeamBulkOffer(string xml, int lastModifyUserId);
        IDataReader AthleticTeamGet(int loggedInUserId, int sectionId);
        int AthleticTeamUpdate(IAthleticTeam team);
        /// <summary>
        /// Returns one DataRow rather than a reader, so the caller has no reader to close.
        /// </summary>
        DataRow AthleticTeamGetSection(IAthleticTeam team);
        IDataReader AthleticCoachGet(int teamId, int userId);
        /// <summary>
        /// Takes a groupXml string and a modifiedBy string alongside the loggedInUserId int, so
        /// both the id and a string form of the modifier are passed.
        /// </summary>
        int AthleticCoachSave(IAthleticCoach coach, string groupXml, int loggedInUserId, string modifiedBy);
        int AthleticCoachUpdate(IAthleticCoach coach, int loggedInUserId);
        void AthleticCoachDelete(IAthleticCoach coach, int loggedInUserId);
        IDataReader AthleticRosterMemberGet(int teamId, int userId);
        int AthleticRosterMemberSave(IAthleticRosterMember member, int loggedInUserId);
        /// <summary>
        /// Unlike AthleticRosterMemberSave above, which returns an int, this save returns a reader,
        /// so its caller must read and close the result.
        /// </summary>
        IDataReader AthleticRosterSave(IAthleticRosterMember member, int loggedInUserId);
        void AthleticRosterMemberDelete(IAthleticRosterMember member, int loggedInUserId);
        IDataReader AthleticRosterMemberGetTeamDuration(int teamId);

        DataSet AthleticScheduleItemGet(int teamId, int scheduleId);
        IDataReader AthleticScheduleScoresGet(int scheduleId);
        DataSet AthleticScheduleSettingsGet(int teamId);
        int AthleticScheduleSave(IAthleticSchedule schedule, int loggedInUserId);
        void AthleticScheduleDelete(int teamId, int scheduleId);
        DataSet AthleticTransportationGet(int teamId, int scheduleId);
        DataSet AthleticOfficaialsGet(int scheduleId);
        /// <summary>
        /// scheduleType, dateSort and isLite are passed together with the date range and userId.
        /// Both dates are non-nullable, so a caller must still supply them.
        /// </summary>
        IDataReader AthleticScheduleGet(int teamId, int scheduleType, int dateSort, DateTime startDate, DateTime endDate, int userId, bool isLite);

        /// <summary>
        /// startDate, endDate and numberOfDays are all nullable, so a caller can pass a day count,
        /// a date range or neither. showScores is a required int.
        /// </summary>
        IDataReader RecentScoresGet(string schoolYear, DateTime? startDate, DateTime? endDate, int? numberOfDays, int showScores);
        IDataReader UpcomingGamesGet(int? numberOfDays, int? showPractice, string schoolYear, DateTime? startDate, DateTime? endDate);
        /// <summary>
        /// Takes numberOfRows in addition to the day count and date range used by UpcomingGamesGet,
        /// and every one of these limits is nullable.
        /// </summary>
        IDataReader AthleticAlerts(int? numberOfDays, int? showPractice, int? numberOfRows, string schoolYear, DateTime? startDate, DateTime? endDate);

        /// <summary>
        /// Takes the game schedule object plus two XML strings, one for opponents and one for
        /// transportation, which the caller builds for the same schedule.
        /// </summary>
        void AthleticGameScheduleSave(IAthleticGameSchedule gameSchedule, string opponentXML, string transportationXML, int loggedInUserId);
        DataSet AthleticGameScheduleGet(int scheduleId);
        void AthleticGameScheduleDelete(int scheduleId);
        /// <summary>
        /// Returns a reader, so validation results arrive as rows the caller must read. dragAndDrop
        /// and scheduleId travel with the proposed date and location.
        /// </summary>
        IDataReader AthleticScheduleValidate(int sectionId, DateTime scheduleDate, int locationId, int locationInd, string transportationList, int scheduleId, bool dragAndDrop);
        /// <summary>
        /// sendNotification and reschedule are independent flags, so a date change can be saved
        /// with any combination of the two.
        /// </summary>
        void AthleticScheduleDateChange(int scheduleId, DateTime newDate, bool sendNotification, bool reschedule, int loggedInUserId);
        void AthleticPracticeDateChange(int practiceId, DateTime dateStart, DateTime dateEnd, bool sendNotification, int loggedInUserId);
        /// <summary>
        /// resultsXml carries all results in one XML string. scheduleType is passed alongside
        /// scheduleId, so the caller states which kind of schedule the id refers to.
        /// </summary>
        void AthleticResultsSave(int scheduleId, string resultsXml, int loggedInUserId, bool sendNotification, int scheduleType);

        /// <summary>
        /// Takes both a single practice range (practiceId, updateStart, updateEnd) and a
        /// scheduleXML string, along with the dragAndDrop and bulkInsert flags.
        /// </summary>
        IDataReader AthleticPracticeScheduleValidation(int teamId, bool excludeGameDates, string scheduleXML, int practiceId, DateTime updateStart, DateTime updateEnd, bool dragAndDrop, bool bulkInsert);
        IDataReader AthleticPracticeBulkSave(int practiceId, string scheduleXML, int loggedInUserId);
        void AthleticPracticeDelete(int practiceId, int teamId, int loggedInUserId);
        IDataReader AthleticPracticeGet(int practiceId, int teamId);

        /// <summary>
        /// endDate is nullable while startDate and scheduleDuration are required, so the end of the
        /// window can be passed as null. sportLevelXml carries the sport and level filters as XML.
        /// </summary>
        IDataReader AthleticCalendarGet(DateTime startDate, int scheduleDuration, int userId, string sportLevelXml, DateTime? endDate);
        /// <summary>
        /// groupby and gender are passed as strings while season_id and level_num are ints, so the
        /// caller must match the string values the implementation expects.
        /// </summary>
        IDataReader AthleticTeamPickerGet(string school_year_label, string groupby, int season_id, int level_num, string gender);

        IDataReader TeamsGet(int loggedInUserId, string schoolYearLabel);
    }
}
