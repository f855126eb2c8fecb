/*
 * Holds one calendar item with its title, dates, two type strings, section, place, description,
 * contact, status and links, plus per-kind fields for games, assignments and attendance. Many
 * flags are nullable booleans, so each can be unset rather than false when an item kind has no
 * such value.
 */
using System;

namespace quateBex.nBusObjInterfaces.nCalendar
{
    public interface ICalendarViewItem : IBaseObj
    {
        string ItemTitle { get; set; }
        DateTime ItemDateStart { get; set; }
        DateTime? ItemDateEnd { get; set; }
        bool? AllDay { get; set; }
        string ItemType { get; set; }
        string ItemType2 { get; set; }
        string ItemSection { get; set; }
        string ItemLocation { get; set; }
        string ItemDesc { get; set; }
        string ContactName { get; set; }
        string ContactEmail { get; set; }
        int? RegistrationId { get; set; }
        string Opponent { get; set; }
        string ItemCounter { get; set; }
        int? ItemStatus { get; set; }
        int? ItemId { get; set; }
        int AssociationId { get; set; }
        string FilterId { get; set; }
        bool? CanEditInd { get; set; }
        bool? AssessmentInd { get; set; }
        bool? DropBoxInd { get; set; }
        bool? HasGrade { get; set; }
        /// <summary>
        /// CanceledInd, RescheduledInd and RescheduledNote carry the item's reschedule state
        /// together.
        /// </summary>
        bool? CanceledInd { get; set; }
        bool? RescheduledInd { get; set; }
        string RescheduledNote { get; set; }
        string DetailLink { get; set; }
        string EditLink { get; set; }
        /// <summary>
        /// ItemDateAssigned is required while ItemDateDue is nullable, so an item may have no due
        /// date.
        /// </summary>
        DateTime ItemDateAssigned { get; set; }
        DateTime? ItemDateDue { get; set; }
        string TieBreaker { get; set; }
        string AttendanceDesc { get; set; }
        int? AttendanceInd { get; set; }
        bool? DiscussionInd { get; set; }
    }
}
