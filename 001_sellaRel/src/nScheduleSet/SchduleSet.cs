/*
 * Holds the data shapes for a schedule set. It covers role access, meeting patterns and day
 * rotations. Role access rows are read as a list through the schedule data provider of the school,
 * and each row can save itself through the same provider. A meeting pattern flags the weekdays it
 * meets on and holds its meeting times. A rotation holds weeks, each week holds days, and each day
 * holds block meetings. The child rows repeat the week, day and pattern numbers of their parents.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nSchedule;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using sellaRel.nTools;

namespace sellaRel.nScheduleSet
{
    #region "Data Contract class"
    /// <summary>
    /// One role's access to a schedule set, with the date it was published for that role.
    /// </summary>
    [DataContract]
    public class ScheduleSetAccess : BaseObj, IScheduleSetAccess
    {
        /// <summary>
        /// Has no DALColumn attribute, unlike the other columns here.
        /// </summary>
        [DataMember]
        public Int32 ScheduleSetId { get; set; }

        [DataMember]
        [DALColumn("role_description")]
        public String RoleDescription { get; set; }

        [DataMember]
        [DALColumn("role_id")]
        public Int32 RoleId { get; set; }

        /// <summary>
        /// Nullable, so a role row can exist without a publish date.
        /// </summary>
        [DataMember]
        [DALColumn("publish_date")]
        public DateTime? PublishDate { get; set; }

        /// <summary>
        /// Fetches the rows for one schedule set and fills one object per row through
        /// cCBO.FillList.
        /// </summary>
        public static List<ScheduleSetAccess> ScheduleSetAccessList(int schoolId, int scheduleSetId)
        {
            IDbDataProviderForSchedule dbScheduleProvider = (IDbDataProviderForSchedule)DbProviderFactory.GetDbProvider(schoolId);
            return cCBO.FillList<ScheduleSetAccess>(dbScheduleProvider.ScheduleSetAccessList(scheduleSetId));
        }

        #region "Interactive Methods"

        /// <summary>
        /// school_id must be set, because .Value throws when it is null. The object is passed whole
        /// to ScheduleSetSaveAccess, and 0 is always returned.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            IDbDataProviderForSchedule dbScheduleProvider = (IDbDataProviderForSchedule)DbProviderFactory.GetDbProvider(school_id.Value);
            dbScheduleProvider.ScheduleSetSaveAccess(this);
            return 0;
        }
        #endregion

    }



    /// <summary>
    /// One meeting pattern, numbered by PatternNum. It has a flag for each weekday and a list of
    /// its meeting times.
    /// </summary>
    [DataContract]
    public class ScheduleSetMettingPattern
    {
        [DataMember]
        [DALColumn("pattern_num")]
        public int PatternNum { get; set; }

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

        [DataMember]
        public List<ScheduleSetMettingTime> MeetingTimeList { get; set; }

        [DataMember]
        [DALColumn("has_attendance")]
        public bool HasAttendance { get; set; } 

        /// <summary>
        /// PatternNum repeats the pattern of the owning object. DailyOrdinal orders the meetings
        /// within a day.
        /// </summary>
        [DataContract]
        public class ScheduleSetMettingTime
        {
            [DataMember]
            [DALColumn("pattern_num")]
            public int PatternNum { get; set; }

            [DataMember]
            [DALColumn("daily_ordinal")]
            public int DailyOrdinal { get; set; }

            [DataMember]
            [DALColumn("begin_time")]
            public DateTime BeginTime { get; set; }

            [DataMember]
            [DALColumn("end_time")]
            public DateTime EndTime { get; set; }

            [DataMember]
            [DALColumn("has_attendance")]
            public bool HasAttendance { get; set; }
        }
    }

    [DataContract]
    public class ScheduleSetRotation
    {
        //     sched_set_id, week_in_cycle, day_in_cycle, daily_ordinal, block_id, block_name
        [DataMember] 
        [DALColumn("week_in_cycle")]
        public int WeekInCycle { get; set; }

        [DataMember]
        public List<ScheduleSetRotationDay> WeekDayList { get; set; }

        /// <summary>
        /// One day of a rotation week. It holds the block meetings for that day in order.
        /// </summary>
        [DataContract]
        public class ScheduleSetRotationDay
        {
            [DataMember]
            [DALColumn("week_in_cycle")]
            public int WeekInCycle { get; set; }

            [DataMember]
            [DALColumn("day_in_cycle")]
            public int DayInCycle { get; set; }

            /// <summary>
            /// Backing field for DayLabel. It always holds the scrubbed value.
            /// </summary>
            private string _day_label;

            [DataMember]
            [DALColumn("day_label")]
            public string DayLabel
            {
                get
                {
                    return _day_label;
                }

                // Passes the text through StringUtility.ScrubText, so the stored label can differ
                // from what was assigned.
                set
                {
                    _day_label = StringUtility.ScrubText(value);
                }
            }

            [DataMember]
            public List<ScheduleSetRotationDayMeeting> RotaionDayMeetingList { get; set; }

            /// <summary>
            /// One slot in a rotation day. A null BlockId means the slot has no block.
            /// </summary>
            [DataContract]
            public class ScheduleSetRotationDayMeeting
            {
                [DataMember]
                [DALColumn("week_in_cycle")]
                public int WeekInCycle { get; set; }

                [DataMember]
                [DALColumn("day_in_cycle")]
                public int DayInCycle { get; set; }

                [DataMember]
                [DALColumn("daily_ordinal")]
                public int DailyOrdinal { get; set; }

                [DataMember]
                [DALColumn("block_id")]
                public int? BlockId { get; set; }

                [DataMember]
                [DALColumn("block_name")]
                public string BlockName { get; set; }
            }
           
        }

    }
    #endregion
}
