/*
 * Carries one athletic result row, tied to a schedule entry by AthScheduleId; CalendarEventItem
 * keeps a list of these in Results.
 */
using System.Runtime.Serialization;
using quateBex;

namespace sellaRel.nCalendar
{
    [DataContract]
    public class CalendarAthleticResult : BaseObj
    {
        [DALColumn("userid")]
        [DataMember]
        public int UserId { get; set; }

        [DALColumn("presetid")]
        [DataMember]
        public int PresetId { get; set; }

        [DALColumn("ath_schedule_id")]
        [DataMember]
        public int AthScheduleId { get; set; }

        [DALColumn("section_id")]
        [DataMember]
        public int SectionId { get; set; }

        [DALColumn("result")]
        [DataMember]
        public string Result { get; set; }

        /// <summary>
        /// Score and ScoreVs are nullable, so a result without a recorded score keeps null rather
        /// than 0. Opponent is filled from the name column.
        /// </summary>
        [DALColumn("score")]
        [DataMember]
        public int? Score { get; set; }

        [DALColumn("score_vs")]
        [DataMember]
        public int? ScoreVs { get; set; }

        [DALColumn("name")]
        [DataMember]
        public string Opponent { get; set; }
    }
}
