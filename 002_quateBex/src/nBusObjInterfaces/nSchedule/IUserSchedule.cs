/*
 * One calendar entry of a user's schedule: date, start and end times, and optional section,
 * association, all-day, linkable-page and sort values, any of which may be null.
 */
using System;
namespace quateBex.nBusObjInterfaces.nSchedule
{
    public interface IUserSchedule : IBaseObj
    {
        DateTime CalendarDate { get; set; }
        DateTime StartDatetime { get; set; }
        DateTime EndDatetime { get; set; }
        int? SectionId { get; set; }
        string CourseTitle { get; set; }
        int? AssociationId { get; set; }
        bool? AllDayInd { get; set; }
        bool? LinkableCoursePageInd { get; set; }
        int? SortOrder { get; set; }
    }
}
