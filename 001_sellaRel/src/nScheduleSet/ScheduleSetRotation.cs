/*
 * Describes a schedule set's rotation cycle in three nested levels: weeks in the cycle, days
 * within each week, and each day's block meetings. Each lower level repeats the week_in_cycle and
 * day_in_cycle keys of the levels above it, so a single row carries its full position in the
 * cycle.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using clEnum;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;

namespace sellaRel.nScheduleSet
{
    public class ScheduleSetRotation
    {
        [DALColumn("week_in_cycle")]
        [DataMember]
        public int WeekInCycle { get; set; }

        /// <summary>
        /// Null until assigned, like RotaionDayMeetingList below; no code here fills either list.
        /// </summary>
        [DataMember]
        public List<ScheduleSetRotationDay> WeekDayList { get; set; }

        public class ScheduleSetRotationDay
        {
            [DALColumn("week_in_cycle")]
            [DataMember]
            public int WeekInCycle { get; set; }

            [DALColumn("day_in_cycle")]
            [DataMember]
            public int DayInCycle { get; set; }

            [DALColumn("day_label")]
            [DataMember]
            public string DayLabel { get; set; }

            [DataMember]
            public List<ScheduleSetRotationDayMeeting> RotaionDayMeetingList { get; set; }


            public class ScheduleSetRotationDayMeeting
            {
                [DataMember]
                [DALColumn("week_in_cycle")]
                public int WeekInCycle { get; set; }

                [DALColumn("day_in_cycle")]
                [DataMember]
                public int DayInCycle { get; set; }

                [DALColumn("daily_ordinal")]
                [DataMember]
                public int DailyOrdinal { get; set; }

                /// <summary>
                /// Nullable, so a meeting slot identified by week, day and daily ordinal may have
                /// no block.
                /// </summary>
                [DALColumn("block_id")]
                [DataMember]
                public int? BlockId { get; set; }

                [DALColumn("block_name")]
                [DataMember]
                public string BlockName { get; set; }
            }
        }
    }
}
