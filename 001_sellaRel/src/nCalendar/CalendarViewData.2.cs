/*
 * Holds one calendar entry as a calendar view shows it, along with the filter, preset, colour,
 * permission, attendance and feed values that come with it. Most properties carry a DALColumn
 * attribute naming the result-set column they pair with, and every property is marked DataMember
 * so it is part of the serialized data contract. AllDay, DetailLink, EditLink, UserPhoto and CalId
 * have no DALColumn, so no column name is tied to them here.
 */
using System;
using quateBex;
using quateBex.nBusObjInterfaces.nCalendar;

namespace sellaRel.nCalendar
{
    /// <summary>
    /// The column names in the DALColumn attributes tie each property to its column, not the
    /// property names. Renaming a property therefore keeps its pairing, but editing an attribute
    /// string changes which column it is tied to.
    /// </summary>
    public class CalendarViewData : BaseObj, ICalendarViewData
    {
        [System.Runtime.Serialization.DataMember]
        [DALColumn("item_title")]
        public string ItemTitle { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("date_start")]
        public DateTime ItemDateStart { get; set; }

        /// <summary>
        /// Nullable, unlike ItemDateStart, so an entry may have a start with no finish. Code that
        /// reads it must handle null before treating it as a DateTime.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [DALColumn("date_finish")]
        public DateTime? ItemDateEnd { get; set; }

        /// <summary>
        /// Unlike its neighbours it has no DALColumn, so no column name is tied to it here.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public bool? AllDay { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("item_type")]
        public string ItemType { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("section_name")]
        public string ItemSection { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("location")]
        public string ItemLocation { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("item_desc")]
        public string ItemDesc { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("contact_name")]
        public string ContactName { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("contact_email")]
        public string ContactEmail { get; set; }

        /// <summary>
        /// Nullable so a missing registration is null rather than 0.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [DALColumn("registration_id")]
        public int? RegistrationId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("opponent")]
        public string Opponent { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("item_counter")]
        public string ItemCounter { get; set; }

        /// <summary>
        /// ItemStatus and ItemId are nullable, while AssociationId below is a plain int that holds
        /// 0 when it is never set.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [DALColumn("item_status")]
        public int? ItemStatus { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("item_id")]
        public int? ItemId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("association_id")]
        public int AssociationId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("recurrence_id")]
        public int? RecurrenceId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("filter_id")]
        public string FilterId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("filter_desc")]
        public string FilterDesc { get; set; }

        /// <summary>
        /// FilterLeadPk and the two filter dates are non-nullable, so an unset value reads as 0 or
        /// DateTime.MinValue rather than null.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [DALColumn("filter_lead_pk")]
        public int FilterLeadPk { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("filter_date_start")]
        public DateTime FilterDateStart { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("filter_date_finish")]
        public DateTime FilterDateEnd { get; set; }

        /// <summary>
        /// AssessmentInd, DropBoxInd and HasGrade are three-state: true, false, or null when no
        /// value is present.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [DALColumn("assessment_ind")]
        public bool? AssessmentInd { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("drop_box_ind")]
        public bool? DropBoxInd { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("has_grade")]
        public bool? HasGrade { get; set; }

        /// <summary>
        /// DetailLink and EditLink have no DALColumn, so no column name is tied to them here.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string DetailLink { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string EditLink { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("child_name")]
        public string ChildName { get; set; }

        /// <summary>
        /// No DALColumn, like the link properties above.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string UserPhoto { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("calendar_user_id")]
        public int CalendarUserId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("viewer_user_id")]
        public int ViewerUserId { get; set; }

        /// <summary>
        /// No DALColumn here, although CalendarViewFilter pairs its own CalId with the cal_id
        /// column.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string CalId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("preset_id")]
        public int PresetId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("preset_type_id")]
        public int PresetTypeId { get; set; }

        /// <summary>
        /// BackgroundColor and TextColor are plain strings, so their format is not checked here.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [DALColumn("background_color")]
        public string BackgroundColor { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("text_color")]
        public string TextColor { get; set; }

        /// <summary>
        /// IsOwnerInd and CanEditInd are nullable, so null is distinct from false.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [DALColumn("is_owner_ind")]
        public bool? IsOwnerInd { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("can_edit_ind")]
        public bool? CanEditInd { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("context_label_id")]
        public int ContextLabelId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("context_value")]
        public int ContextValue { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("tiebreaker")]
        public string TieBreaker { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("attendance_desc")]
        public string AttendanceDesc { get; set; }

        /// <summary>
        /// AttendanceInd is an int?, not a bool? like the other Ind properties, so it can hold more
        /// than two non-null values.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [DALColumn("attendance_ind")]
        public int? AttendanceInd { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("feed_refresh_status")]
        public string FeedRefreshStatus { get; set; }

        /// <summary>
        /// DiscussionInd is three-state like the other bool? indicators.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [DALColumn("discussion_ind")]
        public bool? DiscussionInd { get; set; }

    }
}
