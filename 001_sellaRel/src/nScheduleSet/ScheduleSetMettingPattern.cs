/*
 * Plain data shapes for a schedule set's meeting pattern: one pattern with a flag for each
 * weekday, an attendance flag and a nested list of timed meetings. Nothing in this file reads or
 * saves them; only the DALColumn and DataMember attributes connect them to storage and
 * serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using clEnum;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nSchedule;
using sellaRel.nTools;

namespace sellaRel.nScheduleSet
{
    public class ScheduleSetMettingPattern
    {

        [DALColumn("pattern_num")]
        [DataMember]
        public int PatternNum { get; set; }

        /// <summary>
        /// The seven day flags carry no DALColumn tag, unlike PatternNum, so none of them is tied
        /// to a column name here.
        /// </summary>
        [DataMember]
        public bool Sun { get; set; }

        [DataMember]
        public bool Mon { get; set; }

        [DataMember]
        public bool Tue { get; set; }

        [DataMember]
        public bool Wed { get; set; }

        [DataMember]
        public bool Thu { get; set; }

        [DataMember]
        public bool Fri { get; set; }

        [DataMember]
        public bool Sat { get; set; }

        /// <summary>
        /// Null until assigned; nothing in this class creates the list.
        /// </summary>
        [DataMember]
        public List<ScheduleSetMettingTime> MeetingTimeList { get; set; }

        public class ScheduleSetMettingTime
        {
            /// <summary>
            /// Repeats the parent's pattern_num column, so a time row shows which pattern it
            /// belongs to.
            /// </summary>
            [DataMember]
            [DALColumn("pattern_num")]
            public int PatternNum { get; set; }

            [DALColumn("daily_ordinal")]
            [DataMember]
            public int DailyOrdinal { get; set; }

            [DALColumn("begin_time")]
            [DataMember]
            public DateTime BeginTime { get; set; }

            [DataMember]
            [DALColumn("end_time")]
            public DateTime EndTime { get; set; }

            // Members that only SchduleSet.cs had (that copy stays out of the build).
            [DataMember]
            [DALColumn("has_attendance")]
            public bool HasAttendance { get; set; }
        }

        // Members that only SchduleSet.cs had (that copy stays out of the build).
        [DataMember]
        [DALColumn("has_attendance")]
        public bool HasAttendance { get; set; }
    }
}
