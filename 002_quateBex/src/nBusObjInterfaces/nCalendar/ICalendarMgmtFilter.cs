/*
 * Describes one selectable calendar filter through association, category, level and filter, each
 * as an id plus description, with selected, public and iCal import flags and an optional feed
 * refresh date. PublicInd is an int, unlike the boolean flags beside it.
 */
using System;

namespace quateBex.nBusObjInterfaces.nCalendar
{
    public interface ICalendarMgmtFilter : IBaseObj
    {
        string AssociationDesc { get; set; }
        int AssociationId { get; set; }
        string CategoryDesc { get; set; }
        int CategoryId { get; set; }
        string LevelDesc { get; set; }
        int LevelId { get; set; }
        string FilterDesc { get; set; }
        int FilterId { get; set; }
        bool SelectedInd { get; set; }
        int PublicInd { get; set; }
        bool ICalImportInd { get; set; }
        DateTime? FeedRefreshDate { get; set; }
    }
}
