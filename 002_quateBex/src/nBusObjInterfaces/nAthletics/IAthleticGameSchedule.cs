/*
 * Describes one scheduled game or event for a section. It covers the date, home or away, location,
 * cancellation, dismissal, departure and pickup times with notes, event-kind flags, a news id and
 * notification options.
 */
using System;

namespace quateBex.nBusObjInterfaces.nAthletics
{
  public interface IAthleticGameSchedule : IBaseObj
  {
    int ScheduleId { get; set; }
    int SectionId { get; set; }
    int ScheduleType { get; set; }
    string Title { get; set; }
    DateTime Gamedate { get; set; }
    int CancelType { get; set; }
    int HomeAwayType { get; set; }
    int LocationId { get; set; }
    int LocationInd { get; set; }
    /// <summary>
    /// Dismissal, departure and pickup times are non-nullable TimeSpan values, so an unset time
    /// reads as zero rather than missing.
    /// </summary>
    TimeSpan DismissalTime { get; set; }
    TimeSpan DepartureTime { get; set; }
    string DepartureNote { get; set; }
    TimeSpan PickupTime { get; set; }
    string PickupNote { get; set; }
    int LeagueInd { get; set; }
    bool ScrimmageInd { get; set; }
    bool TournamentInd { get; set; }
    bool InvitationalInd { get; set; }
    bool PlayoffInd { get; set; }
    string AdditionalNotes { get; set; }
    int NewsId { get; set; }
    bool SendNotification { get; set; }
    bool ClearReschedule { get; set; }
  }
}
