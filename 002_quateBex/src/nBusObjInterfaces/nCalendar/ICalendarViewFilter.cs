/*
 * Holds one filter applied in a calendar view: its preset, association, calendar owner and viewer,
 * filter id and description, date range, exposed, selected and active flags, and feed refresh
 * status.
 */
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
        /// <summary>
        /// Both ends of the filter's date range are non-nullable.
        /// </summary>
        DateTime FilterDateStart { get; set; }
        DateTime FilterDateEnd { get; set; }
        bool ExposedInd { get; set; }
        bool SelectedInd { get; set; }
        bool ActiveInd { get; set; }
        /// <summary>
        /// PersonaId, IsOwnerInd and CanEditInd are nullable, so they can be left unset.
        /// </summary>
        int? PersonaId { get; set; }
        bool? IsOwnerInd { get; set; }
        bool? CanEditInd { get; set; }
        string FeedRefreshStatus { get; set; }
    }
}
