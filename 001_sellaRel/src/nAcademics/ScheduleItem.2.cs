/*
 * Represents one schedule entry, with course, time, room, attendance and event fields, and loads
 * lists of such entries. Most properties carry a DALColumn attribute naming a result column and a
 * DataMember attribute so they are serialized; MyDayStartTime, MyDayEndTime and RescheduledNote
 * are computed from date fields instead. Each static method gets the school's data provider, casts
 * it to IDbDataProviderForSchedule, calls the matching query for a reader and passes it to
 * cCBO.FillList. ScheduleMyDayCalendar then numbers the items, and ScheduleMyDayCalendarStudent
 * checks access before querying.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using sellaRel;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nDB;

namespace sellaRel.nAcademics
{
    /// <summary>
    /// Under a DataContract only members marked DataMember are serialized, so RescheduledDate,
    /// which lacks that mark, is left out of the output.
    /// </summary>
    [DataContract(Namespace = "")]
    public class ScheduleItem : BaseObj
    {
        #region Member Variables
        private string _courseTitle;
        private DateTime _calendarDate;
        private DateTime _startTime;
        /// <summary>
        /// Written by MyDayStartTime's getter and setter but never read back: the getter always
        /// recomputes its result from _startTime, so a value assigned through the setter does not
        /// change what is returned.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private String _startTimestring;
        private DateTime _endTime;
        /// <summary>
        /// Same pattern as _startTimestring, for MyDayEndTime and _endTime.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private String _endTimestring;
        private string _block;
        private int _blockId;
        private string _sectionIdentifier;
        private string _holiday;
        private string _room;
        private string _levelAbbr;
        private int _publishGroupToUser;
        private int _sectionid;
        private int _offeringType;
        private int _attendanceTaken;
        private Boolean _attendanceRequired;
        private string _dayLabel;
        private string _roomNumber;
        private string _buildingName;
        private int _numAbsent;
        private int _rankNum;
        /// <summary>
        /// Written by RescheduledNote, whose getter always rebuilds the text from RescheduledDate
        /// rather than returning this field.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _rescheduledNote;
        private int _minuteDiff;
        private int _rankCount;
        private int _rankOrder;
        private string _coursetitlenoblock;
        private string _scheduleItemType;
        private string _opponent;
        private string _directions;
        /// <summary>
        /// _canceledInd and _rescheduledInd are bools filled from indicator columns; CanceledStr is
        /// a separate string and nothing in this class derives it from _canceledInd.
        /// </summary>
        private bool _canceledInd;
        private bool _rescheduledInd;
        private string _canceledStr;
        private int _associationId;
        private string _courseTitleFull;
        private string _levelDescription;
        private string _athHomeAway;
        private string _contact;
        private string _contactEmail;
        private int _contactId;
        private string _attendanceDisplay;
        private int _attendanceInd;
        private string _attendanceComment;
        private bool _linkableCoursePage;
        private DateTime _rescheduledTime;
        private bool _hasAdditionalDetails;
        private int _scheduleId;
        private bool _displayAttendance;
        private int _index;
        #endregion

        #region Properties
        [DALColumn("course_title")]
        [DataMember]
        public string CourseTitle
        {
            get { return _courseTitle; }
            set { _courseTitle = value; }
        }

        /// <summary>
        /// CalendarDate is kept apart from StartTime and EndTime; nothing in this class combines
        /// the date with the times.
        /// </summary>
        [DALColumn("calendar_date")]
        [DataMember]
        public DateTime CalendarDate
        {
            get { return _calendarDate; }
            set { _calendarDate = value; }
        }

        /// <summary>
        /// StartTime and EndTime hold full DateTime values; MyDayStartTime and MyDayEndTime expose
        /// only their time-of-day text.
        /// </summary>
        [DataMember]
        [DALColumn("start_time")]
        public DateTime StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        [DALColumn("end_time")]
        [DataMember]
        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        [DALColumn("block")]
        [DataMember]
        public string Block
        {
            get { return _block; }
            set { _block = value; }
        }

        [DataMember]
        [DALColumn("block_id")]
        public int BlockId
        {
            get { return _blockId; }
            set { _blockId = value; }
        }

        [DataMember]
        [DALColumn("section_identifier")]
        public string SectionIdentifier
        {
            get { return _sectionIdentifier; }
            set { _sectionIdentifier = value; }
        }

        [DataMember]
        [DALColumn("holiday")]
        public string Holiday
        {
            get { return _holiday; }
            set { _holiday = value; }
        }

        [DALColumn("room")]
        [DataMember]
        public string Room
        {
            get { return _room; }
            set { _room = value; }
        }

        [DataMember]
        [DALColumn("level_abbreviation")]
        public string LevelAbbr
        {
            get { return _levelAbbr; }
            set { _levelAbbr = value; }
        }

        [DALColumn("publish_group_to_user")]
        [DataMember]
        public int PublishGroupToUser
        {
            get { return _publishGroupToUser; }
            set { _publishGroupToUser = value; }
        }

        [DataMember]
        [DALColumn("section_id")]
        public int SectionId
        {
            get { return _sectionid; }
            set { _sectionid = value; }
        }

        [DALColumn("offering_type")]
        [DataMember]
        public int OfferingType
        {
            get { return _offeringType; }
            set { _offeringType = value; }
        }

        [DataMember]
        [DALColumn("attendance_taken")]
        public int AttendanceTaken
        {
            get { return _attendanceTaken; }
            set { _attendanceTaken = value; }
        }

        [DALColumn("attendance_required")]
        [DataMember]
        public Boolean AttendanceRequired
        {
            get { return _attendanceRequired; }
            set { _attendanceRequired = value; }
        }

        [DataMember]
        [DALColumn("day_label")]
        public string DayLabel
        {
            get { return _dayLabel; }
            set { _dayLabel = value; }
        }

        [DALColumn("room_number")]
        [DataMember]
        public string RoomNumber
        {
            get { return _roomNumber; }
            set { _roomNumber = value; }
        }

        [DALColumn("building_name")]
        [DataMember]
        public string BuildingName
        {
            get { return _buildingName; }
            set { _buildingName = value; }
        }

        [DataMember]
        [DALColumn("num_absent")]
        public int NumAbsent
        {
            get { return _numAbsent; }
            set { _numAbsent = value; }
        }

        [DataMember]
        [DALColumn("rank_num")]
        public int RankNum
        {
            get { return _rankNum; }
            set { _rankNum = value; }
        }

        /// <summary>
        /// Has no DALColumn attribute; it is derived on each read from StartTime, so it is only
        /// meaningful after StartTime is set.
        /// </summary>
        [DataMember]
        public string MyDayStartTime
        {
            get
            {
                
                    // DateTime.MinValue, the default for an unset DateTime, is treated as no time
                    // and yields an empty string. Any other value is formatted by
                    // ToShortTimeString in the current culture: 14:30 gives 2:30 PM under en-US
                    // and 14:30 under many other cultures.
                    if (_startTime == DateTime.MinValue)
                    {
                        return "";
                    }
                    else
                    {
                        return _startTimestring = _startTime.ToShortTimeString();
                    }
            }
            set { _startTimestring = value; }
        }

        [DataMember]
        public string MyDayEndTime
        {
            get
            {
                
                    // Mirrors MyDayStartTime: an EndTime of DateTime.MinValue gives an empty
                    // string, and any other value gives its short time string in the current
                    // culture. The cached _endTimestring is overwritten on each read.
                    if (_endTime == DateTime.MinValue)
                    {
                        return "";
                    }
                    else
                    {
                        return _endTimestring = _endTime.ToShortTimeString();
                    }
            }
            set { _endTimestring = value; }
        }

        [DALColumn("minute_diff")]
        [DataMember]
        public int MinuteDiff
        {
            get { return _minuteDiff; }
            set { _minuteDiff = value; }
        }

        [DALColumn("rank_count")]
        [DataMember]
        public int RankCount
        {
            get { return _rankCount; }
            set { _rankCount = value; }
        }

        [DALColumn("rank_order")]
        [DataMember]
        public int RankOrder
        {
            get { return _rankOrder; }
            set { _rankOrder = value; }
        }

        [DataMember]
        [DALColumn("course_title_no_block")]
        public string course_title_no_block
        {
            get { return _coursetitlenoblock; }
            set { _coursetitlenoblock = value; } 
        }

        [DALColumn("schedule_item_type")]
        [DataMember]
        public string ScheduleItemType
        {
            get { return _scheduleItemType; }
            set { _scheduleItemType = value; }
        }

        [DataMember]
        [DALColumn("opponent")]
        public string Opponent
        {
            get { return _opponent; }
            set { _opponent = value; }
        }

        [DataMember]
        [DALColumn("directions")]
        public string Directions
        {
            get { return _directions; }
            set { _directions = value; }
        }

        [DALColumn("canceled_ind")]
        [DataMember]
        public Boolean CanceledInd
        {
            get { return _canceledInd; }
            set { _canceledInd = value; }
        }

        [DALColumn("rescheduled_ind")]
        [DataMember]
        public Boolean RescheduledInd
        {
            get { return _rescheduledInd; }
            set { _rescheduledInd = value; }
        }

        /// <summary>
        /// Has no DALColumn attribute, unlike the properties around it, so it is not named for any
        /// result column, and nothing in this class sets it.
        /// </summary>
        [DataMember]
        public string CanceledStr
        {
            get { return _canceledStr; }
            set { _canceledStr = value; }
        }


        [DataMember]
        [DALColumn("association_id")]
        public int AssociationId
        {
            get { return _associationId; }
            set { _associationId = value; }
        }

        [DataMember]
        [DALColumn("course_title_full")]
        public string CourseTitleFull
        {
            get { return _courseTitleFull; }
            set { _courseTitleFull = value; }
        }

        [DALColumn("level_description")]
        [DataMember]
        public string LevelDescription
        {
            get { return _levelDescription; }
            set { _levelDescription = value; }
        }

        [DataMember]
        [DALColumn("ath_home_away")]
        public string AthHomeAway
        {
            get { return _athHomeAway; }
            set { _athHomeAway = value; }
        }

        [DataMember]
        [DALColumn("contact")]
        public string Contact
        {
            get { return _contact; }
            set { _contact = value; }
        }

        [DALColumn("contact_email")]
        [DataMember]
        public string ContactEmail
        {
            get { return _contactEmail; }
            set { _contactEmail = value; }
        }

        [DataMember]
        [DALColumn("contact_id")]
        public int ContactId
        {
            get { return _contactId; }
            set { _contactId = value; }
        }

        [DataMember]
        [DALColumn("attendance_display")]
        public string AttendanceDisplay
        {
            get { return _attendanceDisplay; }
            set { _attendanceDisplay = value; }
        }

        [DALColumn("attendance_ind")]
        [DataMember]
        public int AttendanceInd
        {
            get { return _attendanceInd; }
            set { _attendanceInd = value; }
        }

        [DALColumn("attendance_comment")]
        [DataMember]
        public string AttendanceComment
        {
            get { return _attendanceComment; }
            set { _attendanceComment = value; }
        }

        [DALColumn("linkable_course_page")]
        [DataMember]
        public Boolean LinkableCoursePage
        {
            get { return _linkableCoursePage; }
            set { _linkableCoursePage = value; }
        }

        /// <summary>
        /// Mapped from the reschedule_note column but read as a DateTime. It has no DataMember
        /// attribute, so it is not serialized itself; clients see it only through the formatted
        /// RescheduledNote.
        /// </summary>
        [DALColumn("reschedule_note")]
        public DateTime RescheduledDate
        {
            get { return _rescheduledTime; }
            set { _rescheduledTime = value; }
        }

        [DataMember]
        public string RescheduledNote
        {
            get {
                        // An unset RescheduledDate (DateTime.MinValue) gives an empty string. Any
                        // other date uses the custom pattern ddd MMM d: abbreviated day name,
                        // abbreviated month name and day of month without a leading zero, with
                        // names from the current culture and no year or time.
                        if (RescheduledDate == DateTime.MinValue)
                        {
                            return "";
                        }
                        else
                        {
                            return _rescheduledNote = RescheduledDate.ToString("ddd MMM d");
                        }
            }
            set { _rescheduledNote = value; }
        }

        [DALColumn("additional_details")]
        [DataMember]
        public Boolean AdditionalDetails
        {
            get { return _hasAdditionalDetails; }
            set { _hasAdditionalDetails = value; }
        }

        [DataMember]
        [DALColumn("schedule_id")]
        public int ScheduleId
        {
            get { return _scheduleId; }
            set { _scheduleId = value; }
        }

        [DALColumn("display_attendance")]
        [DataMember]
        public Boolean DisplayAttendance
        {
            get { return _displayAttendance; }
            set { _displayAttendance = value; }
        }

        /// <summary>
        /// Not tied to a column; ScheduleMyDayCalendar sets it to the item's position in the
        /// returned list, and it is serialized so clients receive that position.
        /// </summary>
        [DataMember]
        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Passes the view and date range straight to the provider, so filtering and ordering come
        /// from its query, and returns the filled list without further changes. ScheduleStudentList
        /// follows the same steps with the student query.
        /// </summary>
        public static List<ScheduleItem> ScheduleFacultyList(int schoolId, int viewId, int loggedInUserId, DateTime sDate, DateTime eDate)
        {
            IDbDataProviderForSchedule dataProvider = (IDbDataProviderForSchedule)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader dataReader = dataProvider.ScheduleFacultyList(viewId, loggedInUserId, sDate, eDate);
            cList<ScheduleItem> cboList = cCBO.FillList<ScheduleItem>(dataReader);
            return cboList;
        }

        public static List<ScheduleItem> ScheduleStudentList(int schoolId, int viewId, int loggedInUserId, DateTime sDate, DateTime eDate)
        {
            IDbDataProviderForSchedule dataProvider = (IDbDataProviderForSchedule)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader dataReader = dataProvider.ScheduleStudentList(viewId, loggedInUserId, sDate, eDate);
            cList<ScheduleItem> cboList = cCBO.FillList<ScheduleItem>(dataReader);
            return cboList;
        }

        /// <summary>
        /// mydayDate and viewerPersonaId are nullable and are passed on unchanged, so the provider
        /// decides what a missing date or persona means.
        /// </summary>
        public static List<ScheduleItem> ScheduleMyDayCalendar(int schoolId, int userId, DateTime? mydayDate, int loggedInUserId, int? viewerPersonaId)
        {
            IDbDataProviderForSchedule dataProvider = (IDbDataProviderForSchedule)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader dataReader = dataProvider.ScheduleMyDayCalendar(userId, mydayDate, loggedInUserId, viewerPersonaId);
            cList<ScheduleItem> cboList = cCBO.FillList<ScheduleItem>(dataReader);

            // Numbers items from zero in the order the reader returned them, so three rows get
            // Index 0, 1 and 2, and an empty result stays empty. This must run after FillList
            // because Index is not filled from a column.
            int i = 0;
            foreach (ScheduleItem si in cboList)
            {
                si.Index = i;
                i++;
            }
            return cboList;
        }

        /// <summary>
        /// Unlike ScheduleMyDayCalendar, no numbering step runs after FillList here, so Index is
        /// not set by this method.
        /// </summary>
        public static List<ScheduleItem> ScheduleMyDayCalendarStudent(int schoolId, int userId, int loggedInUserId, DateTime? scheduleDate, int personaId)
        {
            // Only the student persona is checked here: a student may request only their own
            // schedule. For example, userId 5 with loggedInUserId 7 throws
            // cBLAuthorizationException before the provider is contacted, while other personas go
            // straight to the query.
            if (personaId == (int)LoginContext.PersonaType.Student)
            {
                if (userId != loggedInUserId) { throw new sellaRel.nBlExceptions.cBLAuthorizationException("Invalid Access"); }
            }
            // Reached only after the persona check; personaId is forwarded to the query as well as
            // used for that check.
            IDbDataProviderForSchedule dataProvider = (IDbDataProviderForSchedule)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader dataReader = dataProvider.ScheduleMyDayCalendarStudent(userId, loggedInUserId, scheduleDate, personaId);
            cList<ScheduleItem> cboList = cCBO.FillList<ScheduleItem>(dataReader);
            return cboList;
        }
        #endregion
    }
}
