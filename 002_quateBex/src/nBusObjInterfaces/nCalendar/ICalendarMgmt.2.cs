namespace quateBex.nBusObjInterfaces.nCalendar
{
    public interface ICalendarMgmt : IBaseObj
    {
        int? PresetId { get; set; }
        int? PresetTypeId { get; set; }
        int PresetUserId { get; set; }
        string Name { get; set; }
        int? SortOrder { get; set; }
        int CategoryId { get; set; }
        int EditInd { get; set; }
        int StatusInd { get; set; }
        int DeleteInd { get; set; }
        string AccessXml { get; set; }
        string FiltersXml { get; set; }
        string BackgroundColor { get; set; }
        string TextColor { get; set; }
        int Mode { get; set; }
        bool DisplayOnNav { get; set; }
        string AccessDesc { get; set; }
        string FiltersDesc { get; set; }
        bool IncPractice { get; set; }
    }
}
