/*
 * Carries one calendar event read from a result row, with each property taking the column named by
 * its DALColumn attribute. Next to the general event fields, it holds athletic fields such as
 * opponent, home or away, and league, playoff, scrimmage or tournament flags. It can also carry a
 * list of CalendarAthleticResult rows for the event's outcomes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nCalendar;

namespace sellaRel.nCalendar
{
    [DataContract]
    public class CalendarEventItem : BaseObj, ICalendarEventItem
    {
        [DALColumn("association_id")]
        [DataMember]
        public int AssociationId { get; set; }

        [DALColumn("brief_description")]
        [DataMember]
        public string BriefDescription { get; set; }

        [DALColumn("building_name")]
        [DataMember]
        public string BuildingName { get; set; }

        [DALColumn("cancelled_ind")]
        [DataMember]
        public bool Cancelled { get; set; }

        [DALColumn("contact_email")]
        [DataMember]
        public string ContactEmail { get; set; }

        [DALColumn("contact_name")]
        [DataMember]
        public string ContactName { get; set; }

        /// <summary>
        /// EndDate may be null while StartDate always has a value; they come from event_date_finish
        /// and event_date_start.
        /// </summary>
        [DALColumn("event_date_finish")]
        [DataMember]
        public DateTime? EndDate { get; set; }

        [DALColumn("event_id")]
        [DataMember]
        public int EventId { get; set; }

        /// <summary>
        /// EventType is read from item_type.
        /// </summary>
        [DALColumn("item_type")]
        [DataMember]
        public string EventType { get; set; }

        [DALColumn("group_id")]
        [DataMember]
        public int GroupId { get; set; }

        [DALColumn("group_name")]
        [DataMember]
        public string GroupName { get; set; }

        [DALColumn("homeaway")]
        [DataMember]
        public string HomeAway { get; set; }

        [DALColumn("invitational_ind")]
        [DataMember]
        public bool Invitational { get; set; }

        [DALColumn("league_ind")]
        [DataMember]
        public bool League { get; set; }

        [DALColumn("location")]
        [DataMember]
        public string Location { get; set; }

        /// <summary>
        /// LongDescription comes from description; BriefDescription has its own column.
        /// </summary>
        [DALColumn("description")]
        [DataMember]
        public string LongDescription { get; set; }

        [DALColumn("opponent")]
        [DataMember]
        public string Opponent { get; set; }

        [DALColumn("playoff_ind")]
        [DataMember]
        public bool Playoff { get; set; }

        [DALColumn("preset_id")]
        [DataMember]
        public int PresetId { get; set; }

        /// <summary>
        /// Nullable, so an event without a recurrence link can leave this null instead of 0;
        /// RegistrationId below works the same way.
        /// </summary>
        [DALColumn("recurrence_id")]
        [DataMember]
        public int? RecurrenceId { get; set; }

        [DALColumn("registration_id")]
        [DataMember]
        public int? RegistrationId { get; set; }

        [DALColumn("rescheduled_ind")]
        [DataMember]
        public bool Rescheduled { get; set; }

        [DALColumn("reschedule_note")]
        [DataMember]
        public string RescheduleNote { get; set; }

        [DALColumn("room_name")]
        [DataMember]
        public string RoomName { get; set; }

        [DALColumn("scrimmage_ind")]
        [DataMember]
        public bool Scrimmage { get; set; }

        /// <summary>
        /// A nullable bool, so besides true and false there is a third, unset state that callers
        /// must decide how to treat.
        /// </summary>
        [DALColumn("show_details")]
        [DataMember]
        public bool? ShowDetails { get; set; }

        [DALColumn("event_date_start")]
        [DataMember]
        public DateTime StartDate { get; set; }

        [DALColumn("title")]
        [DataMember]
        public string Title { get; set; }

        [DALColumn("tournament_ind")]
        [DataMember]
        public bool Tournament { get; set; }

        [DALColumn("userid")]
        [DataMember]
        public int UserId { get; set; }
        
        /// <summary>
        /// Has no DALColumn attribute, unlike every other property here, and the list stays null
        /// until code assigns it.
        /// </summary>
        [DataMember]
        public List<CalendarAthleticResult> Results { get; set; }
    }
}
