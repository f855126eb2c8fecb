using System;

namespace quateBex.nBusObjInterfaces.nSchedule {
    /// <summary>
    /// schedule_set interface
    /// </summary>
    public interface IScheduleSet:IBaseObj {
        /// <summary>
        /// int, Primary key
        /// </summary>
        int ScheduleSetId { get; set; }
        /// <summary>
        /// vc(255), not null, can be duplicated
        /// </summary>
        string ScheduleSetDescription { get; set; }
        /// <summary>
        /// not null, default: 0
        /// </summary>
        int LevelNum { get; set; }
        /// <summary>
        /// datetime, not null
        /// </summary>
        DateTime Effdate { get; set; }
        /// <summary>
        /// datetime, not null
        /// </summary>
        DateTime Enddate { get; set; }
        /// <summary>
        /// not null, default 1
        /// </summary>
        int StartDay { get; set; }
        /// <summary>
        /// not null, default 1
        /// </summary>
        int StartWeek { get; set; }
        /// <summary>
        /// not null, default 0
        /// </summary>
        int MaxDay { get; set; }
        /// <summary>
        /// not null, default 0
        /// </summary>
        int MaxWeek { get; set; }
        /// <summary>
        /// not null
        /// </summary>
        bool Sun { get; set; }
        /// <summary>
        /// not null
        /// </summary>
        bool Mon { get; set; }
        /// <summary>
        /// not null
        /// </summary>
        bool Tue { get; set; }
        /// <summary>
        /// not null
        /// </summary>
        bool Wed { get; set; }
        /// <summary>
        /// not null
        /// </summary>
        bool Thu { get; set; }
        /// <summary>
        /// not null
        /// </summary>
        bool Fri { get; set; }
        /// <summary>
        /// not null
        /// </summary>
        bool Sat { get; set; }
        /// <summary>
        /// int, not null
        /// </summary>
        int OfferingType { get; set; }
        /// <summary>
        /// not null, default ''
        /// </summary>
        string SchoolYearLabel { get; set; }
        /// <summary>
        /// not null, default 0
        /// </summary>
        int BlockGroupId { get; set; }
        /// <summary>
        /// not null
        /// </summary>
        int MeetingTimeId { get; set; }
        /// <summary>
        /// not null, default true
        /// </summary>
        bool DefinedRotationPattern { get; set; }
        /// <summary>
        /// XML string that represents a list of MeetingTimeItem. Needed for saving meeting time.
        /// </summary>
        string MeetingTimeListXml { get; set; }
        /// <summary>
        /// XML string that represents a list of AccessItem. Needed for saving meeting time.
        /// </summary>
        string AccessListXml { get; set; }
        /// <summary>
        /// XML string that represents a list of RotationItem. Needed for saving meeting time.
        /// </summary>
        string RotationListXml { get; set; }
    }
}
