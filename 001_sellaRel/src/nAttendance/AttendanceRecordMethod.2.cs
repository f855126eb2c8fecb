/*
 * Loads attendance record methods with their offerings and schedule sets from one multi-result
 * database read, and saves a method by turning its child lists into XML strings.
 * AttendanceRecordMethodList reads three result sets in a fixed order: first the methods, then
 * offerings attached to methods by RecordMethodId, then a combined schedule-set and meeting-time
 * set. That third set is mapped twice and regrouped into a tree. UpdateObject builds OfferingXML
 * and ScheduleSetXML from the lists, passes the whole object to the provider's save call, and
 * stores the id that comes back.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using quateBex;
using cCBO = quateBex.clDBO;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nAttendance;
using quateBex.nBusObjInterfaces;
using System.Runtime.Serialization;
using System.Xml.Linq;
using clEnum;
namespace sellaRel.nAttendance
{
    /// <summary>
    /// Properties marked DALColumn are filled from result columns of the same name. OfferingXML,
    /// ScheduleSetXML, ViewerId, ViewerPersonaId and SchoolYear have no DALColumn, so the list
    /// loader leaves them at their defaults.
    /// </summary>
    public class AttendanceRecordMethod : BaseObj, IAttendanceRecordMethod
    {
        #region Properties

        /// <summary>
        /// Null until the object has been saved. UpdateObject replaces null with 0 before the save
        /// call, then overwrites it with the id the save returns.
        /// </summary>
        private Int32? _recordMethodId;
        [DALColumn("record_method_id")]
        [DataMember]
        public Int32? RecordMethodId { get { return _recordMethodId; } set { _recordMethodId = value; } }

        private Int32 _levelNum;
        [DALColumn("level_num")]
        [DataMember]
        public Int32 LevelNum { get { return _levelNum; } set { _levelNum = value; } }

        private String _levelDescription;
        [DataMember]
        [DALColumn("level_description")]
        public String LevelDescription { get { return _levelDescription; } set { _levelDescription = value; } }

        private Int32 _methodType;
        [DALColumn("method_type")]
        [DataMember]
        public Int32 MethodType { get { return _methodType; } set { _methodType = value; } }

        private Int32? _offeringType;
        [DALColumn("offering_type")]
        [DataMember]
        public Int32? OfferingType { get { return _offeringType; } set { _offeringType = value; } }

        private String _offeringTypeDescription;
        [DataMember]
        [DALColumn("offering_type_description")]
        public String OfferingTypeDescription { get { return _offeringTypeDescription; } set { _offeringTypeDescription = value; } }

        private Int32 _recordBy;
        [DataMember]
        [DALColumn("record_by")]
        public Int32 RecordBy { get { return _recordBy; } set { _recordBy = value; } }

        /// <summary>
        /// Filled only by AttendanceRecordMethodList, and stays null when no offering row points at
        /// this method.
        /// </summary>
        private List<Offering> _offeringList;
        [DataMember]
        public List<Offering> OfferingList { get { return _offeringList; } set { _offeringList = value; } }

        /// <summary>
        /// Written by GenerateOfferingXml just before saving; it is never read back from the
        /// database here.
        /// </summary>
        private String _offeringXML;
        public String OfferingXML { get { return _offeringXML; } set { _offeringXML = value; } }

        private List<ScheduleSet> _scheduleSetList;
        [DataMember]
        public List<ScheduleSet> ScheduleSetList { get { return _scheduleSetList; } set { _scheduleSetList = value; } }

        /// <summary>
        /// Written by GenerateScheduleSetXml just before saving; it holds meeting rows, not
        /// schedule-set rows.
        /// </summary>
        private String _scheduleSetXML;
        public String ScheduleSetXML { get { return _scheduleSetXML; } set { _scheduleSetXML = value; } }

        private Int32 _viewerId;
        public Int32 ViewerId { get { return _viewerId; } set { _viewerId = value; } }

        private Int32 _viewerPersonaId;
        public Int32 ViewerPersonaId { get { return _viewerPersonaId; } set { _viewerPersonaId = value; } }

        private String _schoolYear;
        [DataMember]
        public String SchoolYear { get { return _schoolYear; } set { _schoolYear = value; } }

        #endregion

        #region Methods

        /// <summary>
        /// Builds a flat offerings element with one offering child per list entry; ids 5 and 9 give
        /// two offering elements with id="5" and id="9". On a null or empty list nothing is
        /// written, so any earlier OfferingXML value is kept.
        /// </summary>
        public void GenerateOfferingXml()
        {
            if ((this.OfferingList != null && this.OfferingList.Count > 0))
            {
                XElement xOfferingList = new XElement("offerings");
                XElement xOffering;
                foreach (AttendanceRecordMethod.Offering offering in this.OfferingList)
                {
                    
                    xOffering = new XElement("offering");
                    xOffering.SetAttributeValue("id", offering.OfferingId);
                    xOfferingList.Add(xOffering);
                }

                this.OfferingXML = xOfferingList.ToString();
            }
        }

        /// <summary>
        /// Flattens every schedule set into one meetings element holding one meeting element per
        /// MeetingTime. Sets with no meeting times add nothing, so a list whose sets all lack
        /// meeting times still produces an empty meetings element. A null or empty list leaves
        /// ScheduleSetXML unchanged.
        /// </summary>
        public void GenerateScheduleSetXml()
        {
            if ((this.ScheduleSetList != null && this.ScheduleSetList.Count > 0))
            {
                XElement xScheduleSetList = new XElement("meetings");
                XElement xMeeting;
                foreach (AttendanceRecordMethod.ScheduleSet scheduleSet in this.ScheduleSetList)
                {
                    if ((scheduleSet.MeetingTimeList != null && scheduleSet.MeetingTimeList.Count > 0))
                    {
                        foreach (AttendanceRecordMethod.ScheduleSet.MeetingTime mt in scheduleSet.MeetingTimeList)
                        {
                            xMeeting = new XElement("meeting");
                            // The schedule_set value comes from the meeting time's own
                            // ScheduleSetId, not from the parent ScheduleSet object.
                            xMeeting.SetAttributeValue("schedule_set", mt.ScheduleSetId);
                            xMeeting.SetAttributeValue("meeting_time_id", mt.MeetingTimeId);
                            xMeeting.SetAttributeValue("pattern_num", mt.PatternNum);
                            xMeeting.SetAttributeValue("daily_ordinal", mt.DailyOrdinal);
                            xScheduleSetList.Add(xMeeting);
                        }
                    }
                    
                }

                this.ScheduleSetXML = xScheduleSetList.ToString();
            }
        }

        /// <summary>
        /// The returned list is built from three consecutive result sets of one reader, so the
        /// reading order below must match the order the provider returns them in.
        /// </summary>
        public static List<AttendanceRecordMethod> AttendanceRecordMethodList(int schoolId, int loggedInUserId, String schoolYearLabel, Int32 userId)
        {            
            cLogger.LogBLAction(schoolId, loggedInUserId, "AttendanceStudent.AttendanceStudentList", cEnum.ActionType.List);
            List<AttendanceRecordMethod> lstAttendanceRecordMethod = null;
            using (var rdr = DbProviderFactory.GetDbProvider(schoolId).AttendanceRecordMethodList(schoolYearLabel, userId))
            {
                lstAttendanceRecordMethod = cCBO.FillList<AttendanceRecordMethod>(rdr, false);
                // Moves to the offering result set; FillList reads only the current result set.
                rdr.NextResult();
                
                List<AttendanceRecordMethod.Offering> lstOffering = cCBO.FillList<AttendanceRecordMethod.Offering>(rdr, false);
                foreach (var offering in lstOffering)
                {
                    // Linear search for each offering. Offerings whose RecordMethodId matches no
                    // loaded method are dropped, and a method with a null RecordMethodId can never
                    // match.
                    var recordMethod = lstAttendanceRecordMethod.FirstOrDefault(r => r.RecordMethodId == offering.RecordMethodId);
                    if (recordMethod != null)
                    {
                        if (recordMethod.OfferingList == null)
                            recordMethod.OfferingList = new List<Offering>();
                        recordMethod.OfferingList.Add(offering);
                    }
                }
                rdr.NextResult();

                
                // The reader can be read only once, so the rows are copied into a table that can
                // hand out two fresh readers over the same data.
                using (DataTable dt = new DataTable())
                {
                    dt.Load(rdr); // Load the reader data into the DataTable

                    // Every row becomes a MeetingTime here and also a ScheduleSet on the next
                    // line, because each row carries the columns of both.
                    var lstMeeting = cCBO.FillList<ScheduleSet.MeetingTime>(dt.CreateDataReader());
                    var lstScheduleSet = cCBO.FillList<ScheduleSet>(dt.CreateDataReader());
                    // Keeps the first row for each ScheduleSetId. For example, rows (set 4,
                    // meeting 10), (set 4, meeting 11) and (set 7, meeting 12) give sets 4 and 7,
                    // and set 4 later receives meetings 10 and 11. Grouping ignores
                    // RecordMethodId, so a set that appears under several methods is attached only
                    // to the method named in its first row.
                    var uniqueSchedule = lstScheduleSet.GroupBy(x => x.ScheduleSetId).Select(x => x.First());

                    foreach (var schedule in uniqueSchedule)
                    {
                        var recordMethod = lstAttendanceRecordMethod.FirstOrDefault(r => r.RecordMethodId == schedule.RecordMethodId);
                        if (recordMethod != null)
                        {
                            if (recordMethod.ScheduleSetList == null)
                                recordMethod.ScheduleSetList = new List<ScheduleSet>();
                            // Meeting times are matched to a set only by ScheduleSetId, across all
                            // rows.
                            foreach (var meetingtime in lstMeeting.Where(x => x.ScheduleSetId == schedule.ScheduleSetId))
                            {
                                if (schedule.MeetingTimeList == null)
                                    schedule.MeetingTimeList = new List<ScheduleSet.MeetingTime>();
                                schedule.MeetingTimeList.Add(meetingtime);
                            }
                            // The set is added even when it has no meeting times, and its
                            // MeetingTimeList then stays null.
                            recordMethod.ScheduleSetList.Add(schedule);
                        }
                    }
                }
                     
            }
            // Empty when the first result set has no rows; offering and schedule lists stay null
            // on methods that have no children.
            return lstAttendanceRecordMethod;
        }
        #endregion

        /// <summary>
        /// Offering row, linked to its parent method only through RecordMethodId.
        /// </summary>
        public class Offering
        {
            #region Properties

            private Int32 _recordMethodId;
            [DALColumn("record_method_id")]
            [DataMember]
            public Int32 RecordMethodId { get { return _recordMethodId; } set { _recordMethodId = value; } }

            private Int32 _offeringId;
            [DataMember]
            [DALColumn("offering_id")]
            public Int32 OfferingId { get { return _offeringId; } set { _offeringId = value; } }

            private String _courseTitle;
            [DataMember]
            [DALColumn("course_title")]
            public String CourseTitle { get { return _courseTitle; } set { _courseTitle = value; } }

            #endregion
        }

        /// <summary>
        /// Built from the same rows as MeetingTime, with duplicates per ScheduleSetId removed by
        /// the loader.
        /// </summary>
        public class ScheduleSet
        {

            #region Properties

            private Int32 _recordMethodId;
            [DALColumn("record_method_id")]
            [DataMember]
            public Int32 RecordMethodId { get { return _recordMethodId; } set { _recordMethodId = value; } }

            private Int32 _scheduleSetId;
            [DataMember]
            [DALColumn("schedule_set")]
            public Int32 ScheduleSetId { get { return _scheduleSetId; } set { _scheduleSetId = value; } }

            private String _scheduleSetDescription;
            [DataMember]
            [DALColumn("schedule_set_description")]
            public String ScheduleSetDescription { get { return _scheduleSetDescription; } set { _scheduleSetDescription = value; } }

            private List<MeetingTime> _meetingTimeList;
            [DataMember]
            public List<MeetingTime> MeetingTimeList { get { return _meetingTimeList; } set { _meetingTimeList = value; } }


            #endregion

            /// <summary>
            /// Meeting times are linked to their set through ScheduleSetId, which maps the same
            /// schedule_set column as the parent.
            /// </summary>
            public class MeetingTime
            {
                #region Properties

              

                private Int32 _scheduleSetId;
                [DataMember]
                [DALColumn("schedule_set")]
                public Int32 ScheduleSetId { get { return _scheduleSetId; } set { _scheduleSetId = value; } }

                private Int32 _meetingTimeId;
                [DataMember]
                [DALColumn("meeting_time_id")]
                public Int32 MeetingTimeId { get { return _meetingTimeId; } set { _meetingTimeId = value; } }

                private Int32 _patternNum;
                [DataMember]
                [DALColumn("pattern_num")]
                public Int32 PatternNum { get { return _patternNum; } set { _patternNum = value; } }

                private Int32 _dailyOrdinal;
                [DataMember]
                [DALColumn("daily_ordinal")]
                public Int32 DailyOrdinal { get { return _dailyOrdinal; } set { _dailyOrdinal = value; } }

                private String _daysOfWeek;
                [DataMember]
                [DALColumn("days_of_week")]
                public String DaysOfWeek { get { return _daysOfWeek; } set { _daysOfWeek = value; } }

                private DateTime _beginTime;
                [DataMember]
                [DALColumn("begin_time")]
                public DateTime BeginTime { get { return _beginTime; } set { _beginTime = value; } }

                private DateTime _endTime;
                [DataMember]
                [DALColumn("end_time")]
                public DateTime EndTime { get { return _endTime; } set { _endTime = value; } }


                #endregion
            }


        }


        #region Save


        /// <summary>
        /// The XML must be regenerated before the save so the provider sees the current lists. The
        /// method always returns 0, and the new id is reported only through RecordMethodId.
        /// </summary>
        protected override int UpdateObject(Int32 loggedInUserId)
        {
            // school_id must be set, because reading .Value on an empty nullable throws.
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "AttendanceRecordMethod.UpdateObject", cEnum.ActionType.Update);
            GenerateOfferingXml();
            GenerateScheduleSetXml();
            if(this.RecordMethodId == null)
            {
                // The save call receives 0 rather than null for an object that has never been
                // saved.
                this.RecordMethodId = 0;
            }
            // The provider receives this whole object, including both XML strings, and its
            // returned value becomes the method's id.
            this.RecordMethodId = DbProviderFactory.GetDbProvider(this.school_id.Value).AttendanceRecordMethodSave(this);
            return 0;
        }
        #endregion
    }
}
