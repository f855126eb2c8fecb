using System;

namespace quateBex.nBusObjInterfaces.nCalendar
{
    public interface ICalendarViewFilter : IBaseObj
    {
        int PresetId { get; set; }
        int AssociationPk { get; set; }
        int AssociationId { get; set; }
        int CalenderUserId { get; set; }
        int ViewerUserId { get; set; }
        string CalId { get; set; }
        string FilterId { get; set; }
        string FilterDesc { get; set; }
        DateTime FilterDateStart { get; set; }
        DateTime FilterDateEnd { get; set; }
        bool ExposedInd { get; set; }
        bool SelectedInd { get; set; }
        bool ActiveInd { get; set; }
        int? PersonaId { get; set; }
        bool? IsOwnerInd { get; set; }
        bool? CanEditInd { get; set; }
        string FeedRefreshStatus { get; set; }
    }
}
