/*
 * Describes a schedule set: its date range, start and maximum day and week counters, the weekdays
 * it covers, offering type, block group and meeting time.
 */
using System;

namespace quateBex.nBusObjInterfaces.nSchedule
{
    public interface IScheduleSet : IBaseObj
    {
        int ScheduleSetId { get; set; }
        string ScheduleSetDescription { get; set; }
        int LevelNum { get; set; }
        DateTime Effdate { get; set; }
        DateTime Enddate { get; set; }
        int StartDay { get; set; }
        int StartWeek { get; set; }
        int MaxDay { get; set; }
        int MaxWeek { get; set; }
        /// <summary>
        /// Seven per-day flags, Sun through Sat, set independently of one another.
        /// </summary>
        bool Sun { get; set; }
        bool Mon { get; set; }
        bool Tue { get; set; }
        bool Wed { get; set; }
        bool Thu { get; set; }
        bool Fri { get; set; }
        bool Sat { get; set; }
        int OfferingType { get; set; }
        string SchoolYearLabel { get; set; }
        int BlockGroupId { get; set; }
        int MeetingTimeId { get; set; }
        bool DefinedRotationPattern { get; set; }
        /// <summary>
        /// These three XML lists have only getters, so callers can read them but never assign them.
        /// </summary>
        string MeetingTimeListXml { get; }
        string AccessListXml { get; }
        string RotationListXml { get; }
    }
}
