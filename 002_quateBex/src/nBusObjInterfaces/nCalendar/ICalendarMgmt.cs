/*
 * Holds a managed calendar preset: its name, owner, category and sort order, edit, status and
 * delete indicators, nav display, access and filter rules as XML with text descriptions, colours,
 * mode and a practice flag.
 */

namespace quateBex.nBusObjInterfaces.nCalendar
{
    public interface ICalendarMgmt : IBaseObj
    {
        /// <summary>
        /// PresetId, PresetTypeId and SortOrder are nullable, so an instance can hold none of them.
        /// </summary>
        int? PresetId { get; set; }
        int? PresetTypeId { get; set; }
        int PresetUserId { get; set; }
        string Name { get; set; }
        int? SortOrder { get; set; }
        int CategoryId { get; set; }
        /// <summary>
        /// EditInd, StatusInd and DeleteInd are ints, not booleans.
        /// </summary>
        int EditInd { get; set; }
        int StatusInd { get; set; }
        int DeleteInd { get; set; }
        bool DisplayOnNav { get; set; }
        string AccessXml { get; set; }
        string FiltersXml { get; set; }
        string BackgroundColor { get; set; }
        string TextColor { get; set; }
        int Mode { get; set; }
        string AccessDesc { get; set; }
        string FiltersDesc { get; set; }
        bool IncPractice { get; set; }
    }
}
