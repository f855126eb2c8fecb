/*
 * Represents one saved calendar view setting for a user. Each setting holds a preset tied to an
 * association, the calendar user and the viewer, a filter id and date range, display flags, and
 * the calendar items that belong to it in Items. CalendarViewSettingsGet is the only loader shown.
 * It asks the school's database provider for the logged-in user's settings of one type and fills a
 * list of filters from the reader that comes back.
 */
using System;
using System.Collections.Generic;
using quateBex;
using quateBex.nBusObjInterfaces.nCalendar;
using quateBex.nDalInterfaces;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using System.Data;

namespace sellaRel.nCalendar
{
    [DataContract]
    public class CalendarViewFilter: BaseObj, ICalendarViewFilter
    {
        [DataMember]
        [DALColumn("preset_id")]
        public int PresetId { get; set; }

        [DALColumn("association_pk")]
        [DataMember]
        public int AssociationPk { get; set; }

        [DataMember]
        [DALColumn("association_id")]
        public int AssociationId { get; set; }

        /// <summary>
        /// The property keeps the spelling CalenderUserId while its column is calendar_user_id.
        /// Renaming it would change the DataMember name that serializers write, because no explicit
        /// Name is given.
        /// </summary>
        [DALColumn("calendar_user_id")]
        [DataMember]
        public int CalenderUserId { get; set; }

        [DataMember]
        [DALColumn("viewer_user_id")]
        public int ViewerUserId { get; set; }

        [DataMember]
        [DALColumn("cal_id")]
        public string CalId { get; set; }

        [DataMember]
        [DALColumn("filter_id")]
        public string FilterId { get; set; }

        [DataMember]
        [DALColumn("filter_desc")]
        public string FilterDesc { get; set; }

        [DALColumn("filter_date_start")]
        [DataMember]
        public DateTime FilterDateStart { get; set; }

        [DataMember]
        [DALColumn("filter_date_finish")]
        public DateTime FilterDateEnd { get; set; }

        /// <summary>
        /// The flags from here down to SettingsType carry no DALColumn name.
        /// </summary>
        [DataMember]
        public bool ExposedInd { get; set; }

        [DataMember]
        public bool SelectedInd { get; set; }

        [DataMember]
        public bool ActiveInd { get; set; }

        [DataMember]
        public int? PersonaId { get; set; }

        [DataMember]
        public bool? IsOwnerInd { get; set; }

        [DataMember]
        public bool? CanEditInd { get; set; }

        [DataMember]
        public string FeedRefreshStatus { get; set; }

        [DataMember]
        public int SettingsType { get; set; }

        /// <summary>
        /// Items is marked for both DataContract and Json.NET serialization. DALSubInfo names
        /// CalendarViewItem as its element type.
        /// </summary>
        [DataMember]
        [JsonProperty]
        [DALSubInfo(typeof(CalendarViewItem))]
        public List<CalendarViewItem> Items { get; set; }

        /// <summary>
        /// Casting the provider to IDbDataProviderForCalendar throws InvalidCastException if the
        /// school's provider does not implement it. The cList from FillList is returned as a List,
        /// so cList must derive from List.
        /// </summary>
        public static List<CalendarViewFilter> CalendarViewSettingsGet(int schoolId, int loggedInUserId, int settingsTypeId)
        {
            System.Data.IDataReader reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).CalendarViewSettingsGet(loggedInUserId, settingsTypeId);

            cList<CalendarViewFilter> data = cCBO.FillList<CalendarViewFilter>(reader);

            return data;
        }

        // Members that only CalendarViewFilter.2.cs had (that copy stays out of the build).
        public static List<CalendarViewFilter> CalendarViewSettingsGet(int schoolId, int loggedInUserId)
        {
            IDataReader idr = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).CalendarViewSettingsGet(loggedInUserId);

            cList<CalendarViewFilter> filters = cCBO.FillList<CalendarViewFilter>(idr);
            return filters;
        }
    }
}
