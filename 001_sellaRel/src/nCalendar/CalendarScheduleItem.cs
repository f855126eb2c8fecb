/*
 * Carries one class schedule entry for a calendar: start and end times, an all-day flag,
 * attendance details and the course title. Each property takes the result column named by its
 * DALColumn attribute.
 */
using System;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nCalendar;

namespace sellaRel.nCalendar
{
    [DataContract]
    public class CalendarScheduleItem : BaseObj, ICalendarScheduleItem
    {

        [DALColumn("allday_ind")]
        [DataMember]
        public bool AllDay { get; set; }
        [DALColumn("association_id")]
        [DataMember]
        public int AssociationId { get; set; }
        [DALColumn("attendance_desc")]
        [DataMember]
        public string AttendanceDesc { get; set; }
        /// <summary>
        /// AttendanceInd is a nullable int rather than a bool, and AttendanceRequired is a nullable
        /// bool, so both may be absent.
        /// </summary>
        [DALColumn("attendance_ind")]
        [DataMember]
        public int? AttendanceInd { get; set; }
        [DALColumn("attendance_required")]
        [DataMember]
        public bool? AttendanceRequired { get; set; }
        [DALColumn("display_attendance")]
        [DataMember]
        public bool DisplayAttendance { get; set; }
        [DALColumn("end_datetime")]
        [DataMember]
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// GroupId comes from section_id and is nullable here, so an entry need not belong to a
        /// section.
        /// </summary>
        [DALColumn("section_id")]
        [DataMember]
        public int? GroupId { get; set; }
        [DALColumn("linkable_course_page")]
        [DataMember]
        public bool? LinkableCoursePage { get; set; }
        [DALColumn("preset_id")]
        [DataMember]
        public int PresetId { get; set; }
        [DALColumn("sort_order")]
        [DataMember]
        public int SortOrder { get; set; }
        [DALColumn("start_datetime")]
        [DataMember]
        public DateTime StartDate { get; set; }
        [DALColumn("tiebreaker")]
        [DataMember]
        public string Tiebreaker { get; set; }
        /// <summary>
        /// Title is read from course_title, and UserId from calendar_user_id.
        /// </summary>
        [DALColumn("course_title")]
        [DataMember]
        public string Title { get; set; }
        [DALColumn("calendar_user_id")]
        [DataMember]
        public int UserId { get; set; }
    }
}
