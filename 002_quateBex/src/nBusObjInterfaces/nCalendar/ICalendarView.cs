/*
 * Holds one calendar in a user's view settings: preset and type, zone, category, item type,
 * display name, colours, sort order, selected and fetched flags, filters as XML, and the child
 * name and photo it belongs to.
 */

namespace quateBex.nBusObjInterfaces.nCalendar
{
    public interface ICalendarView : IBaseObj
    {
        int PresetId { get; set; }
        string ZoneDesc { get; set; }
        /// <summary>
        /// ZoneId is a string here, while IMyCalendar keeps it as an int.
        /// </summary>
        string ZoneId { get; set; }
        int CategoryId { get; set; }
        string CategoryDesc { get; set; }
        int PresetTypeId { get; set; }
        string PresetTypeDesc { get; set; }
        int ItemTypeId { get; set; }
        int UserId { get; set; }
        string Calendar { get; set; }
        string BackgroundColor { get; set; }
        string TextColor { get; set; }
        int SortOrder { get; set; }
        bool SelectedInd { get; set; }
        int SettingsType { get; set; }
        bool FetchedInd { get; set; }
        /// <summary>
        /// SaveFilterSettings, PersonaId and ViewMode are nullable, so they can be left unset.
        /// </summary>
        bool? SaveFilterSettings { get; set; }
        string FiltersXml { get; set; }
        string CalId { get; set; }
        string ChildName { get; set; }
        string UserPhoto { get; set; }
        int? PersonaId { get; set; }
        int? ViewMode { get; set; }
        bool IncPractice { get; set; }
    }
}
