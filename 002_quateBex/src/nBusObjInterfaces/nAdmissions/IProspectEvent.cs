/*
 * Contract for a prospect's registration and attendance at an event. It holds the event date and
 * name, a comment, a linked checklist item status and its IEventType.
 */
using System;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IProspectEvent : IBaseObj
    {
        int ProspectInstanceId { get; set; }
        int? EventId { get; set; }
        /// <summary>
        /// EventDate is not nullable, unlike the checklist status date below, so it always carries
        /// a value.
        /// </summary>
        DateTime EventDate { get; set; }
        string EventName { get; set; }
        bool? Registered { get; set; }
        bool? Attended { get; set; }
        string Comment { get; set; }
        int? ChecklistItemId { get; set; }
        int? ChecklistItemStatus { get; set; }
        DateTime? ChecklistItemStatusDate { get; set; }      
        IEventType EventType { get; set; }
    }

}
