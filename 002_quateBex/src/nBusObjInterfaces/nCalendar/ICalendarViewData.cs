/*
 * Holds one item as rendered in a calendar view, joining the item's own title, dates, type, place,
 * description, contact, status and links with the filter, colours, preset, owner and viewer it was
 * drawn through. The item may come from events, games or assignments, which is why opponent,
 * registration, assessment, drop box and grade fields are all optional.
 */
using System;

namespace quateBex.nBusObjInterfaces.nCalendar
{
    public interface ICalendarViewData : IBaseObj
    {
        string ItemTitle { get; set; }
        DateTime ItemDateStart { get; set; }
        /// <summary>
        /// ItemDateEnd and AllDay are nullable, so an item may have only a start.
        /// </summary>
        DateTime? ItemDateEnd { get; set; }
        bool? AllDay { get; set; }
        string ItemType { get; set; }
        string ItemSection { get; set; }
        string ItemLocation { get; set; }
        string ItemDesc { get; set; }
        string ContactName { get; set; }
        string ContactEmail { get; set; }
        string Opponent { get; set; }
        int? RegistrationId { get; set; }
        string ItemCounter { get; set; }
        int? ItemStatus { get; set; }
        int? ItemId { get; set; }
        int AssociationId { get; set; }
        bool? AssessmentInd { get; set; }
        bool? DropBoxInd { get; set; }
        bool? HasGrade { get; set; }
        string DetailLink { get; set; }
        string EditLink { get; set; }
        /// <summary>
        /// A string here, unlike the int FilterId on ICalendarMgmtFilter.
        /// </summary>
        string FilterId { get; set; }
        string FilterDesc { get; set; }
        int FilterLeadPk { get; set; }
        /// <summary>
        /// Unlike the item dates, both ends of the filter range are non-nullable.
        /// </summary>
        DateTime FilterDateStart { get; set; }
        DateTime FilterDateEnd { get; set; }
        string BackgroundColor { get; set; }
        string TextColor { get; set; }
        int CalendarUserId { get; set; }
        int ViewerUserId { get; set; }
        string ChildName { get; set; }
        string UserPhoto { get; set; }
        int PresetId { get; set; }
        int PresetTypeId { get; set; }
        /// <summary>
        /// IsOwnerInd and CanEditInd are nullable, so an unset value stays distinct from false.
        /// </summary>
        bool? IsOwnerInd { get; set; }
        bool? CanEditInd { get; set; }
        string TieBreaker { get; set; }
        string AttendanceDesc { get; set; }
        int? AttendanceInd { get; set; }
        string FeedRefreshStatus { get; set; }
        bool? DiscussionInd { get; set; }
    }
}
