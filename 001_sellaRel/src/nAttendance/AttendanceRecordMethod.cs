/*
 * Loads the attendance recording methods for a school year from one data reader with three result
 * sets, and saves a method by turning its child lists into XML strings. AttendanceRecordMethodList
 * reads the result sets in a fixed order: methods first, then offerings, then schedule rows. Each
 * child row is attached to its method by matching RecordMethodId. UpdateObject first rebuilds
 * OfferingXML and ScheduleSetXML from the current lists, then passes the whole object to
 * AttendanceRecordMethodSave and keeps the id it returns. The nested Offering, ScheduleSet and
 * MeetingTime classes map row columns through their DALColumn attributes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Services.Protocols;
using System.Xml.Linq;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAttendance;
using quateBex.nDalInterfaces;

namespace sellaRel.nAttendance
{
    ///<summary>
    /// AttendanceRecordMethod
    /// Business object used to manage Attendance Record Methods in the manage list.
    ///</summary>
    [DataContract]
    public class AttendanceRecordMethod : BaseObj, IAttendanceRecordMethod
    {
        /// <summary>
        /// Gets or sets the id of the Record Method.
        /// </summary>
        [DataMember]
        [DALColumn("record_method_id")]
        public int? RecordMethodId { get; set; }

        /// <summary>
        /// Gets or sets the level number of the Record Method.
        /// </summary>
        [DataMember]
        [DALColumn("level_num")]
        public int LevelNum { get; set; }

        /// <summary>
        /// Gets or sets the level description of the Record Method.
        /// </summary>
        [DataMember]
        [DALColumn("level_description")]
        public string LevelDescription { get; set; }

        /// <summary>
        /// Gets or sets the method type of the Record Method.
        /// </summary>
        [DataMember]
        [DALColumn("method_type")]
        public int MethodType { get; set; }

        /// <summary>
        /// Gets or sets the offering type of the Record Method.
        /// </summary>
        [DataMember]
        [DALColumn("offering_type")]
        public int? OfferingType { get; set; }

        /// <summary>
        /// Gets or sets the offering description of the Record Method.
        /// </summary>
        [DataMember]
        [DALColumn("offering_type_description")]
        public string OfferingTypeDescription { get; set; }

        /// <summary>
        /// Gets or sets the record by of the Record Method.
        /// </summary>
        [DataMember]
        [DALColumn("record_by")]
        public int RecordBy { get; set; }

        /// <summary>
        /// Gets or sets the offering list of the Record Method.
        /// </summary>
        [DataMember]
        public List<Offering> OfferingList { get; set; }

        /// <summary>
        /// Gets or sets the offering XML of the Record Method.
        /// </summary>
        public string OfferingXML { get; set; }

        /// <summary>
        /// Generates the XML string of offerings in the OfferingList to be used in Attendance Record Method
        /// Save stored procedure.
        /// </summary>
        public void GenerateOfferingXml()
        {
            // When the list is null or empty, OfferingXML is not touched and keeps whatever value
            // it held before, which may be null or XML from an earlier call.
            if (OfferingList != null && OfferingList.Count > 0)
            {
                // Two offerings with ids 12 and 40 give an offerings root with two children,
                // offering id="12" and offering id="40".
                XElement offerings = new XElement("offerings");
                XElement offeringElement;

                foreach (Offering item in OfferingList)
                {
                    offeringElement = new XElement("offering");
                    offeringElement.SetAttributeValue("id", item.OfferingId);

                    offerings.Add(offeringElement);
                }

                // The XML is assigned only after every offering has been added, so a partial list
                // is never exposed.
                OfferingXML = offerings.ToString();
            }
        }

        /// <summary>
        /// Gets or sets the schedule set list of the Record Method.
        /// </summary>
        [DataMember]
        public List<ScheduleSet> ScheduleSetList { get; set; }

        /// <summary>
        /// Gets or sets the schedule set XML of the Record Method.
        /// </summary>
        public string ScheduleSetXML { get; set; }

        /// <summary>
        /// Generates the XML string of schedule sets in the ScheduleSetList to be used in Attendance Record Method
        /// Save stored procedure.
        /// </summary>
        public void GenerateScheduleSetXml()
        {
            // As with offerings, a null or empty list leaves ScheduleSetXML unchanged.
            if (ScheduleSetList != null && ScheduleSetList.Count > 0)
            {
                // Meeting times from every schedule set are flattened into this single meetings
                // element. If the list has sets but none of them has meeting times, the result is
                // an empty meetings element rather than an unchanged value.
                XElement meetings = new XElement("meetings");
                XElement meetingElement;

                foreach (ScheduleSet item in ScheduleSetList)
                {
                    if (item.MeetingTimeList != null && item.MeetingTimeList.Count > 0)
                    {
                        foreach (ScheduleSet.MeetingTime time in item.MeetingTimeList)
                        {
                            meetingElement = new XElement("meeting");
                            // The schedule set id comes from the meeting time itself. For loaded
                            // data it equals the parent set's id, because the loader only attaches
                            // times whose ScheduleSetId matches that set.
                            meetingElement.SetAttributeValue("schedule_set", time.ScheduleSetId);
                            meetingElement.SetAttributeValue("meeting_time_id", time.MeetingTimeId);
                            meetingElement.SetAttributeValue("pattern_num", time.PatternNum);
                            // Only these four values are written. DaysOfWeek, BeginTime and
                            // EndTime are not part of the XML.
                            meetingElement.SetAttributeValue("daily_ordinal", time.DailyOrdinal);

                            meetings.Add(meetingElement);
                        }
                    }
                }

                ScheduleSetXML = meetings.ToString();
            }
        }

        /// <summary>
        /// Gets or sets the viewer id
        /// </summary>
        public int ViewerId { get; set; }

        /// <summary>
        /// Gets or sets the viewer persona id
        /// </summary>
        [DataMember]
        public int ViewerPersonaId { get; set; }

        /// <summary>
        /// Gets or sets the school year label.
        /// </summary>
        /// <value>The school year label.</value>
        [DataMember]
        public string SchoolYear { get; set; }

        /// <summary>
        /// AttendanceRecordMethod.AttendanceRecordMethodList
        /// Returns a list of record methods associated with a school year label.
        /// </summary>
        /// <param name="schoolId">ID of the school.</param>
        /// <param name="loggedInUserId">ID of the logged in user.</param>
        /// <param name="schoolYearLabel">The school year label.</param>
        /// <param name="userId">The user ID.</param>
        public static List<AttendanceRecordMethod> AttendanceRecordMethodList(int schoolId, int loggedInUserId,
            string schoolYearLabel, int userId)
        {
            var objList = new List<AttendanceRecordMethod>();

            // The provider is chosen by schoolId and cast to the attendance interface. The using
            // block disposes the reader after all three result sets have been read.
            using (var dr = ((IDbDataProviderForAttendance)DbProviderFactory.GetDbProvider(schoolId)).
                AttendanceRecordMethodList(schoolYearLabel, userId))
            {
                // The first result set holds one row per record method, and those rows become the
                // list that is returned.
                objList = cCBO.FillList<AttendanceRecordMethod>(dr, false);

                // Moves to the second result set. The three reads below depend on the provider
                // returning methods, then offerings, then schedule rows, in exactly that order.
                dr.NextResult();

                // An offering whose RecordMethodId matches no method is dropped. Methods with no
                // offerings keep a null OfferingList rather than an empty one.
                foreach (var offering in cCBO.FillList<AttendanceRecordMethod.Offering>(dr, false))
                {
                    // The search is linear, so the cost grows with methods times offerings. A
                    // method whose RecordMethodId is null never matches, because the lifted
                    // comparison of a null int? with an int is false.
                    var record = objList
                                .FirstOrDefault(r => r.RecordMethodId == offering.RecordMethodId);

                    if (record != null)
                    {
                        if (record.OfferingList == null)
                            record.OfferingList = new List<Offering>();

                        record.OfferingList.Add(offering);
                    }
                }

                // Moves to the third result set, where each row carries both a meeting time and
                // the columns of its schedule set.
                dr.NextResult();

                // The rows are buffered in a DataTable because a data reader is forward only.
                // Buffering lets the same rows be read twice, once as MeetingTime objects and once
                // as ScheduleSet objects.
                using (var scheduleTable = new DataTable())
                {
                    scheduleTable.Load(dr);

                    // These are all meeting times for all sets. They are split per set in the loop
                    // below.
                    var record_method_meeting_times = cCBO.FillList<AttendanceRecordMethod.ScheduleSet.MeetingTime>(scheduleTable.CreateDataReader());

                    // Schedule set columns repeat on every meeting row, so grouping by
                    // ScheduleSetId keeps the first row of each set. Rows (set 3, time 1), (set 3,
                    // time 2) and (set 5, time 1) yield one set 3 and one set 5, each tied to the
                    // RecordMethodId of its first row.
                    foreach (ScheduleSet schedule in cCBO.FillList<AttendanceRecordMethod.ScheduleSet>(scheduleTable.CreateDataReader()).GroupBy(x => x.ScheduleSetId).Select(x => x.First()))
                    {
                        var record = objList
                                    .FirstOrDefault(r => r.RecordMethodId == schedule.RecordMethodId);

                        if (record != null)
                        {
                            if (record.ScheduleSetList == null)
                                record.ScheduleSetList = new List<ScheduleSet>();

                            // This attaches every meeting time with the same set id. In the
                            // example, set 3 gets times 1 and 2 and set 5 gets time 1.
                            // MeetingTimeList is created only when a match exists, so a set with
                            // no times keeps a null list.
                            foreach (ScheduleSet.MeetingTime time in record_method_meeting_times.Where(x => x.ScheduleSetId == schedule.ScheduleSetId))
                            {
                                if (schedule.MeetingTimeList == null) schedule.MeetingTimeList = new List<ScheduleSet.MeetingTime>();
                                schedule.MeetingTimeList.Add(time);
                            }

                            // The set is added to its method only after its meeting times are
                            // attached.
                            record.ScheduleSetList.Add(schedule);
                        }
                    }
                }
            }

            // Each method's OfferingList and ScheduleSetList stay null when it had no matching
            // rows.
            return objList;
        }

        ///<summary>
        /// AttendanceRecordMethod.UpdateObject
        /// Overrides the BaseObj.UpdateObject function and saves the contents of the object in the database.
        ///</summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            // Both XML strings are rebuilt from the current lists before saving, since the whole
            // object is passed to the provider. Their summaries say the strings feed the save
            // stored procedure.
            GenerateOfferingXml();
            GenerateScheduleSetXml();

            // A method without an id is sent to the save with id 0 rather than null.
            if (RecordMethodId == null)
                RecordMethodId = 0;

            // The provider is chosen by the school_id inherited from BaseObj. Its return value
            // replaces RecordMethodId, so after a save the object carries the id the save reports.
            RecordMethodId = ((IDbDataProviderForAttendance)DbProviderFactory.GetDbProvider(school_id.Value)).
                AttendanceRecordMethodSave(this);

            // The result is always 0, whatever the save did. Callers read the saved id from
            // RecordMethodId instead.
            return 0;
        }

        ///<summary>
        /// AttendanceRecordMethod.Offering
        /// Manages the associated offering data of Record Methods.
        ///</summary>
        public class Offering
        {
            /// <summary>
            /// Gets or sets the id of the Record Method.
            /// </summary>
            [DataMember]
            [DALColumn("record_method_id")]
            public int RecordMethodId { get; set; }

            /// <summary>
            /// Gets or sets the id of the Offering.
            /// </summary>
            [DataMember]
            [DALColumn("offering_id")]
            public int OfferingId { get; set; }

            /// <summary>
            /// Gets or sets the course title of the Offering.
            /// </summary>
            [DataMember]
            [DALColumn("course_title")]
            public string CourseTitle { get; set; }
        }

        /// <summary>
        /// AttendanceRecordMethod.ScheduleSet
        /// Manages the associated schedule set data of Record Methods.
        /// </summary>
        public class ScheduleSet
        {
            /// <summary>
            /// Gets or sets the id of the Record Method.
            /// </summary>
            [DataMember]
            [DALColumn("record_method_id")]
            public int RecordMethodId { get; set; }

            /// <summary>
            /// Gets or sets the id of the schedule set.
            /// </summary>
            [DataMember]
            [DALColumn("schedule_set")]
            public int ScheduleSetId { get; set; }

            /// <summary>
            /// Gets or sets the description of the schedule set.
            /// </summary>
            [DataMember]
            [DALColumn("schedule_set_description")]
            public string ScheduleSetDescription { get; set; }

            /// <summary>
            /// Gets or sets the list of meetings in this schedule set.
            /// </summary>
            [DataMember]
            public List<MeetingTime> MeetingTimeList { get; set; }

            ///<summary>
            /// AttendanceRecordMethod.ScheduleSet.MeetingTime
            /// Manages the meeting time data of a Record Method Schedule Set.
            ///</summary>
            public class MeetingTime
            {
                /// <summary>
                /// Gets or sets the id of the schedule set.
                /// </summary>
                [DataMember]
                [DALColumn("schedule_set")]
                public int ScheduleSetId { get; set; }

                /// <summary>
                /// Gets or sets the id of the meeting time (period).
                /// </summary>
                [DataMember]
                [DALColumn("meeting_time_id")]
                public int MeetingTimeId { get; set; }

                /// <summary>
                /// Gets or sets the number of the group (or pattern) that meeting times are organized by.
                /// </summary>
                [DataMember]
                [DALColumn("pattern_num")]
                public int PatternNum { get; set; }

                /// <summary>
                /// Gets or sets the daily ordinal of the meeting's days of week (all weeks of month).
                /// </summary>
                [DataMember]
                [DALColumn("daily_ordinal")]
                public int DailyOrdinal { get; set; }

                /// <summary>
                /// Gets or sets the days of the week that the meeting occurs on.
                /// </summary>
                [DataMember]
                [DALColumn("days_of_week")]
                public string DaysOfWeek { get; set; }

                /// <summary>
                /// Gets or sets the time that the meeting starts in a 24 hour format.
                /// </summary>
                [DataMember]
                [DALColumn("begin_time")]
                public DateTime BeginTime { get; set; }

                /// <summary>
                /// Gets or sets the time that the meeting ends in a 24 hour format.
                /// </summary>
                [DataMember]
                [DALColumn("end_time")]
                public DateTime EndTime { get; set; }
            }
        }
    }
}
