/*
 * Describes one filter option of a calendar: association, category, level and filter ids with
 * their texts, a selected flag, a public indicator and iCal import details. The static loader
 * reads the filter rows for one preset id and maps each row to an object. CalendarMgmt attaches
 * the result in CalendarGet. On save, only AssociationId, FilterId and SelectedInd of each filter
 * go into the filter XML.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nCalendar;
using quateBex.nDalInterfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.Web;

    namespace sellaRel.nCalendar
    {
        [DataContract]
        public class CalendarMgmtFilter: BaseObj, ICalendarMgmtFilter
        {
            /// <summary>
            /// Get/Set AssociationType
            /// </summary>
            [DALColumn("association")]
            [DataMember]
            public string AssociationDesc { get; set; }
            /// <summary>
            /// Get/Set AssociationTypeId
            /// </summary>
            [DataMember]
            [DALColumn("association_id")]
            public int AssociationId { get; set; }
            /// <summary>
            /// Get/Set CategoryType
            /// </summary>
            [DALColumn("category")]
            [DataMember]
            public string CategoryDesc { get; set; }
            /// <summary>
            /// Get/Set CategoryTypeId
            /// </summary>
            [DataMember]
            [DALColumn("category_id")]
            public int CategoryId { get; set; }
            /// <summary>
            /// Get/Set LevelType
            /// </summary>
            [DALColumn("level")]
            [DataMember]
            public string LevelDesc { get; set; }
            /// <summary>
            /// Get/Set LevelTypeId
            /// </summary>
            [DataMember]
            [DALColumn("level_num")]
            public int LevelId { get; set; }
            /// <summary>
            /// Get/Set FilterName
            /// </summary>
            [DALColumn("filter")]
            [DataMember]
            public string FilterDesc { get; set; }
            /// <summary>
            /// Get/Set FilterId
            /// </summary>
            [DataMember]
            [DALColumn("filter_id")]
            public int FilterId { get; set; }
            /// <summary>
            /// Get/Set SelectedInd
            /// </summary>
            [DataMember]
            [DALColumn("selected_ind")]
            public bool SelectedInd { get; set; }
            /// <summary>
            /// Get/Set PublicInd
            /// </summary>
            [DataMember]
            [DALColumn("public_ind")]
            public int PublicInd { get; set; }

            /// <summary>
            /// ICalImportInd is read as a boolean from ical_import_ind, whereas PublicInd is kept
            /// as an int.
            /// </summary>
            [DataMember]
            [DALColumn("ical_import_ind")]
            public bool ICalImportInd { get; set; }

            /// <summary>
            /// Nullable, so the property can hold no date at all; neither this field nor
            /// ICalImportInd is written into the filter XML on save.
            /// </summary>
            [DataMember]
            [DALColumn("feed_refresh_date")]
            public DateTime? FeedRefreshDate { get; set; }
            /// <summary>
            /// Get list of CalendarMgmtFilter objects
            /// </summary>
            /// <param name="schoolId"></param>
            /// <param name="loggedInUserId"></param>
            /// <param name="presetId"></param>
            /// <returns></returns>
            public static List<CalendarMgmtFilter> CalendarMgmtFiltersGet(int schoolId, int loggedInUserId, int presetId)
            {
                // The provider is found by school id and cast to the calendar interface, the same
                // as in the other loaders.
                var db = (IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId);
                IDataReader reader = db.CalendarMgmtFiltersGet(loggedInUserId, presetId);

                // Each reader row becomes one filter, returned through the cList as the method's
                // List result.
                cList<CalendarMgmtFilter> filterList = cCBO.FillList<CalendarMgmtFilter>(reader);
                return filterList;
            }
        }
    }
