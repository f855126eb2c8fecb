/*
 * Describes one calendar entry as carried in a CalendarViewFilter's Items list, serialized as a
 * DataContract with no logic of its own. It overlaps CalendarViewData but adds assignment values:
 * assigned and due dates, assignment index, section and assessment lock. It also adds cancel and
 * reschedule state, a second type and a button link. It drops the filter description, preset,
 * colour and user fields. None of its properties name a database column.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nCalendar;
using System;
using System.Runtime.Serialization;

namespace sellaRel.nCalendar
{
    [DataContract]
    public class CalendarViewItem : BaseObj, ICalendarViewItem
    {
        [DataMember]
        
        public string ItemTitle { get; set; }
        [DataMember]
        
        public DateTime ItemDateStart { get; set; }
        [DataMember]
        
        public DateTime? ItemDateEnd { get; set; }
        [DataMember]
        
        public bool? AllDay { get; set; }
        [DataMember]
        
        public string ItemType { get; set; }
        [DataMember]
        
        public string ItemType2 { get; set; }
        [DataMember]
        
        public string ItemSection { get; set; }
        [DataMember]
        
        public string ItemLocation { get; set; }
        [DataMember]
        
        public string ItemDesc { get; set; }
        [DataMember]
        
        public string ContactName { get; set; }
        [DataMember]
        
        public string ContactEmail { get; set; }
        [DataMember]
        
        public int? RegistrationId { get; set; }
        [DataMember]
        
        public string Opponent { get; set; }
        [DataMember]
        
        public string ItemCounter { get; set; }
        [DataMember]
        
        public int? ItemStatus { get; set; }
        [DataMember]
        
        public int? ItemId { get; set; }
        [DataMember]
        
        public int? RecurrenceId { get; set; }
        /// <summary>
        /// AssociationId is a plain int, so an item without one reads as 0 rather than null.
        /// </summary>
        [DataMember]
        
        public int AssociationId { get; set; }
        [DataMember]
        
        public string FilterId { get; set; }
        [DataMember]
        
        public bool? CanEditInd { get; set; }
        [DataMember]
        
        public int ContextLabelId { get; set; }
        [DataMember]
        
        public int ContextValue { get; set; }
        [DataMember]
        
        public bool? AssessmentInd { get; set; }
        /// <summary>
        /// AssessmentLockedInd is an int? while the neighbouring indicators are bool?, so it can
        /// hold more than true or false.
        /// </summary>
        [DataMember]
        
        public int? AssessmentLockedInd { get; set; }
        [DataMember]
        
        public int? AssignmentIndexId { get; set; }
        [DataMember]
        
        public int? SectionId { get; set; }
        [DataMember]
        
        public bool? DropBoxInd { get; set; }
        [DataMember]
        
        public bool? HasGrade { get; set; }
        /// <summary>
        /// CanceledInd, RescheduledInd and RescheduledNote are independent properties. Nothing in
        /// this class keeps the note consistent with the flags.
        /// </summary>
        [DataMember]
        
        public bool? CanceledInd { get; set; }
        [DataMember]
        
        public bool? RescheduledInd { get; set; }
        [DataMember]
        
        public string RescheduledNote { get; set; }
        [DataMember]
        
        public string DetailLink { get; set; }
        [DataMember]
        
        public string EditLink { get; set; }
        /// <summary>
        /// ItemDateAssigned is non-nullable, so it always holds a value (DateTime.MinValue when
        /// never set). ItemDateDue below can be null.
        /// </summary>
        [DataMember]
        
        public DateTime ItemDateAssigned { get; set; }
        [DataMember]
        
        public string BtnLink { get; set; }
        [DataMember]
        
        
        public DateTime? ItemDateDue { get; set; }
        [DataMember]
        
        public string TieBreaker { get; set; }
        [DataMember]
        
        public string AttendanceDesc { get; set; }
        [DataMember]
        
        public int? AttendanceInd { get; set; }
        [DataMember]
        
        public bool? DiscussionInd { get; set; }
    }
}
