/*
 * Holds one row of a calendar view result, combining an item's own details (title, dates, type,
 * section, location, contact, opponent, status) with the filter and preset it was found under, its
 * colours and per-viewer flags such as ownership and edit rights. The class has no logic of its
 * own. Most properties name a database column through DALColumn, and every property is a
 * DataMember, so the whole row serializes as one contract. A few properties have no column name
 * attached here.
 */
using System;
using quateBex;
using quateBex.nBusObjInterfaces.nCalendar;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace sellaRel.nCalendar
{
    [DataContract]
    public class CalendarViewData: BaseObj, ICalendarViewData
    {
        [DataMember]
        [DALColumn("item_title")]
        public string ItemTitle { get; set; }

        /// <summary>
        /// The start is a non-nullable DateTime, so it always holds a value (DateTime.MinValue if
        /// never set). The finish below is nullable and may be null.
        /// </summary>
        [DALColumn("date_start")]
        [DataMember]
        public DateTime ItemDateStart { get; set; }

        [DALColumn("date_finish")]
        [DataMember]
        public DateTime? ItemDateEnd { get; set; }

        /// <summary>
        /// Unlike its neighbours, AllDay carries no DALColumn, so no column name is tied to it in
        /// this class. Being bool?, a null here stays distinct from false.
        /// </summary>
        [DataMember]
        public bool? AllDay { get; set; }

        [DALColumn("item_type")]
        [DataMember]
        public string ItemType { get; set; }

        [DALColumn("section_name")]
        [DataMember]
        public string ItemSection { get; set; }

        [DALColumn("location")]
        [DataMember]
        public string ItemLocation { get; set; }

        [DataMember]
        [DALColumn("item_desc")]
        public string ItemDesc { get; set; }

        [DALColumn("contact_name")]
        [DataMember]
        public string ContactName { get; set; }

        [DataMember]
        [DALColumn("contact_email")]
        public string ContactEmail { get; set; }

        [DALColumn("registration_id")]
        [DataMember]
        public int? RegistrationId { get; set; }

        [DataMember]
        [DALColumn("opponent")]
        public string Opponent { get; set; }

        [DALColumn("item_counter")]
        [DataMember]
        public string ItemCounter { get; set; }

        [DALColumn("item_status")]
        [DataMember]
        public int? ItemStatus { get; set; }

        [DataMember]
        [DALColumn("item_id")]
        public int? ItemId { get; set; }

        [DALColumn("association_id")]
        [DataMember]
        public int AssociationId { get; set; }

        [DALColumn("recurrence_id")]
        [DataMember]
        public int? RecurrenceId { get; set; }

        /// <summary>
        /// FilterId is a string rather than an int, the same type as FilterId on CalendarViewFilter
        /// and CalendarViewItem, so values from those types compare without conversion.
        /// </summary>
        [DataMember]
        [DALColumn("filter_id")]
        public string FilterId { get; set; }

        [DataMember]
        [DALColumn("filter_desc")]
        public string FilterDesc { get; set; }

        /// <summary>
        /// The filter key and filter dates are non-nullable, so a row always holds values for them:
        /// 0 or DateTime.MinValue when unset.
        /// </summary>
        [DataMember]
        [DALColumn("filter_lead_pk")]
        public int FilterLeadPk { get; set; }

        [DataMember]
        [DALColumn("filter_date_start")]
        public DateTime FilterDateStart { get; set; }

        [DataMember]
        [DALColumn("filter_date_finish")]
        public DateTime FilterDateEnd { get; set; }

        [DataMember]
        [DALColumn("assessment_ind")]
        public bool? AssessmentInd { get; set; }

        [DataMember]
        [DALColumn("drop_box_ind")]
        public bool? DropBoxInd { get; set; }

        [DataMember]
        [DALColumn("has_grade")]
        public bool? HasGrade { get; set; }

        /// <summary>
        /// DetailLink, EditLink, UserPhoto and CalId have no DALColumn name, unlike the properties
        /// around them.
        /// </summary>
        [DataMember]
        public string DetailLink { get; set; }

        [DataMember]
        public string EditLink { get; set; }

        [DataMember]
        [DALColumn("child_name")]
        public string ChildName { get; set; }

        [DataMember]
        public string UserPhoto { get; set; }

        /// <summary>
        /// This is kept apart from ViewerUserId, each with its own column, so the two user ids can
        /// differ within one row.
        /// </summary>
        [DataMember]
        [DALColumn("calendar_user_id")]
        public int CalendarUserId { get; set; }

        [DataMember]
        [DALColumn("viewer_user_id")]
        public int ViewerUserId { get; set; }

        [DataMember]
        public string CalId { get; set; }

        [DataMember]
        [DALColumn("preset_id")]
        public int PresetId { get; set; }

        [DataMember]
        [DALColumn("preset_type_id")]
        public int PresetTypeId { get; set; }

        [DataMember]
        [DALColumn("background_color")]
        public string BackgroundColor { get; set; }

        [DataMember]
        [DALColumn("text_color")]
        public string TextColor { get; set; }

        /// <summary>
        /// Most indicator flags in this class are bool?, keeping a null column value distinct from
        /// false. AccessInd at the end is a plain int instead.
        /// </summary>
        [DataMember]
        [DALColumn("is_owner_ind")]
        public bool? IsOwnerInd { get; set; }

        [DataMember]
        [DALColumn("can_edit_ind")]
        public bool? CanEditInd { get; set; }

        [DataMember]
        [DALColumn("context_label_id")]
        public int ContextLabelId { get; set; }

        [DataMember]
        [DALColumn("context_value")]
        public int ContextValue { get; set; }

        [DataMember]
        [DALColumn("tiebreaker")]
        public string TieBreaker { get; set; }

        [DataMember]
        [DALColumn("attendance_desc")]
        public string AttendanceDesc { get; set; }

        /// <summary>
        /// AttendanceInd is an int? rather than bool?, so it can hold more than two states besides
        /// null.
        /// </summary>
        [DataMember]
        [DALColumn("attendance_ind")]
        public int? AttendanceInd { get; set; }

        [DataMember]
        [DALColumn("feed_refresh_status")]
        public string FeedRefreshStatus { get; set; }

        [DataMember]
        [DALColumn("discussion_ind")]
        public bool? DiscussionInd { get; set; }

        [DataMember]
        [DALColumn("access_ind")]
        public int AccessInd { get; set; }
    }
}
