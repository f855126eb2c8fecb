namespace quateBex.nBusObjInterfaces.nCalendar
{
    public interface ICalendarView : IBaseObj
    {
        int PresetId { get; set; }
        string ZoneDesc { get; set; }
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
        bool FetchedInd { get; set; }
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
