/*
 * Holds one calendar event for a user and group: title, dates, place, descriptions, contact,
 * preset and type, plus game details such as opponent, home or away, and competition kind, with
 * reschedule and cancel state. Dates, registration and recurrence links and ShowDetails are the
 * only optional values.
 */
using System;

namespace quateBex.nBusObjInterfaces.nCalendar
{
    public interface ICalendarEventItem : IBaseObj
    {
        int UserId { get; set; }
        int GroupId { get; set; }
        string GroupName { get; set; }
        int EventId { get; set; }
        string Title { get; set; }
        DateTime StartDate { get; set; }
        /// <summary>
        /// Nullable, so an event may carry only a start.
        /// </summary>
        DateTime? EndDate { get; set; }
        string Location { get; set; }
        string RoomName { get; set; }
        string BuildingName { get; set; }
        string BriefDescription { get; set; }
        string LongDescription { get; set; }
        string ContactName { get; set; }
        string ContactEmail { get; set; }
        int PresetId { get; set; }
        string EventType { get; set; }
        /// <summary>
        /// RegistrationId and RecurrenceId are nullable links, so an event need not have either.
        /// </summary>
        int? RegistrationId { get; set; }
        string Opponent { get; set; }
        int? RecurrenceId { get; set; }
        int AssociationId { get; set; }
        string HomeAway { get; set; }
        /// <summary>
        /// Scrimmage through Cancelled are independent booleans, so several may be true together.
        /// </summary>
        bool Scrimmage { get; set; }
        bool League { get; set; }
        bool Tournament { get; set; }
        bool Invitational { get; set; }
        bool Playoff { get; set; }
        bool Rescheduled { get; set; }
        bool Cancelled { get; set; }
        string RescheduleNote { get; set; }
        /// <summary>
        /// Nullable unlike the other flags, so an unset value stays distinct from false.
        /// </summary>
        bool? ShowDetails { get; set; }
    }
}
