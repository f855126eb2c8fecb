/*
 * Describes one calendar filter that a user can see, with its date range, its owner and visibility
 * flags, and the list of entries it holds. It also loads every such filter for a user.
 * CalendarViewSettingsGet asks the school's database provider for a data reader and passes it to
 * cCBO.FillList to build the list it returns. Because Items uses TypeNameHandling.Objects,
 * Newtonsoft.Json writes a $type name for each entry when serializing and reads that name back to
 * choose the type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quateBex;
using quateBex.nBusObjInterfaces.nCalendar;
using quateBex.nDalInterfaces;
using Newtonsoft.Json;

namespace sellaRel.nCalendar
{
    /// <summary>
    /// Shares several column names with CalendarViewData, such as preset_id, filter_id and the
    /// filter dates, so the two types describe the same filter from different sides.
    /// </summary>
    public class CalendarViewFilter : BaseObj, ICalendarViewFilter
    {
        [System.Runtime.Serialization.DataMember]
        [DALColumn("preset_id")]
        public int PresetId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("association_pk")]
        public int AssociationPk { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("association_id")]
        public int AssociationId { get; set; }

        /// <summary>
        /// Spelled CalenderUserId, yet it is tied to the same calendar_user_id column that
        /// CalendarViewData maps to CalendarUserId.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [DALColumn("calendar_user_id")]
        public int CalenderUserId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("viewer_user_id")]
        public int ViewerUserId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("cal_id")]
        public string CalId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("filter_id")]
        public string FilterId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("filter_desc")]
        public string FilterDesc { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("filter_date_start")]
        public DateTime FilterDateStart { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("filter_date_finish")]
        public DateTime FilterDateEnd { get; set; }

        /// <summary>
        /// ExposedInd through FeedRefreshStatus have no DALColumn, so no column name is tied to
        /// them here.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public bool ExposedInd { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool SelectedInd { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool ActiveInd { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int? PersonaId { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool? IsOwnerInd { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool? CanEditInd { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string FeedRefreshStatus { get; set; }

        #region components

        /// <summary>
        /// List of filter events
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(CalendarViewItem))]
        public List<CalendarViewItem> Items { get; set; }

        #endregion


        /// <summary>
        /// Returns the calendar view filters for loggedInUserId. schoolId only selects which
        /// provider is asked.
        /// </summary>
        public static List<CalendarViewFilter> CalendarViewSettingsGet(int schoolId, int loggedInUserId)
        {
            // The explicit cast throws InvalidCastException if the provider returned for schoolId
            // does not implement IDbDataProviderForCalendar.
            IDataReader idr = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).CalendarViewSettingsGet(loggedInUserId);

            // The reader goes straight to cCBO.FillList, and its cList result is returned as a
            // List<CalendarViewFilter>.
            cList<CalendarViewFilter> filters = cCBO.FillList<CalendarViewFilter>(idr);
            return filters;
        }

    } //class
} //ns
