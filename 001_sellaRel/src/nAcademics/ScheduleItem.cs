/*
 * Defines the row type for schedule queries and the static methods that fetch lists of it. Each
 * method picks the school's database provider, casts it to the schedule interface, runs one query
 * and maps the reader's columns onto ScheduleItem by DALColumn name. A few members are computed
 * rather than read: the short time strings, the rescheduled note and the running Index set by the
 * daily calendar query. The student daily calendar method checks access before querying, and the
 * others pass their arguments straight through.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Data;
using clEnum;
using sellaRel.nMedia;
using quateBex;
using quateBex.nDalInterfaces;
using Newtonsoft.Json;
using sellaRel.nBlExceptions;
namespace sellaRel.nAcademics
{
    [DataContract(Namespace = "")]
    public class ScheduleItem : BaseObj
    {
        [DALColumn("course_title")]
        [DataMember]
        public string CourseTitle { get; set; }

        [DataMember]
        [DALColumn("course_code")]
        public string CourseCode { get; set; }

        [DataMember]
        [DALColumn("calendar_date")]
        public DateTime CalendarDate { get; set; }

        /// <summary>
        /// Backing field for StartTime; MyDayStartTime reads it directly, so both always reflect
        /// the same value.
        /// </summary>
        private DateTime _startTime;
        [DALColumn("start_time")]
        [DataMember]
        public DateTime StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        private DateTime _endTime;
        [DALColumn("end_time")]
        [DataMember]
        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        [DALColumn("block")]
        [DataMember]
        public string Block { get; set; }

        [DALColumn("block_id")]
        [DataMember]
        public int BlockId { get; set; }

        [DALColumn("section_identifier")]
        [DataMember]
        public string SectionIdentifier { get; set; }

        [DataMember]
        [DALColumn("holiday")]
        public string Holiday { get; set; }

        [DataMember]
        [DALColumn("room")]
        public string Room { get; set; }

        [DALColumn("room_id")]
        [DataMember]
        public int RoomId { get; set; }

        [DALColumn("level_abbreviation")]
        [DataMember]
        public string LevelAbbr { get; set; }

        [DALColumn("publish_group_to_user")]
        [DataMember]
        public int PublishGroupToUser { get; set; }

        [DataMember]
        [DALColumn("section_id")]
        public int SectionId { get; set; }

        [DataMember]
        [DALColumn("lead_section_id")]
        public int LeadSectionId { get; set; }

        [DALColumn("offering_type")]
        [DataMember]
        public int OfferingType { get; set; }

        [DataMember]
        [DALColumn("attendance_taken")]
        public int AttendanceTaken { get; set; }

        [DALColumn("attendance_required")]
        [DataMember]
        public bool AttendanceRequired { get; set; }

        [DataMember]
        [DALColumn("day_label")]
        public string DayLabel { get; set; }

        [DataMember]
        [DALColumn("room_number")]
        public string RoomNumber { get; set; }

        [DataMember]
        [DALColumn("building_name")]
        public string BuildingName { get; set; }

        [DataMember]
        [DALColumn("num_absent")]
        public int NumAbsent { get; set; }

        [DataMember]
        [DALColumn("rank_num")]
        public int RankNum { get; set; }

        [DataMember]
        [DALColumn("offering_id")]
        public int OfferingId { get; set; }

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _startTimestring;
        /// <summary>
        /// Formats StartTime with ToShortTimeString, which follows the current thread culture, so
        /// the same time can read as 14:30 or 2:30 PM. DateTime.MinValue, the value an unset
        /// DateTime holds, gives an empty string instead. The text is recomputed on every read, so
        /// a value assigned through the setter is not what later reads return.
        /// </summary>
        [DataMember]
        public string MyDayStartTime
        {
            get
            {
                if (_startTime == DateTime.MinValue)
                {
                    return "";
                }
                return _startTimestring = _startTime.ToShortTimeString();
            }
            set { _startTimestring = value; }
        }

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _endTimestring;
        /// <summary>
        /// Same rule as MyDayStartTime, applied to EndTime: an empty string for DateTime.MinValue,
        /// otherwise the culture's short time format.
        /// </summary>
        [DataMember]
        public string MyDayEndTime
        {
            get
            {
                if (_endTime == DateTime.MinValue)
                {
                    return "";
                }
                return _endTimestring = _endTime.ToShortTimeString();
            }
            set { _endTimestring = value; }
        }

        [DALColumn("minute_diff")]
        [DataMember]
        public int MinuteDiff { get; set; }

        [DALColumn("rank_count")]
        [DataMember]
        public int RankCount { get; set; }

        [DataMember]
        [DALColumn("rank_order")]
        public int RankOrder { get; set; }

        [DataMember]
        [DALColumn("course_title_no_block")]
        public string course_title_no_block { get; set; }

        [DataMember]
        [DALColumn("schedule_item_type")]
        public string ScheduleItemType { get; set; }

        [DataMember]
        [DALColumn("opponent")]
        public string Opponent { get; set; }

        [DataMember]
        [DALColumn("directions")]
        public string Directions { get; set; }

        [DataMember]
        [DALColumn("canceled_ind")]
        public bool CanceledInd { get; set; }

        [DALColumn("rescheduled_ind")]
        [DataMember]
        public bool RescheduledInd { get; set; }

        /// <summary>
        /// Carries no DALColumn, so its value does not come from a reader column by name.
        /// </summary>
        [DataMember]
        public string CanceledStr { get; set; }

        [DALColumn("association_id")]
        [DataMember]
        public int AssociationId { get; set; }

        [DataMember]
        [DALColumn("course_title_full")]
        public string CourseTitleFull { get; set; }

        [DALColumn("level_description")]
        [DataMember]
        public string LevelDescription { get; set; }

        [DALColumn("ath_home_away")]
        [DataMember]
        public string AthHomeAway { get; set; }

        [DataMember]
        [DALColumn("contact")]
        public string Contact { get; set; }

        [DataMember]
        [DALColumn("contact_email")]
        public string ContactEmail { get; set; }

        [DataMember]
        [DALColumn("contact_id")]
        public int ContactId { get; set; }

        [DataMember]
        [DALColumn("attendance_display")]
        public string AttendanceDisplay { get; set; }

        [DataMember]
        [DALColumn("attendance_ind")]
        public int AttendanceInd { get; set; }

        [DataMember]
        [DALColumn("attendance_comment")]
        public string AttendanceComment { get; set; }

        [DataMember]
        [DALColumn("linkable_course_page")]
        public bool LinkableCoursePage { get; set; }

        /// <summary>
        /// Read from the reschedule_note column but not a DataMember, so it is not serialized
        /// itself; clients see it only as the text of RescheduledNote.
        /// </summary>
        [DALColumn("reschedule_note")]
        public DateTime RescheduledDate { get; set; }

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _rescheduledNote;
        /// <summary>
        /// Formats RescheduledDate with ddd MMM d: abbreviated day name, abbreviated month name and
        /// day number without a leading zero, in the current culture. DateTime.MinValue gives an
        /// empty string. Like the time strings, it is recomputed on every read.
        /// </summary>
        [DataMember]
        public string RescheduledNote
        {
            get
            {
                if (RescheduledDate == DateTime.MinValue) return "";
                return _rescheduledNote = RescheduledDate.ToString("ddd MMM d");
            }
            set { _rescheduledNote = value; }
        }

        [DataMember]
        [DALColumn("additional_details")]
        public bool AdditionalDetails { get; set; }

        [DataMember]
        [DALColumn("schedule_id")]
        public int ScheduleId { get; set; }

        [DataMember]
        [DALColumn("display_attendance")]
        public bool DisplayAttendance { get; set; }

        /// <summary>
        /// Not mapped to a column; ScheduleMyDayCalendar sets it to the row's position in the
        /// result.
        /// </summary>
        [DataMember]
        public int Index { get; set; }

        [DataMember]
        [DALColumn("faculty_user_id")]
        public int FacultyUserId { get; set; }

        [DataMember]
        [DALColumn("teacher")]
        public string Teacher { get; set; }

        [DataMember]
        [DALColumn("use_onCampus_att")]
        public bool UseOnCampusAtt { get; set; }

        /// <summary>
        /// Returns the rows in reader order for the given view and date range. sDate and eDate go
        /// to the provider unchanged, so whether the bounds are inclusive is decided there.
        /// </summary>
        public static List<ScheduleItem> ScheduleFacultyList(int schoolId, int viewId, int loggedInUserId, DateTime sDate, DateTime eDate)
        {
            // The cast throws InvalidCastException if the school's provider does not implement
            // IDbDataProviderForSchedule; the same holds in every fetch method here.
            IDataReader rdr = ((IDbDataProviderForSchedule)DbProviderFactory.GetDbProvider(schoolId))
                .ScheduleFacultyList(viewId, loggedInUserId, sDate, eDate);
            // FillList's result is typed as cList and returned as List<ScheduleItem>, which
            // compiles only because cList derives from it.
            cList<ScheduleItem> fullList = cCBO.FillList<ScheduleItem>(rdr);
            return fullList;
        }

        /// <summary>
        /// Same flow as ScheduleFacultyList but calls the provider's student query.
        /// </summary>
        public static List<ScheduleItem> ScheduleStudentList(int schoolId, int viewId, int loggedInUserId, DateTime sDate, DateTime eDate)
        {
            IDataReader rdr = ((IDbDataProviderForSchedule)DbProviderFactory.GetDbProvider(schoolId))
                .ScheduleStudentList(viewId, loggedInUserId, sDate, eDate);
            cList<ScheduleItem> fullList = cCBO.FillList<ScheduleItem>(rdr);
            return fullList;
        }

        /// <summary>
        /// mydayDate and viewerPersonaId may be null and are passed to the provider as such.
        /// </summary>
        public static List<ScheduleItem> ScheduleMyDayCalendar(int schoolId, int userId, DateTime? mydayDate, int loggedInUserId, int? viewerPersonaId)
        {
            IDataReader rdr = ((IDbDataProviderForSchedule)DbProviderFactory.GetDbProvider(schoolId))
                .ScheduleMyDayCalendar(userId, mydayDate, loggedInUserId, viewerPersonaId);
            var fullList = cCBO.FillList<ScheduleItem>(rdr);
            // Numbers rows from zero in the order the reader returned them, so with three rows
            // Index becomes 0, 1 and 2.
            var index = 0;
            foreach (var item in fullList)
            {
                item.Index = index;
                index++;
            }
            return fullList;
        }

        public static List<ScheduleItem> ScheduleMyDayCalendarStudent(int schoolId, int userId, int loggedInUserId, DateTime? scheduleDate,
          int personaId)
        {
            // Rejects the call before any database work when personaId is 2 and the requested
            // userId is not the caller's own id. With any other personaId, or when the two ids
            // match, the query runs. The thrown type is cBLAuthorizationException with the message
            // Invalid Access.
            if ((personaId == (int)ePersonas.Student) && userId != loggedInUserId)
            {
                throw new cBLAuthorizationException("Invalid Access");
            }
            IDataReader rdr = ((IDbDataProviderForSchedule)DbProviderFactory.GetDbProvider(schoolId))
                .ScheduleMyDayCalendarStudent(userId, loggedInUserId, scheduleDate, personaId);
            cList<ScheduleItem> fullList = cCBO.FillList<ScheduleItem>(rdr);
            return fullList;
        }

        /// <summary>
        /// Every argument after schoolId goes to the provider unchanged, and a null departmentId
        /// stays null.
        /// </summary>
        public static List<ScheduleItem> ScheduleSectionInfo(int schoolId,
            int offeringType,
            int levelNum,
            int durationId,
            int? departmentId,
            int startNum,
            int numRows,
            int showType)
        {           
            var rdr = ((IDbDataProviderForSchedule)DbProviderFactory.GetDbProvider(schoolId))
                .ScheduleSectionInfo(offeringType, levelNum, durationId, departmentId, startNum, numRows, showType);
            var fullList = cCBO.FillList<ScheduleItem>(rdr);
            return fullList;
        }
    }
}
