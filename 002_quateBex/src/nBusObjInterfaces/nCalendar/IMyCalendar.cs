/*
 * Holds one entry in a user's calendar list: its id, category, names, colours, preset and filter
 * keys, sort order, association, owner and photo, edit, owner, practice and selected flags, and
 * the calendar as XML.
 */

namespace quateBex.nBusObjInterfaces.nCalendar
{
    public interface IMyCalendar : IBaseObj
    {
        string CalendarId { get; set; }
        string CategoryDescription { get; set; }
        string Calendar { get; set; }
        string ChildName { get; set; }
        string FilterName { get; set; }
        string BackgroundColor { get; set; }
        string TextColor { get; set; }
        int PresetId { get; set; }
        int FilterLeadPk { get; set; }
        int PresetTypeId { get; set; }
        int CalendarSortOrder { get; set; }
        int AssociationId { get; set; }
        int CalendarUserId { get; set; }
        string UserPhoto { get; set; }
        bool CanEdit { get; set; }
        bool IsOwner { get; set; }
        bool IncludePractice { get; set; }
        bool Selected { get; set; }
        /// <summary>
        /// ZoneId is an int here.
        /// </summary>
        int ZoneId { get; set; }
        string CalendarXml { get; set; }
    }
}
