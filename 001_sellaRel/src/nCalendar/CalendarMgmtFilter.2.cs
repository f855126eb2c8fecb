/*
 * Holds one calendar-management filter row and loads a list of them for a school. Each row pairs a
 * description with an id for its association, category, level and filter, and adds selection,
 * public and iCal-import flags plus a feed refresh date. The static loader picks the school's data
 * provider and asks it for a reader of filters for a user and preset. It then hands that reader to
 * cCBO.FillList to build the list. Each property carries a DALColumn attribute naming its
 * result-set column, and a DataMember attribute for serialization.
 */
using quateBex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

namespace sellaRel.nCalendar
{
    public class CalendarMgmtFilter : BaseObj, quateBex.nBusObjInterfaces.nCalendar.ICalendarMgmtFilter
    {
        private string _AssociationDesc;
        private int _AssociationId;
        private string _CategoryDesc;
        private int _CategoryId;
        private string _LevelDesc;
        private int _LevelId;
        private string _FilterDesc;
        private int _FilterId;
        private bool _SelectedInd;
        private int _PublicInd;
        private bool _ICalImportInd;
        private DateTime? _FeedRefreshDate;

        [DALColumn("association")]
        [DataMember]
        public string AssociationDesc
        {
            get { return _AssociationDesc; }
            set { _AssociationDesc = value; }
        }

        [DataMember]
        [DALColumn("association_id")]
        public int AssociationId
        {
            get { return _AssociationId; }
            set { _AssociationId = value; }
        }

        [DALColumn("category")]
        [DataMember]
        public string CategoryDesc
        {
            get { return _CategoryDesc; }
            set { _CategoryDesc = value; }
        }

        [DataMember]
        [DALColumn("category_id")]
        public int CategoryId
        {
            get { return _CategoryId; }
            set { _CategoryId = value; }
        }

        [DALColumn("level")]
        [DataMember]
        public string LevelDesc
        {
            get { return _LevelDesc; }
            set { _LevelDesc = value; }
        }

        /// <summary>
        /// Its column is level_num, not level_id, so any query that renames this column must keep
        /// this attribute in step.
        /// </summary>
        [DataMember]
        [DALColumn("level_num")]
        public int LevelId
        {
            get { return _LevelId; }
            set { _LevelId = value; }
        }
        
        [DALColumn("filter")]
        [DataMember]
        public string FilterDesc
        {
            get { return _FilterDesc; }
            set { _FilterDesc = value; }
        }

        [DataMember]
        [DALColumn("filter_id")]
        public int FilterId
        {
            get { return _FilterId; }
            set { _FilterId = value; }
        }

        [DALColumn("selected_ind")]
        [DataMember]
        public bool SelectedInd
        {
            get { return _SelectedInd; }
            set { _SelectedInd = value; }
        }

        [DataMember]
        [DALColumn("public_ind")]
        public int PublicInd
        {
            get { return _PublicInd; }
            set { _PublicInd = value; }
        }

        [DALColumn("ical_import_ind")]
        [DataMember]
        public bool ICalImportInd
        {
            get { return _ICalImportInd; }
            set { _ICalImportInd = value; }
        }

        /// <summary>
        /// Nullable, so a filter can have no refresh date at all rather than a default DateTime
        /// value.
        /// </summary>
        [DALColumn("feed_refresh_date")]
        [DataMember]
        public DateTime? FeedRefreshDate
        {
            get { return _FeedRefreshDate; }
            set { _FeedRefreshDate = value; }
        }

        /// <summary>
        /// Returns the filters for one school, user and preset. Only schoolId chooses the database
        /// provider, while loggedInUserId and presetId are passed on to the query.
        /// </summary>
        public static List<CalendarMgmtFilter> CalendarMgmtFiltersGet(int schoolId, int loggedInUserId,
            int presetId)
        {
            // The cast throws InvalidCastException if the provider returned for this school does
            // not implement the calendar data interface.
            var db = (quateBex.nDalInterfaces.IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader dr = db.CalendarMgmtFiltersGet(loggedInUserId, presetId);
            // FillList is given the open reader and turns its rows into CalendarMgmtFilter
            // objects.
            var filters = cCBO.FillList<CalendarMgmtFilter>(dr);
            return filters;
        }
    }
}
