using System;

namespace quateBex.nBusObjInterfaces.nSchedule {
    public interface IUserSchedule:IBaseObj {
        /// <summary>
        /// calendar_date, substr(meet_date,1,10)
        /// </summary>
        DateTime CalendarDate { get; set; }
        /// <summary>
        /// start_datetime, meet_date || ' ' || start_time1
        /// </summary>
        DateTime StartDatetime { get; set; }
        /// <summary>
        /// end_datetime, meet_date || ' ' || end_time1
        /// </summary>
        DateTime EndDatetime { get; set; }
        /// <summary>
        /// all_day_ind, 
        /// </summary>
        bool? AllDayInd { get; set; }
        /// <summary>
        /// section_id
        /// </summary>
        int? SectionId { get; set; }
        /// <summary>
        /// course_title
        /// </summary>
        string CourseTitle { get; set; }
        /// <summary>
        /// association_id
        /// </summary>
        int? AssociationId { get; set; }
        /// <summary>
        /// linkable_coursepage_ind
        /// </summary>
        bool? LinkableCoursePageInd { get; set; }
        /// <summary>
        /// Sorting order of the period. some period might begin before midnight and end after midnight. Add 0.1 to the sort order if the period end before midnight end and begins after midnight
        /// </summary>
        int? SortOrder { get;set;}
    }
}
