/*
 * Describes one calendar a user can show or hide: its name and colors, owner and edit rights,
 * selection state and sort order. Each property is mapped to a result column by its DALColumn
 * attribute.
 */
using System.Runtime.Serialization;
using quateBex;

namespace sellaRel.nCalendar
{
    /// <summary>
    /// Unlike the other calendar types here, it has no DataContract attribute and does not derive
    /// from BaseObj.
    /// </summary>
    public class CalendarFilter
    {
        [DALColumn("association_id")]
        [DataMember]
        public int AssociationId { get; set; }

        [DALColumn("background_color")]
        [DataMember]
        public string BackgroundColor { get; set; }

        [DALColumn("calendar")]
        [DataMember]
        public string Calendar { get; set; }

        /// <summary>
        /// CalendarId is a string, unlike the integer ids beside it.
        /// </summary>
        [DALColumn("calendar_id")]
        [DataMember]
        public string CalendarId { get; set; }

        [DALColumn("calendar_sort_order")]
        [DataMember]
        public int CalendarSortOrder { get; set; }

        /// <summary>
        /// Named CalendarUserId but read from user_id.
        /// </summary>
        [DALColumn("user_id")]
        [DataMember]
        public int CalendarUserId { get; set; }

        [DALColumn("can_edit_ind")]
        [DataMember]
        public bool CanEdit { get; set; }

        [DALColumn("category_desc")]
        [DataMember]
        public string CategoryDescription { get; set; }

        /// <summary>
        /// ChildName is filled from the name column.
        /// </summary>
        [DALColumn("name")]
        [DataMember]
        public string ChildName { get; set; }

        [DALColumn("filter_lead_pk")]
        [DataMember]
        public int FilterLeadPk { get; set; }

        /// <summary>
        /// FilterName comes from filter_desc.
        /// </summary>
        [DALColumn("filter_desc")]
        [DataMember]
        public string FilterName { get; set; }

        [DALColumn("inc_practice")]
        [DataMember]
        public bool IncludePractice { get; set; }

        [DALColumn("is_owner_ind")]
        [DataMember]
        public bool IsOwner { get; set; }

        [DALColumn("persona_id")]
        [DataMember]
        public int PersonaId { get; set; }

        [DALColumn("preset_id")]
        [DataMember]
        public int PresetId { get; set; }

        [DALColumn("preset_type_id")]
        [DataMember]
        public int PresetTypeId { get; set; }

        [DALColumn("selected_ind")]
        [DataMember]
        public bool Selected { get; set; }

        [DALColumn("text_color")]
        [DataMember]
        public string TextColor { get; set; }

        /// <summary>
        /// UserPhoto holds the thumb_filename column value.
        /// </summary>
        [DALColumn("thumb_filename")]
        [DataMember]
        public string UserPhoto { get; set; }

        [DALColumn("zone_id")]
        [DataMember]
        public int ZoneId { get; set; }
    }
}
