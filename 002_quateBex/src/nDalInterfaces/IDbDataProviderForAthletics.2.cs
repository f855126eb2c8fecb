/*
 * Holds the athletics data calls for sports, seasons and teams, opponents and locations, coaches
 * and rosters, game and practice schedules with results, public score boards, and calendar and
 * picker queries. Game and practice schedule validation comes as its own reader-returning calls,
 * declared apart from the matching saves. Bulk data such as opponents, transportation, results and
 * practice dates is passed as XML strings. Reads come back as readers, DataSets or a single
 * DataRow, and each reader must be closed by the caller.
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
        IDataReader ScoreBoardsGet(int loggedInUserId, int teamId, DateTime startDate, DateTime endDate, int dateFilterType, string schoolYearLabel, bool includePractice, bool appInd);
        IDataReader SportsGet();
        IDataReader OfferedSportsGet(int loggedInUserId, string schoolYearLabel, int levelNum);
        IDataReader SportSeasonsGet();
        IDataReader TeamsGet(int loggedInUserId, string schoolYearLabel);
        IDataReader AthleteRosterGet(int pLoggedInUserId, int pTeamId);
        IDataReader SportThumbnailGet(int pLoggedInUserId, int pSportId);
        IDataReader GroupThumbnailGet(int pLoggedInUserId, int pTeamId, int pAssociationId, string pSchoolYearLabel);
        /// <summary>
        /// Takes only the logged-in user and returns a DataSet, unlike the reader-returning sport
        /// and group thumbnail calls above, which need a sport or team.
        /// </summary>
        DataSet AthleticsThumbnailsGet(int pLoggedInUserId);
        IDataReader OpponentLocationGet(int loggedInUserId, int locationId);
        IDataReader SportsPublicGet();
        /// <summary>
        /// sportId is a string here, while SportThumbnailGet takes its sport id as an int.
        /// </summary>
        IDataReader TeamsPublicGet(int loggedInUserId, string sportId);
        IDataReader ScoreBoardsSportsPublicGet(int loggedInUserId, string sportList, DateTime startDate, DateTime endDate, bool includePractice);

        IDataReader AthleticTeamsWithScheduleGet();
        IDataReader ScheduleDetailGet(int scheduleId);
        IDataReader PracticeDetailGet(int scheduleId);
        void AthleticSchedulePublishSave(int sectionId, bool publishGameSchedule, bool sendGameNotif, bool publishPracticeSchedule, bool sendPracticeNotif, int loggedInUserId);

        IDataReader AthleticOpponentGet(int opponentId);
        void AthleticOpponentDelete(int opponentId);
        int AthleticOpponentSave(IAthleticOpponent opponent);
        void AthleticOpponentBulk(string xml);

        IDataReader AthleticLocationGet(int locationId);
        void AthleticLocationDelete(int locationId,int addressId);
        int AthleticLocationSave(IAthleticLocation location);

        void AthleticTeamBulkOffer(string xml, int lastModifyUserId);
        IDataReader AthleticTeamGet(int loggedInUserId, int sectionId);
        int AthleticTeamUpdate(IAthleticTeam team);
        /// <summary>
        /// Takes a whole IAthleticTeam and returns one DataRow rather than a reader, so there is no
        /// reader to close.
        /// </summary>
        DataRow AthleticTeamGetSection(IAthleticTeam team);

        IDataReader AthleticCoachGet(int teamId, int userId);
        /// <summary>
        /// Besides the coach, the save takes a groupXml string, the logged-in user id and a
        /// separate modifiedBy string.
        /// </summary>
        int AthleticCoachSave(IAthleticCoach coach, string groupXml, int loggedInUserId, string modifiedBy);
        int AthleticCoachUpdate(IAthleticCoach coach, int loggedInUserId);
        void AthleticCoachDelete(IAthleticCoach coach, int loggedInUserId);

        IDataReader AthleticRosterMemberGet(int teamId, int userId);
        /// <summary>
        /// Returns an int, while AthleticRosterSave on the next line takes the same arguments and
        /// returns a reader.
        /// </summary>
        int AthleticRosterMemberSave(IAthleticRosterMember member, int loggedInUserId);
        IDataReader AthleticRosterSave(IAthleticRosterMember member, int loggedInUserId);
        void AthleticRosterMemberDelete(IAthleticRosterMember member, int loggedInUserId);

        IDataReader AthleticRosterMemberGetTeamDuration(int teamId);

        DataSet AthleticScheduleItemGet(int teamId,int scheduleId);
        IDataReader AthleticScheduleScoresGet(int scheduleId);
        DataSet AthleticScheduleSettingsGet(int teamId);
        int AthleticScheduleSave(IAthleticSchedule schedule, int loggedInUserId);
        void AthleticScheduleDelete(int teamId, int scheduleId);
        DataSet AthleticTransportationGet(int teamId, int scheduleId);
        DataSet AthleticOfficaialsGet(int scheduleId);
        /// <summary>
        /// startDate and endDate are required here, unlike RecentScoresGet and UpcomingGamesGet
        /// below, where the dates are nullable.
        /// </summary>
        IDataReader AthleticScheduleGet(int teamId, int scheduleType, int dateSort, DateTime startDate, DateTime endDate, int userId, bool isLite);
        /// <summary>
        /// The dates and numberOfDays are nullable, so callers may pass null for any of them.
        /// </summary>
        IDataReader RecentScoresGet(string schoolYear, DateTime? startDate, DateTime? endDate, int? numberOfDays, int showScores);
        IDataReader UpcomingGamesGet(int? numberOfDays, int? showPractice, string schoolYear, DateTime? startDate, DateTime? endDate);
        IDataReader AthleticAlerts(int? numberOfDays, int? showPractice, int? numberOfRows, string schoolYear, DateTime? startDate, DateTime? endDate);


        /// <summary>
        /// Opponents and transportation arrive as two separate XML strings next to the schedule
        /// object, and nothing is returned.
        /// </summary>
        void AthleticGameScheduleSave(IAthleticGameSchedule gameSchedule, string opponentXML, string transportationXML, int loggedInUserId);
        DataSet AthleticGameScheduleGet(int scheduleId);
        void AthleticGameScheduleDelete(int scheduleId);

        /// <summary>
        /// Takes the date, location, transportation list, schedule id and a dragAndDrop flag, and
        /// returns a reader instead of throwing or returning a bool.
        /// </summary>
        IDataReader AthleticScheduleValidate(int sectionId, DateTime scheduleDate, int locationId, int locationInd, string transportationList, int scheduleId, bool dragAndDrop);
        void AthleticScheduleDateChange(int scheduleId, DateTime newDate, bool sendNotification, bool reschedule, int loggedInUserId);
        void AthleticPracticeDateChange(int practiceId,DateTime dateStart,DateTime dateEnd, bool sendNotification, int loggedInUserId);

        void AthleticResultsSave(int scheduleId, string resultsXml, int loggedInUserId, bool sendNotification, int scheduleType);

        /// <summary>
        /// Checks a practice schedule given as XML against the update window. It returns a reader,
        /// and the dragAndDrop and bulkInsert flags are passed alongside.
        /// </summary>
        IDataReader AthleticPracticeScheduleValidation(int teamId, bool excludeGameDates, string scheduleXML, int practiceId, DateTime updateStart, DateTime updateEnd, bool dragAndDrop, bool bulkInsert);
        /// <summary>
        /// The bulk practice save also returns a reader rather than void.
        /// </summary>
        IDataReader AthleticPracticeBulkSave(int practiceId, string scheduleXML, int loggedInUserId);
        void AthleticPracticeDelete(int practiceId, int teamId, int loggedInUserId);
        IDataReader AthleticPracticeGet(int practiceId, int teamId);

        /// <summary>
        /// endDate is nullable, while startDate and scheduleDuration are always required.
        /// </summary>
        IDataReader AthleticCalendarGet(DateTime startDate, int scheduleDuration, int userId, string sportLevelXml, DateTime? endDate);

        IDataReader AthleticTeamPickerGet(string school_year_label, string groupby, int season_id, int level_num, string gender);
        
    }
}
