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
