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
        bool? CanceledInd { get; set; }
        bool? RescheduledInd { get; set; }
        string RescheduledNote { get; set; }
        string DetailLink { get; set; }
        string EditLink { get; set; }
        DateTime ItemDateAssigned { get; set; }
        DateTime? ItemDateDue { get; set; }
        string TieBreaker { get; set; }
        string AttendanceDesc { get; set; }
        int? AttendanceInd { get; set; }
        bool? DiscussionInd { get; set; }
    }
}
