/*
 * Holds one schedule entry for a user: start, optional end, all-day flag, optional group, title,
 * preset, association, sort order, optional course page and attendance flags, and a Tiebreaker
 * string.
 */
using System;

namespace quateBex.nBusObjInterfaces.nCalendar
{
    public interface ICalendarScheduleItem : IBaseObj
    {
        int UserId { get; set; }
        DateTime StartDate { get; set; }
        DateTime? EndDate { get; set; }
        int? GroupId { get; set; }
        string Title { get; set; }
        int PresetId { get; set; }
        int AssociationId { get; set; }
        bool AllDay { get; set; }
        bool? LinkableCoursePage { get; set; }
        int SortOrder { get; set; }
        bool? AttendanceRequired { get; set; }
        string Tiebreaker { get; set; }
    }
}
