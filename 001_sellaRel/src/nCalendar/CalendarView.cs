#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using Newtonsoft.Json;
using quateBex;
using clEnum;
using System.IO;
using Crocodoc;
using sellaRel.nBlExceptions;
using quateBex.nBusObjInterfaces.nCalendar;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using clEmail;
using clFileUtils;
using sellaRel.nAcademics;
using sellaRel.nConduct;
using sellaRel.nAthletics;
using sellaRel.nAdvisory;

namespace sellaRel.nCalendar
{
    /// <summary>
    /// Registers AssignmentCenter and AthleticSchedule with the data contract serializer as types
    /// it may meet while handling this contract, so it can resolve them when they appear in a
    /// serialized graph.
    /// </summary>
    [KnownType(typeof(sellaRel.nAcademics.AssignmentCenter))]
    [KnownType(typeof(sellaRel.nAthletics.AthleticSchedule))]
    [DataContract]
    public class CalendarView : BaseObj, quateBex.nBusObjInterfaces.nCalendar.ICalendarView
    {
        /// <summary>
        /// Identifies the calendar preset; createFilter copies it to every filter, saved settings
        /// are matched on it, and the branch for presetTypesGroupPages also requires each data row
        /// to carry the same PresetId.
        /// </summary>
        [DataMember]
        [DALColumn("preset_id")]
        public int PresetId { get; set; }
        [DataMember]
        [DALColumn("zone_desc")]
        public string ZoneDesc { get; set; }
        [DataMember]
        [DALColumn("zone_id")]
        public string ZoneId { get; set; }
        [DataMember]
        [DALColumn("category_id")]
        public int CategoryId { get; set; }
        [DataMember]
        [DALColumn("category_desc")]
        public string CategoryDesc { get; set; }
        /// <summary>
        /// Chooses which branches of GetFilters and CalendarViewListGet run for this calendar; a
        /// value that none of the tests match leaves the calendar with an empty Filters list.
        /// </summary>
        [DataMember]
        [DALColumn("preset_type_id")]
        public int PresetTypeId { get; set; }
        [DataMember]
        [DALColumn("preset_type_desc")]
        public string PresetTypeDesc { get; set; }
        [DataMember]
        [DALColumn("item_type_id")]
        public int ItemTypeId { get; set; }
        /// <summary>
        /// The person whose calendar this is; calendars are grouped by it so source data is fetched
        /// once per person, and it becomes each filter's CalenderUserId and part of the section
        /// strings used to match items.
        /// </summary>
        [DataMember]
        [DALColumn("user_id")]
        public int UserId { get; set; }
        [DataMember]
        [DALColumn("calendar")]
        public string Calendar { get; set; }
        [DataMember]
        [DALColumn("background_color")]
        public string BackgroundColor { get; set; }
        [DataMember]
        [DALColumn("text_color")]
        public string TextColor { get; set; }
        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder { get; set; }
        /// <summary>
        /// Whether the viewer has this calendar switched on; item loading for preset types 4, 5, 6
        /// and 9 only happens when it is true, it is written as the si attribute on bulk save, and
        /// it is copied into FetchedInd at the end of CalendarViewListGet.
        /// </summary>
        [DataMember]
        [DALColumn("selected_ind")]
        public bool SelectedInd { get; set; }
        /// <summary>
        /// Read only by the preset type 9 branch of CalendarViewListGet, where practices are added
        /// next to games only when this is true.
        /// </summary>
        [DataMember]
        [DALColumn("inc_practice")]
        public bool IncPractice { get; set; }
        /// <summary>
        /// Guards item loading: a calendar already marked fetched still gets its filters but no new
        /// items. CalendarViewListGet sets it after loading and finally overwrites it with
        /// SelectedInd.
        /// </summary>
        [DataMember]
        [DALColumn("fetched_ind")]
        public bool FetchedInd { get; set; }
        /// <summary>
        /// Prefix of every FilterId built here; the data row's FilterId is appended to it, so two
        /// calendars fed by the same rows still get distinct filter ids.
        /// </summary>
        [DataMember]
        [DALColumn("cal_id")]
        public string CalId { get; set; }
        [DataMember]
        [DALColumn("child_name")]
        public string ChildName { get; set; }
        [DataMember]
        [DALColumn("user_photo")]
        public string UserPhoto { get; set; }
        /// <summary>
        /// Compared with ePersonas values to choose assignment detail links; the assignment load,
        /// and the schedule load for the viewer's own calendar, cast it to int, so those loads need
        /// it to have a value.
        /// </summary>
        [DataMember]
        [DALColumn("persona_id")]
        public Nullable<int> PersonaId { get; set; }
        /// <summary>
        /// Selects which dates an assignment item spans in the switch inside CalendarViewListGet;
        /// null falls to the default branch like 0.
        /// </summary>
        [DataMember]
        [DALColumn("view_mode")]
        public Nullable<int> ViewMode { get; set; }
        /// <summary>
        /// Only true makes UpdateObject serialize Filters into FiltersXml; false and null both
        /// clear FiltersXml to null.
        /// </summary>
        [DataMember]
        public Nullable<bool> SaveFilterSettings { get; set; }
        /// <summary>
        /// Passed to the database provider by both save methods to say which group of settings is
        /// being written.
        /// </summary>
        [DataMember]
        public int SettingsType { get; set; }
        /// <summary>
        /// Filled by UpdateObject just before saving: either the i-rooted XML from
        /// GenerateFiltersXml or null.
        /// </summary>
        [DataMember]
        public string FiltersXml { get; set; }

        /// <summary>
        /// TypeNameHandling.None keeps Json.NET from writing or reading type names for this list
        /// even when the serializer settings turn them on elsewhere.
        /// </summary>
        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.None)]
        public List<CalendarViewFilter> Filters { get; set; }

        /// <summary>
        /// Read only by BulkSaveCalendarSettings, which writes each calendar in it together with
        /// its active, exposed filters.
        /// </summary>
        [DataMember]
        public List<CalendarView> Calendars { get; set; }

        /// <summary>
        /// Builds the same calendar list as CalendarViewListGet but attaches filters only and never
        /// items; it applies no AccessInd checks and no export rule, so every matching filter row
        /// becomes a filter with its saved selection applied. Type 7 calendars here accept
        /// AssociationId 1 or 9, and type 8 calendars accept 3, 4, 7, 8 or 10.
        /// </summary>
        public static List<CalendarView> GetFilters(int schoolId, int loggedInUserId, DateTime startDate, DateTime endDate, bool iCalInd, int? zoneNumber, int? calendarUserId, int? presetId, int settingsTypeId)
        {
            IDataReader returnedStuff;
            cList<CalendarViewData> calendarData = null;
            cList<CalendarViewData> pagesData = null;
            cList<CalendarViewData> schoolsData = null;
            // Per-person flags, reset for each person below, so each provider call runs at most
            // once per person and its list is reused by that person's later calendars.
            bool calendarsFetched = false;
            bool pagesFetched = false;
            bool schoolsFetched = false;

            // Calendar branches test currentCal.PresetTypeId against these sets, while row tests
            // compare the data row's AssociationId against them.
            var presetTypesGroupCalendars = new List<int> { 7, 8 };
            var presetTypesGroupPages = new List<int> { 1 };
            var presetTypesGroupSchools = new List<int> { 3, 4, 7, 8, 10 };
            var presetTypesGroupFilterCalendars = new List<int> { 1, 9 };
            var presetTypesSchoolItemsUsed = new List<int> { 0, 1, 2, 3, 4, 6, 7, 8, 9, 10, 11, 12 };
            var gradeBookPage = new List<int> { 1 };
            var schedulePage = new List<int> { 2 };
            var schedulePageCalendars = new List<int> { 2 };

            returnedStuff = DbProviderFactory.GetDbProvider(schoolId).CalendarViewListGet(loggedInUserId, startDate, endDate, zoneNumber, calendarUserId, presetId, settingsTypeId);
            // The rows from the calendar list call become CalendarView objects; this list is both
            // the working set and the return value.
            var calendars = cCBO.FillList<CalendarView>(returnedStuff);

            returnedStuff = DbProviderFactory.GetDbProvider(schoolId).CalendarViewSettingsGet(loggedInUserId, settingsTypeId);
            // Saved settings rows record filters the viewer has switched off; createFilter
            // compares each new filter against them.
            var savedSettings = cCBO.FillList<CalendarViewFilter>(returnedStuff);

            List<int> uniqueCalendarPersonPairsIds = new List<int>();
            foreach (CalendarView calendar in calendars)
            {
                // List.Find returns 0 when no element matches, so an id is added only the first
                // time it is seen; calendars with UserId 4, 4 and 9 give the list 4, 9.
                if (uniqueCalendarPersonPairsIds.Find(x => x == calendar.UserId) == 0)
                    uniqueCalendarPersonPairsIds.Add(calendar.UserId);
            }

            // Outer loop per person, inner loop over all calendars picking out that person's, so
            // each person's source data is loaded once and shared by all of their calendars.
            foreach (int currentUserId in uniqueCalendarPersonPairsIds)
            {
                // Resetting the flags forces the next person's data to be fetched fresh instead of
                // reusing the previous person's lists.
                calendarsFetched = false;
                pagesFetched = false;
                schoolsFetched = false;

                foreach (CalendarView currentCal in calendars)
                {
                    if (currentCal.UserId == currentUserId)
                    {
                        // Filters is rebuilt from scratch on every call, so whatever filters the
                        // loaded objects carried are discarded.
                        currentCal.Filters = new List<CalendarViewFilter>();

                        //DB is normalized (calendar presets are in their own table)
                        //this is an exception to the rule since it allows
                        //us to keep the filter logic consistent and encapsulated
                        if (presetTypesGroupCalendars.Contains(currentCal.PresetTypeId))
                        {
                            // calendarData is shared by the group, type 4 and type 6 branches;
                            // whichever of them runs first for this person loads it.
                            if (!calendarsFetched)
                            {
                                returnedStuff = DbProviderFactory.GetDbProvider(schoolId).CalendarViewDataGroupFilterListGet(loggedInUserId, currentUserId, startDate, endDate);
                                calendarData = cCBO.FillList<CalendarViewData>(returnedStuff);
                                calendarsFetched = true;
                            }

                            foreach (CalendarViewData calendarFilter in calendarData)
                            {
                                // Type 7 calendars take rows whose AssociationId is in
                                // presetTypesGroupFilterCalendars and type 8 calendars take rows
                                // in presetTypesGroupSchools; any other row is ignored for this
                                // calendar.
                                if (((presetTypesGroupFilterCalendars.Contains(calendarFilter.AssociationId)) && (currentCal.PresetTypeId == 7)) ||
                                     ((presetTypesGroupSchools.Contains(calendarFilter.AssociationId)) && (currentCal.PresetTypeId == 8)))
                                {
                                    // The lookup key equals the FilterId createFilter would build,
                                    // so a row repeated in the data adds only one filter.
                                    CalendarViewFilter filter = doesFilterExists((currentCal.CalId + calendarFilter.FilterId), currentCal);
                                    if (filter == null)
                                    {
                                        filter = createFilter(calendarFilter, currentCal, savedSettings, loggedInUserId, false);
                                        currentCal.Filters.Add(filter);
                                    }
                                }
                            }
                        }

                        if (presetTypesGroupPages.Contains(currentCal.PresetTypeId))
                        {
                            // schoolsData serves only this branch and is loaded once per person.
                            if (!schoolsFetched)
                            {
                                returnedStuff = DbProviderFactory.GetDbProvider(schoolId).CalendarViewDataSchoolItemListGet(loggedInUserId, currentUserId, startDate, endDate);
                                schoolsData = cCBO.FillList<CalendarViewData>(returnedStuff);
                                schoolsFetched = true;
                            }

                            foreach (CalendarViewData pageFilter in schoolsData)
                            {
                                // The row must also belong to this calendar's preset, because the
                                // school item list is shared by all of the person's presets of
                                // this type.
                                if (presetTypesSchoolItemsUsed.Contains(pageFilter.AssociationId) && currentCal.PresetId == pageFilter.PresetId)
                                {
                                    CalendarViewFilter filter = doesFilterExists((currentCal.CalId + pageFilter.FilterId), currentCal);
                                    if (filter == null)
                                    {
                                        filter = createFilter(pageFilter, currentCal, savedSettings, loggedInUserId, false);
                                        currentCal.Filters.Add(filter);
                                    }
                                }
                            }
                        }

                        // Preset type 4 keeps only rows whose AssociationId is in gradeBookPage,
                        // reusing calendarData if the group branch already loaded it.
                        if (currentCal.PresetTypeId == 4)
                        {
                            if (!calendarsFetched)
                            {
                                returnedStuff = DbProviderFactory.GetDbProvider(schoolId).CalendarViewDataGroupFilterListGet(loggedInUserId, currentUserId, startDate, endDate);
                                calendarData = cCBO.FillList<CalendarViewData>(returnedStuff);
                                calendarsFetched = true;
                            }

                            foreach (CalendarViewData calendarFilter in calendarData)
                            {
                                if (gradeBookPage.Contains(calendarFilter.AssociationId))
                                {
                                    CalendarViewFilter filter = doesFilterExists((currentCal.CalId + calendarFilter.FilterId), currentCal);
                                    if (filter == null)
                                    {
                                        filter = createFilter(calendarFilter, currentCal, savedSettings, loggedInUserId, false);
                                        currentCal.Filters.Add(filter);
                                    }
                                }
                            }
                        }

                        // Preset type 6 keeps only rows whose AssociationId is in schedulePage,
                        // again reusing calendarData.
                        if (currentCal.PresetTypeId == 6)
                        {
                            if (!calendarsFetched)
                            {
                                returnedStuff = DbProviderFactory.GetDbProvider(schoolId).CalendarViewDataGroupFilterListGet(loggedInUserId, currentUserId, startDate, endDate);
                                calendarData = cCBO.FillList<CalendarViewData>(returnedStuff);
                                calendarsFetched = true;
                            }

                            foreach (CalendarViewData calendarFilter in calendarData)
                            {
                                if (schedulePage.Contains(calendarFilter.AssociationId))
                                {
                                    CalendarViewFilter filter = doesFilterExists((currentCal.CalId + calendarFilter.FilterId), currentCal);
                                    if (filter == null)
                                    {
                                        filter = createFilter(calendarFilter, currentCal, savedSettings, loggedInUserId, false);
                                        currentCal.Filters.Add(filter);
                                    }
                                }
                            }
                        }

                        if (currentCal.PresetTypeId == 9)
                        {
                            if (!pagesFetched)
                            {
                                //You would think you want only one filter
                                //As Cycle filters would only be for one school
                                //But that is incorrect, we want to check ALL schools department cycle filters for a calendar
                                returnedStuff = DbProviderFactory.GetDbProvider(schoolId).CalendarViewDataAthleticsFilterListGet(loggedInUserId, currentUserId, startDate, endDate);
                                // In this method pagesData holds the athletics filter rows and is
                                // used only by the type 9 branch.
                                pagesData = cCBO.FillList<CalendarViewData>(returnedStuff);
                                pagesFetched = true;
                            }

                            foreach (CalendarViewData pageFilter in pagesData)
                            {
                                // Only athletics rows whose AssociationId is in
                                // schedulePageCalendars become filters.
                                if (schedulePageCalendars.Contains(pageFilter.AssociationId))
                                {
                                    CalendarViewFilter filter = doesFilterExists((currentCal.CalId + pageFilter.FilterId), currentCal);
                                    if (filter == null)
                                    {
                                        filter = createFilter(pageFilter, currentCal, savedSettings, loggedInUserId, false);
                                        currentCal.Filters.Add(filter);
                                    }
                                }
                            }
                        }

                        //If there are more than one filter then we can sort accordingly
                        if (currentCal.Filters.Count() > 0)
                        {
                            // Filters are ordered by description, then by id; OrderBy and ThenBy
                            // are stable, so rows equal on both keep their data order.
                            currentCal.Filters = currentCal.Filters.OrderBy(x => (x.FilterDesc)).ThenBy(x => (x.FilterId)).ToList();
                        }
                    }
                }
            }

            // The same objects loaded from the calendar list are returned, now carrying their
            // filters.
            return calendars; 
        }

        /// <summary>
        /// Loads calendars with filters and, for selected calendars not yet fetched, the items in
        /// those filters; it then stamps every item with a TieBreaker and sets each calendar's
        /// FetchedInd to its SelectedInd. When forICal is true it reads settings type 3 instead of
        /// settingsTypeId, and when a presetId is also given it keeps only selected filters.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "presetTypeIdsUsingAthleticsItems")]
        public static List<CalendarView> CalendarViewListGet(int schoolId, int loggedInUserId, DateTime startDate, DateTime endDate, bool iCalInd, int? zoneNumber, int? calendarUserId, int? presetId, bool forICal, int settingsTypeId)
        {
            IDataReader returnedStuff;
            cList<CalendarViewData> calendarData = null;
            cList<CalendarViewData> pagesData = null;
            cList<CalendarViewData> schoolsData = null;
            cList<CalendarViewData> scheduleData = null;
            cList<CalendarViewData> calendarAthleticScheduleFilters = null;
            cList<sellaRel.nAthletics.AthleticSchedule> athletics = null;

            bool calendarsFetched = false;
            bool pagesFetched = false;
            bool schoolsFetched = false;
            // athleticsFetched is shared by the type 6 and type 9 branches, so a person with
            // calendars of both types triggers one athletics load.
            bool athleticsFetched = false;

            bool schedulesFetched = false;

            // Type 9 filter rows get their own flag and list, so they never overwrite the group
            // item rows kept in pagesData.
            bool athleticScheduleFilterFetched = false;

            var presetTypesUsingAthleticsItems = new List<int> { 6,9 };
            var presetTypesGroupCalendars = new List<int> { 7, 8 };
            var presetTypesGroupPages = new List<int> { 1 };
            // Unlike GetFilters, type 8 group calendars here also accept AssociationId 9, and type
            // 7 accepts only 1.
            var presetTypesGroupSchools = new List<int> { 3, 4, 7, 8, 9, 10 };
            var presetTypesGroupFilterCalendars = new List<int> { 1 };
            var presetTypesSchoolItemUsed = new List<int> { 0, 1, 2, 3, 4, 6, 7, 8, 9, 10, 11, 12 };
            var gradeBookPage = new List<int> { 1 };
            var schedulePage = new List<int> { 2 };
            // AssociationIds accepted from a person's schedule rows for the preset type 5
            // calendar; rows with -1 receive negative item ids further down.
            var gradeBookFilterCalendars = new List<int> { -1, 0, 1, 3, 4, 7, 8, 9, 10, 12 };
            var schedulePageCalendars = new List<int> { 2 };

            int calculatedSettingsType = 0;
            // forICalExport is true only when forICal is true and a presetId is given: forICal
            // with presetId null gives false and every filter is returned, while forICal with
            // presetId 12 gives true and only selected filters are kept.
            var forICalExport = (forICal && !presetId.HasValue) ? false : forICal;
            // Any iCal request reads settings type 3, both for the calendar list and for the saved
            // settings, whatever settingsTypeId says.
            calculatedSettingsType = (forICal) ? 3 : settingsTypeId;

            returnedStuff = DbProviderFactory.GetDbProvider(schoolId).CalendarViewListGet(loggedInUserId, startDate, endDate, zoneNumber, calendarUserId, presetId, calculatedSettingsType);
            var calendars = cCBO.FillList<CalendarView>(returnedStuff);

            returnedStuff = DbProviderFactory.GetDbProvider(schoolId).CalendarViewSettingsGet(loggedInUserId, calculatedSettingsType);
            var savedSettings = cCBO.FillList<CalendarViewFilter>(returnedStuff);

            List<int> uniqueCalendarPersonPairsIds = new List<int>();
            foreach (CalendarView calendar in calendars)
            {
                // List.Find returns 0 when no element matches, so each UserId enters the list
                // once, in first-seen order.
                if (uniqueCalendarPersonPairsIds.Find(x => x == calendar.UserId) == 0)
                    uniqueCalendarPersonPairsIds.Add(calendar.UserId);
            }

            foreach (int currentUserId in uniqueCalendarPersonPairsIds)
            {
                calendarsFetched = false;
                pagesFetched = false;
                schoolsFetched = false;
                athleticsFetched = false;
                schedulesFetched = false;
                athleticScheduleFilterFetched = false;

                // Item lists are cleared for each person; calendarData and
                // calendarAthleticScheduleFilters keep their old contents, but their flags were
                // reset above, so they are reloaded before use.
                pagesData = null;
                schoolsData = null;
                scheduleData = null;
                athletics = null;

                foreach (CalendarView currentCal in calendars)
                {
                    if (currentCal.UserId == currentUserId)
                    {
                        currentCal.Filters = new List<CalendarViewFilter>();

                        //DB is normalized (calendar presets are in their own table)
                        //this is an exception to the rule since it allows
                        //us to keep the filter logic consistent and encapsulated
                        if (presetTypesGroupCalendars.Contains(currentCal.PresetTypeId))
                        {
                            //Important: We need to grab the top level filter ids first
                            //Lower level filters(schools, pages) will check the id of the parent to see if its exposed
                            //by doing this we only have to hit the database once, and can skip unnessceary fetching
                            if (!calendarsFetched)
                            {
                                returnedStuff = DbProviderFactory.GetDbProvider(schoolId).CalendarViewDataGroupFilterListGet(loggedInUserId, currentUserId, startDate, endDate);
                                calendarData = cCBO.FillList<CalendarViewData>(returnedStuff);
                                calendarsFetched = true;
                            }

                            foreach (CalendarViewData calendarFilter in calendarData)
                            {
                                if (((presetTypesGroupFilterCalendars.Contains(calendarFilter.AssociationId)) && (currentCal.PresetTypeId == 7)) ||
                                     ((presetTypesGroupSchools.Contains(calendarFilter.AssociationId)) && (currentCal.PresetTypeId == 8)))
                                {                                                                       
                                    // Bit 2 of AccessInd must be set: 6 (binary 110) passes, 4
                                    // (binary 100) does not.
                                    if ((calendarFilter.AccessInd & 2) == 2)
                                    {
                                        CalendarViewFilter filter = doesFilterExists((currentCal.CalId + calendarFilter.FilterId), currentCal);
                                        if (filter == null)
                                        {
                                            filter = createFilter(calendarFilter, currentCal, savedSettings, loggedInUserId, false);
                                            // In an export an unselected filter is created but
                                            // dropped; outside an export every filter is kept,
                                            // selected or not.
                                            if (!forICalExport || filter.SelectedInd == true)
                                                currentCal.Filters.Add(filter);
                                        }
                                    }
                                }
                            }

                            //My thought is that its not worth grabbing items if there is no filters to show, this way we dont grab items
                            //on filters not exposed or that they dont have access to
                            //(why pull down something to just sit there?)
                            if (currentCal.Filters.Count > 0)
                            {
                                if (!pagesFetched)
                                {
                                    // pagesData here holds the group item rows and is fetched once
                                    // per person, the first time a group calendar ends up with at
                                    // least one filter.
                                    returnedStuff = DbProviderFactory.GetDbProvider(schoolId).CalendarViewDataGroupItemListGet(loggedInUserId, currentUserId, startDate, endDate);
                                    pagesData = cCBO.FillList<CalendarViewData>(returnedStuff);
                                    pagesFetched = true;
                                }

                                foreach (CalendarViewData pageItem in pagesData)
                                {
                                    // Item rows pass the same association and access tests as the
                                    // filter rows, and a row whose filter is not there yet creates
                                    // one here.
                                    if (((presetTypesGroupFilterCalendars.Contains(pageItem.AssociationId)) && (currentCal.PresetTypeId == 7)) ||
                                         ((presetTypesGroupSchools.Contains(pageItem.AssociationId)) && (currentCal.PresetTypeId == 8)))
                                    {
                                        if ((pageItem.AccessInd & 2) == 2)
                                        {
                                            CalendarViewFilter filter = doesFilterExists((currentCal.CalId + pageItem.FilterId), currentCal);
                                            if (filter == null)
                                            {
                                                filter = createFilter(pageItem, currentCal, savedSettings, loggedInUserId, forICalExport);
                                                if (!forICalExport || filter.SelectedInd == true)
                                                    currentCal.Filters.Add(filter);
                                            }

                                            // Rows without an ItemId only create filters; rows
                                            // with one also add an item to the filter found or
                                            // created, with createItem prefixing its FilterId the
                                            // same way.
                                            if (pageItem.ItemId != null)
                                            {
                                                CalendarViewItem item = createItem(pageItem, currentCal);
                                                filter.Items.Add(item);
                                            }

                                        }
                                    }
                                }
                            }
                        }

                        if (presetTypesGroupPages.Contains(currentCal.PresetTypeId))
                        {
                            if (!schoolsFetched)
                            {
                                returnedStuff = DbProviderFactory.GetDbProvider(schoolId).CalendarViewDataSchoolItemListGet(loggedInUserId, currentUserId, startDate, endDate);
                                schoolsData = cCBO.FillList<CalendarViewData>(returnedStuff);
                                schoolsFetched = true;
                            }

                            foreach (CalendarViewData pageFilter in schoolsData)
                            {
                                // The row must match both a used AssociationId and this calendar's
                                // PresetId, since schoolsData holds items for all of the person's
                                // presets of this type.
                                if (presetTypesSchoolItemUsed.Contains(pageFilter.AssociationId) && currentCal.PresetId == pageFilter.PresetId)
                                {
                                    CalendarViewFilter filter = doesFilterExists((currentCal.CalId + pageFilter.FilterId), currentCal);
                                    if (filter == null)
                                    {
                                        filter = createFilter(pageFilter, currentCal, savedSettings, loggedInUserId, forICalExport);
                                        if (!forICalExport || filter.SelectedInd == true)
                                            currentCal.Filters.Add(filter);
                                    }

                                    if(filter != null)
                                    {

                                        // An item is attached only when the row carries an ItemId;
                                        // rows without one contribute just the filter.
                                        if (pageFilter.ItemId != null)
                                        {
                                        CalendarViewItem item = createItem(pageFilter, currentCal);
                                        filter.Items.Add(item);
                                        }
                                    }
                                }
                            }
                        }

                        if (currentCal.PresetTypeId == 4)
                        {
                            if (!calendarsFetched)
                            {
                                returnedStuff = DbProviderFactory.GetDbProvider(schoolId).CalendarViewDataGroupFilterListGet(loggedInUserId, currentUserId, startDate, endDate);
                                calendarData = cCBO.FillList<CalendarViewData>(returnedStuff);
                                calendarsFetched = true;
                            }

                            foreach (CalendarViewData calendarFilter in calendarData)
                            {
                                // The row needs AssociationId 1 and bit 16 of AccessInd: 24 (16 +
                                // 8) passes, 8 does not.
                                if (gradeBookPage.Contains(calendarFilter.AssociationId) && (calendarFilter.AccessInd & 16) == 16)
                                {
                                    CalendarViewFilter filter = doesFilterExists((currentCal.CalId + calendarFilter.FilterId), currentCal);
                                    if (filter == null)
                                    {
                                        filter = createFilter(calendarFilter, currentCal, savedSettings, loggedInUserId, forICalExport);
                                        if (!forICalExport || filter.SelectedInd == true)
                                            currentCal.Filters.Add(filter);
                                    }
                                }
                            }

                            // Assignments are loaded only for a selected calendar not yet fetched,
                            // and only when at least one section filter exists for it.
                            if (currentCal.SelectedInd && !currentCal.FetchedInd)
                            {
                                if (currentCal.Filters.Count > 0)
                                {
                                    //ut is only neccessary to load assignments when calendar is selected  
                                    returnedStuff = DbProviderFactory.GetDbProvider(schoolId).AssignmentCenterGet(loggedInUserId, currentCal.UserId, (int)currentCal.PersonaId, startDate, endDate, 1);
                                    var assignmentCenters = cCBO.FillList<sellaRel.nAcademics.AssignmentCenter>(returnedStuff);

                                    foreach (CalendarViewFilter filter in currentCal.Filters)
                                    {
                                        foreach (sellaRel.nAcademics.AssignmentCenter ac in assignmentCenters)
                                        {
                                            // Each assignment joins a filter by rebuilding its id:
                                            // '[' is a char, but joining it to the string CalId
                                            // still appends the character, so CalId c1, UserId 42
                                            // and SectionId 77 give c1[42|1|77], which matches
                                            // only a filter made from a row whose FilterId was
                                            // [42|1|77].
                                            var sectionString = currentCal.CalId + '[' + currentCal.UserId + "|" + gradeBookPage[0] + "|" + ac.SectionId + ']';
                                            if (filter.FilterId == sectionString)
                                            {
                                                CalendarViewItem tempacItem = new CalendarViewItem();
                                                tempacItem.ItemTitle = ac.ShortDescription;

                                                tempacItem.ItemDateAssigned = ac.DateAssigned;
                                                // ItemDateDue keeps the full due value, while the
                                                // start and end set below keep only the date part.
                                                tempacItem.ItemDateDue = Convert.ToDateTime(ac.DateDue);
                                                tempacItem.HasGrade = Convert.ToBoolean(ac.HasGrade);
                                                tempacItem.AssignmentIndexId = ac.AssignmentIndexId;
                                                tempacItem.AssessmentLockedInd = ac.AssessmentLocked;

                                                // For an assignment given on day 3 and due on day 7:
                                                // mode 2 spans day 3 to day 7, mode 1 shows day 7
                                                // only, and any other mode, including null, shows
                                                // day 3 only.
                                                switch (currentCal.ViewMode)
                                                {
                                                    case 2: //All Assignments
                                                        tempacItem.ItemDateStart = ac.DateAssigned.Date;
                                                        tempacItem.ItemDateEnd = ac.DateDue.Date;
                                                        break;
                                                    case 1: //Diplay On Due Date
                                                        tempacItem.ItemDateStart = ac.DateDue.Date;
                                                        tempacItem.ItemDateEnd = ac.DateDue.Date;
                                                        break;
                                                    default: //Display All Day (On date)
                                                    case 0:
                                                        tempacItem.ItemDateStart = ac.DateAssigned.Date;
                                                        tempacItem.ItemDateEnd = ac.DateAssigned.Date;
                                                        break;
                                                }

                                                // Every assignment item is all-day whatever the view
                                                // mode, so the time parts of the dates are not
                                                // shown.
                                                tempacItem.AllDay = true;
                                                tempacItem.ItemType = ac.AssignmentType;
                                                tempacItem.ItemSection = ac.GroupName;
                                                tempacItem.ItemDesc = ac.LongDescription;
                                                //the data preparation for this isn't in the right place.  It belongs in the conversion to clCalendarEvent
                                                if (ac.IncGradeBook == 1 && currentCal.PersonaId == (int)ePersonas.Teacher && currentCal.PersonaId != null)
                                                {
                                                    // The counter is set only for gradebook assignments
                                                    // when PersonaId is 3; graded 12 with 25 enrolled
                                                    // gives "12 of 25".
                                                    tempacItem.ItemCounter = ac.GradedCount + " of " + ac.EnrollCount;
                                                }
                                                tempacItem.ItemStatus = ac.AssignmentStatus;
                                                // AssociationId is fixed to the gradebook value and
                                                // FilterId ties the item back to the filter it
                                                // matched.
                                                tempacItem.AssociationId = gradeBookPage[0];
                                                tempacItem.FilterId = filter.FilterId;
                                                tempacItem.ItemId = ac.AssignmentId;
                                                tempacItem.AssessmentInd = ac.AssessmentInd == 1 ? true : false;
                                                tempacItem.DiscussionInd = ac.DiscussionInd == 1 ? true : false;
                                                tempacItem.DropBoxInd = ac.DropBoxInd == 1 ? true : false;

                                                // Link choice runs in order: assessment, then
                                                // discussion, then a bare assignment with no
                                                // description, link, download or drop box, then any
                                                // other assignment; only the first matching branch
                                                // can set DetailLink, and several paths leave it
                                                // unset.
                                                if (tempacItem.AssessmentInd == true)
                                                {
                                                    // An assessment without a positive AssessmentId gets
                                                    // no detail link at all.
                                                    if (ac.AssessmentId > 0)
                                                    {
                                                        //Student
                                                        if (currentCal.PersonaId == (int)ePersonas.Student && filter.IsOwnerInd == true)
                                                        {
                                                            //if this is students own course we will assume its an assessment
                                                            //and we will show user their student response view
                                                            tempacItem.DetailLink = "#assessmentsectiondetail/" + tempacItem.ItemId + "/" + ac.AssignmentIndexId + "/0";
                                                        }
                                                        else
                                                        {
                                                            //Dont show Link for Assessments that arent graded yet(students dont want to look)
                                                            if ((ac.PublishGrade == 1 || ac.IncGradeBook != 1) && (ac.HasGrade == 1 || ac.ShowReport == 1) && (ac.AssignmentStatus == 1 || ac.AssignmentStatus == 3 || ac.AssignmentStatus == 4) && (ac.AssessmentLocked != 1))
                                                            {
                                                                // All four tests must pass: grade published or not
                                                                // in the gradebook, a grade or a report to show,
                                                                // status 1, 3 or 4, and not locked; otherwise
                                                                // DetailLink stays unset.
                                                                tempacItem.DetailLink = "#assessmentdetail/" + tempacItem.ItemId + "/" + ac.AssignmentIndexId + "/0/" + currentCal.UserId + "/0";
                                                            }
                                                        }
                                                    }
                                                }
                                                else if (tempacItem.DiscussionInd == true)
                                                {
                                                    // Discussion links need both ids positive, and a
                                                    // viewer who is neither the owning student, a
                                                    // teacher nor a parent gets none.
                                                    if (tempacItem.ItemId > 0 && ac.AssignmentIndexId > 0)
                                                    {
                                                        if (currentCal.PersonaId == (int)ePersonas.Student && filter.IsOwnerInd == true)
                                                        {
                                                            //if this is students own course we will assume its an assessment
                                                            //and we will show user their student response view
                                                            tempacItem.DetailLink = "#discussionsectiondetail/" + tempacItem.ItemId + "/" + ac.AssignmentIndexId + "/0";
                                                        }
                                                        else if (currentCal.PersonaId == (int)ePersonas.Teacher)
                                                        {
                                                            //is teacher view
                                                            tempacItem.DetailLink = "#discussiondetail/" + tempacItem.ItemId + "/" + ac.AssignmentIndexId;
                                                        }
                                                        else if (currentCal.PersonaId == (int)ePersonas.Parent)
                                                        {
                                                            //parent view
                                                            tempacItem.DetailLink = "#assignmentdetail/" + tempacItem.ItemId + "/" + ac.AssignmentIndexId + "/0";
                                                        }
                                                    }
                                                }
                                                else if (string.IsNullOrEmpty(ac.LongDescription) && ac.HasLink != 1 && ac.HasDownload != 1 && ac.DropBoxInd != 1)
                                                {
                                                    // A bare assignment links only when it counts in the
                                                    // gradebook and either the viewer is the owning
                                                    // student or the grade is published.
                                                    if ((ac.IncGradeBook == 1 && currentCal.PersonaId == (int)ePersonas.Student && filter.IsOwnerInd == true) ||
                                                        (ac.IncGradeBook == 1 && ac.PublishGrade == 1))
                                                    {
                                                        //default view(teacher view)
                                                        tempacItem.DetailLink = "#assignmentdetail/" + tempacItem.ItemId + "/" + ac.AssignmentIndexId + "/0";
                                                    }
                                                }
                                                else
                                                {
                                                    // Any assignment with a description, link, download
                                                    // or drop box links to its detail view.
                                                    tempacItem.DetailLink = "#assignmentdetail/" + tempacItem.ItemId + "/" + ac.AssignmentIndexId + "/0";
                                                }
                                                // Edit rights come from the filter, that is from the
                                                // data row createFilter read; edit links exist only
                                                // for assessments and discussions, so a plain
                                                // assignment with CanEditInd true still has no
                                                // EditLink.
                                                tempacItem.CanEditInd = filter.CanEditInd;

                                                if (tempacItem.CanEditInd == true)
                                                {
                                                    if (ac.AssessmentInd == 1)
                                                    {
                                                        // The lock flag is the last path segment;
                                                        // AssignmentId here equals ItemId, which was set
                                                        // from it above.
                                                        tempacItem.EditLink = "#assessmentedit/" + ac.AssignmentId + "/" + ac.AssignmentIndexId + "/" + ac.AssessmentLocked;
                                                    }
                                                    else if (ac.DiscussionInd == 1)
                                                    {
                                                        tempacItem.EditLink = "#discussionedit/" + tempacItem.ItemId + "/" + ac.AssignmentIndexId + "/" + ac.AssessmentLocked;
                                                    }
                                                }
                                                filter.Items.Add(tempacItem);
                                            }
                                        }
                                    }
                                }
                                // The calendar is marked fetched whether or not any filter
                                // matched, so later checks in this call skip the assignment query
                                // for it.
                                currentCal.FetchedInd = true;
                            }

                        }

                        // Preset type 5 builds one filter for the whole calendar instead of one
                        // per row: its FilterId is the bare CalId, ExposedInd false keeps it out
                        // of both XML writers, it is always selected, and it is added even when it
                        // has no items.
                        if (currentCal.PresetTypeId == 5 && currentCal.SelectedInd && !currentCal.FetchedInd)
                        {
                            CalendarViewFilter filter = new CalendarViewFilter();
                            filter.Items = new List<CalendarViewItem>();
                            filter.PresetId = currentCal.PresetId;
                            filter.AssociationPk = -1;
                            filter.AssociationId = -1;
                            filter.CalenderUserId = currentCal.UserId;
                            filter.ViewerUserId = loggedInUserId;
                            filter.CalId = currentCal.CalId;
                            filter.FilterId = currentCal.CalId;
                            // The description only affects where this filter lands in the
                            // FilterDesc sort below.
                            filter.FilterDesc = "x";
                            filter.FilterDateStart = startDate;
                            filter.FilterDateEnd = endDate;
                            filter.ExposedInd = false;
                            filter.SelectedInd = true;
                            filter.ActiveInd = true;
                            filter.IsOwnerInd = false;
                            filter.CanEditInd = false;
                            if (!schedulesFetched)
                            {
                                // For the viewer's own calendar both persona arguments are its
                                // PersonaId; for anyone else the fixed values 2 and 1 are sent.
                                int viewerPersonaId = currentUserId == loggedInUserId ? (int)currentCal.PersonaId : 2;
                                int scheduledUserPersonaId = currentUserId == loggedInUserId ? (int)currentCal.PersonaId : 1;

                                // scheduleData is loaded once per person, so further type 5
                                // calendars of the same person reuse it.
                                returnedStuff = DbProviderFactory.GetDbProvider(schoolId).CalendarViewDataScheduleItemListGet(loggedInUserId, currentCal.UserId, startDate, endDate, viewerPersonaId, scheduledUserPersonaId);
                                scheduleData = cCBO.FillList<CalendarViewData>(returnedStuff);
                                schedulesFetched = true;
                            }

                            // Ids restart for each calendar: rows with AssociationId -1 get -1,
                            // -2, and so on, all other rows get 1, 2, and so on, so the two kinds
                            // never share an id.
                            int itemId = 0;
                            int itemIdInc = 0;

                            foreach (CalendarViewData schedule in scheduleData)
                            {
                                if (gradeBookFilterCalendars.Contains(schedule.AssociationId))
                                {
                                    CalendarViewItem item = new CalendarViewItem();

                                    if (schedule.AssociationId != (int)cCenterEnum.AssociationType.AttendanceCategoryItem)
                                    {
                                        itemId++;
                                        item.ItemId = itemId;

                                        //offer a link to quickly send a conversation to a section
                                        if (schedule.DropBoxInd == true && schedule.AssociationId == (int)cCenterEnum.AssociationType.Section)
                                            item.DetailLink = "#academicclass/" + schedule.FilterLeadPk + "/0/bulletinboard";

                                        //offer a link to quickly send a conversation to an advisor section
                                        if (schedule.AssociationId == 9)
                                            item.DetailLink = "#advisorypage/" + schedule.FilterLeadPk + "/bulletinboard";
                                    }
                                    else
                                    {
                                        itemIdInc--;
                                        item.ItemId = itemIdInc;
                                    }

                                    item.ItemTitle = schedule.ItemTitle;

                                    item.ItemDateStart = schedule.ItemDateStart;
                                    item.ItemDateEnd = schedule.ItemDateEnd;

                                    // A start at exactly midnight marks the item all-day even if
                                    // the row says otherwise; any other start uses the row's
                                    // AllDay, with null read as false.
                                    if (
                                        (item.ItemDateStart.Hour == 0) &&
                                        (item.ItemDateStart.Minute == 0) &&
                                        (item.ItemDateStart.Second == 0)
                                       )
                                        item.AllDay = true;
                                    else item.AllDay = schedule.AllDay.HasValue ? schedule.AllDay : false;

                                    item.AssociationId = schedule.AssociationId;

                                    item.AttendanceDesc = schedule.AttendanceDesc;
                                    item.AttendanceInd = schedule.AttendanceInd;
                                    // The row's TieBreaker is kept here; the final loop appends a
                                    // filter counter to it.
                                    item.TieBreaker = schedule.TieBreaker;

                                    item.SectionId = schedule.FilterLeadPk;
                                    item.FilterId = currentCal.CalId;

                                    // Rows with the same title and start are kept once, the first
                                    // seen winning; the id was already consumed above, so kept
                                    // items may have gaps in their ids.
                                    if (!filter.Items.Any(i => i.ItemTitle == schedule.ItemTitle && i.ItemDateStart == schedule.ItemDateStart))
                                    {
                                        filter.Items.Add(item);
                                    }
                                }

                            }
                            // The filter is added with no export check, so it appears even in an
                            // iCal export of one preset.
                            currentCal.Filters.Add(filter);                            
                            currentCal.FetchedInd = true;
                        }


                        // Preset type 6 builds section filters from calendarData rows in
                        // schedulePage and then, if selected, fills them with athletics events.
                        if (currentCal.PresetTypeId == 6)
                        {
                            if (!calendarsFetched)
                            {
                                returnedStuff = DbProviderFactory.GetDbProvider(schoolId).CalendarViewDataGroupFilterListGet(loggedInUserId, currentUserId, startDate, endDate);
                                calendarData = cCBO.FillList<CalendarViewData>(returnedStuff);
                                calendarsFetched = true;
                            }

                            foreach (CalendarViewData calendarFilter in calendarData)
                            {
                                if (schedulePage.Contains(calendarFilter.AssociationId))
                                {
                                    CalendarViewFilter filter = doesFilterExists((currentCal.CalId + calendarFilter.FilterId), currentCal);
                                    if (filter == null)
                                    {
                                        filter = createFilter(calendarFilter, currentCal, savedSettings, loggedInUserId, forICalExport);
                                        if (!forICalExport || filter.SelectedInd == true)
                                            currentCal.Filters.Add(filter);
                                    }
                                }
                            }

                            if (currentCal.SelectedInd && !currentCal.FetchedInd)
                            {
                                if (currentCal.Filters.Count > 0)
                                {
                                    if (!athleticsFetched)
                                    {
                                        // The athletics list is loaded once per person and also
                                        // serves a type 9 calendar of the same person.
                                        returnedStuff = DbProviderFactory.GetDbProvider(schoolId).AthleticCalendarGet(startDate, 0, currentUserId, null, endDate);
                                        athletics = cCBO.FillList<sellaRel.nAthletics.AthleticSchedule>(returnedStuff);
                                        athleticsFetched = true;
                                    }

                                    foreach (CalendarViewFilter filter in currentCal.Filters)
                                    {
                                        foreach (sellaRel.nAthletics.AthleticSchedule ath in athletics)
                                        {
                                            // schedulePage[0] is 2, so CalId c1, UserId 42 and
                                            // SectionId 77 give c1[42|2|77], matching a filter
                                            // built from row FilterId [42|2|77].
                                            var sectionString = currentCal.CalId + '[' + currentCal.UserId + "|" + schedulePage[0] + "|" + ath.SectionId + ']';
                                            if (filter.FilterId == sectionString)
                                            {
                                                CalendarViewItem tempacItem = new CalendarViewItem();
                                                // iCal titles get a RESCHEDULED: or CANCELED:
                                                // prefix, with rescheduled tested first; other
                                                // callers get the plain title. Team Varsity, type
                                                // Game, HomeAway Home and opponent North give
                                                // "Varsity - Game (Home) VS North".
                                                if (iCalInd)
                                                {
                                                    if (ath.RescheduledInd)
                                                        tempacItem.ItemTitle = "RESCHEDULED: " + ath.TeamName + " - " + ath.ScheduleTypeText + (string.IsNullOrEmpty(ath.HomeAway) ? "" : " (" + ath.HomeAway + ") ") + (string.IsNullOrEmpty(ath.OpponentNames) ? "" : ("VS " + ath.OpponentNames));
                                                    else if (ath.CancelledInd)
                                                        tempacItem.ItemTitle = "CANCELED: " + ath.TeamName + " - " + ath.ScheduleTypeText + (string.IsNullOrEmpty(ath.HomeAway) ? "" : " (" + ath.HomeAway + ") ") + (string.IsNullOrEmpty(ath.OpponentNames) ? "" : ("VS " + ath.OpponentNames));
                                                    else
                                                        tempacItem.ItemTitle = ath.TeamName + " - " + ath.ScheduleTypeText + (string.IsNullOrEmpty(ath.HomeAway) ? "" : " (" + ath.HomeAway + ") ") + (string.IsNullOrEmpty(ath.OpponentNames) ? "" : ("VS " + ath.OpponentNames));
                                                }
                                                else
                                                    tempacItem.ItemTitle = ath.TeamName + " - " + ath.ScheduleTypeText + (string.IsNullOrEmpty(ath.HomeAway) ? "" : " (" + ath.HomeAway + ") ") + (string.IsNullOrEmpty(ath.OpponentNames) ? "" : ("VS " + ath.OpponentNames));

                                                tempacItem.AllDay = false;
                                                tempacItem.ItemType = ath.ScheduleTypeText;
                                                // Only practices get an end time; games and other
                                                // types keep the item's default ItemDateEnd. A
                                                // Gamedate plus a StartTime of 15:30 gives that day
                                                // at 15:30.
                                                if (ath.ScheduleTypeText == "Practice")
                                                {
                                                    tempacItem.ItemDateStart = ath.Gamedate.Add(ath.StartTime);
                                                    tempacItem.ItemDateEnd = ath.Gamedate.Add(ath.EndTimeSpan);
                                                }
                                                else
                                                {
                                                    tempacItem.ItemDateStart = ath.Gamedate.Add(ath.StartTime);
                                                }
                                                // The "#" link is set only when details are shown
                                                // and the event is neither rescheduled nor
                                                // cancelled; otherwise DetailLink stays unset.
                                                if (ath.ShowDetails && !(ath.RescheduledInd || ath.CancelledInd))
                                                {
                                                    tempacItem.DetailLink = "#";
                                                }
                                                tempacItem.ItemType2 = ath.HomeAway;
                                                tempacItem.ItemSection = ath.GroupName;
                                                // Each non-empty part is followed by a space, so
                                                // location Field, building North and no room give
                                                // "Field North "; the Length checks need all three
                                                // strings to be non-null.
                                                tempacItem.ItemLocation = ((ath.location.Length == 0) ? "" : ath.location + " ") + ((ath.BuildingName.Length == 0) ? "" : ath.BuildingName + " ") + ((ath.RoomName.Length == 0) ? "" : ath.RoomName + " ");
                                                tempacItem.Opponent = ath.OpponentNames;

                                                tempacItem.RescheduledInd = ath.RescheduledInd;
                                                tempacItem.RescheduledNote = ath.RescheduledNote;
                                                tempacItem.CanceledInd = ath.CancelledInd;
                                                // A rescheduled event never takes CanEdit from the
                                                // schedule, so the item keeps its default
                                                // CanEditInd.
                                                if (!ath.RescheduledInd)
                                                {
                                                    tempacItem.CanEditInd = ath.CanEdit;
                                                }

                                                //Used for tag
                                                tempacItem.AssociationId = filter.AssociationId;
                                                tempacItem.FilterId = filter.FilterId;
                                                tempacItem.ItemId = ath.ScheduleId;
                                                tempacItem.SectionId = ath.SectionId;
                                                filter.Items.Add(tempacItem);
                                            }
                                        }
                                    }
                                }
                                // Marked fetched even when no filters matched, like the other
                                // item-loading branches.
                                currentCal.FetchedInd = true;

                            }
                        }

                        if (currentCal.PresetTypeId == 9)
                        {
                            // Type 9 reads the athletics filter rows into their own list and flag,
                            // separate from pagesData.
                            if (!athleticScheduleFilterFetched)
                            {
                                returnedStuff = DbProviderFactory.GetDbProvider(schoolId).CalendarViewDataAthleticsFilterListGet(loggedInUserId, currentUserId, startDate, endDate);
                                calendarAthleticScheduleFilters = cCBO.FillList<CalendarViewData>(returnedStuff);
                                athleticScheduleFilterFetched = true;
                            }

                            foreach (CalendarViewData pageFilter in calendarAthleticScheduleFilters)
                            {
                                // Only rows whose AssociationId is in schedulePageCalendars become
                                // type 9 filters.
                                if (schedulePageCalendars.Contains(pageFilter.AssociationId))
                                {
                                    CalendarViewFilter filter = doesFilterExists((currentCal.CalId + pageFilter.FilterId), currentCal);
                                    if (filter == null)
                                    {
                                        filter = createFilter(pageFilter, currentCal, savedSettings, loggedInUserId, forICalExport);
                                        if (!forICalExport || filter.SelectedInd == true)
                                            currentCal.Filters.Add(filter);
                                    }
                                }
                            }

                            if (currentCal.SelectedInd && !currentCal.FetchedInd)
                            {
                                if (currentCal.Filters.Count > 0)
                                {
                                    if (!athleticsFetched)
                                    {
                                        returnedStuff = DbProviderFactory.GetDbProvider(schoolId).AthleticCalendarGet(startDate, 0, currentUserId, null, endDate);
                                        athletics = cCBO.FillList<sellaRel.nAthletics.AthleticSchedule>(returnedStuff);
                                        athleticsFetched = true;
                                    }

                                    foreach (CalendarViewFilter filter in currentCal.Filters)
                                    {
                                        foreach (sellaRel.nAthletics.AthleticSchedule ath in athletics)
                                        {
                                            // Only games, plus practices when IncPractice is set,
                                            // are considered; all other schedule types are skipped
                                            // before the section match.
                                            if (ath.ScheduleTypeText == "Game" || (ath.ScheduleTypeText == "Practice" && currentCal.IncPractice))
                                            {
                                                var sectionString = currentCal.CalId + '[' + currentCal.UserId + "|" + schedulePage[0] + "|" + ath.SectionId + ']';
                                                if (filter.FilterId == sectionString)
                                                {
                                                    CalendarViewItem tempacItem = new CalendarViewItem();
                                                    // Type 9 titles are short, team and type only, with
                                                    // no home or away, opponent or status prefix, even
                                                    // for iCal.
                                                    tempacItem.ItemTitle = ath.TeamName + " - " + ath.ScheduleTypeText;

                                                    tempacItem.AllDay = false;
                                                    tempacItem.ItemType = ath.ScheduleTypeText;
                                                    if (ath.ScheduleTypeText == "Practice")
                                                    {
                                                        tempacItem.ItemDateStart = ath.Gamedate.Add(ath.StartTime);
                                                        tempacItem.ItemDateEnd = ath.Gamedate.Add(ath.EndTimeSpan);
                                                    }
                                                    else
                                                    {
                                                        tempacItem.ItemDateStart = ath.Gamedate.Add(ath.StartTime);
                                                    }
                                                    if (ath.ShowDetails && !(ath.RescheduledInd || ath.CancelledInd))
                                                    {
                                                        tempacItem.DetailLink = "#";
                                                    }
                                                    tempacItem.ItemType2 = ath.HomeAway;
                                                    tempacItem.ItemSection = ath.GroupName;
                                                    // Same location rule as the type 6 branch: each
                                                    // non-empty part is followed by a space.
                                                    tempacItem.ItemLocation = ((ath.location.Length == 0) ? "" : ath.location + " ") + ((ath.BuildingName.Length == 0) ? "" : ath.BuildingName + " ") + ((ath.RoomName.Length == 0) ? "" : ath.RoomName + " ");
                                                    tempacItem.Opponent = ath.OpponentNames;

                                                    tempacItem.RescheduledInd = ath.RescheduledInd;
                                                    tempacItem.RescheduledNote = ath.RescheduledNote;
                                                    tempacItem.CanceledInd = ath.CancelledInd;
                                                    if (!ath.RescheduledInd)
                                                    {
                                                        tempacItem.CanEditInd = ath.CanEdit;
                                                    }

                                                    //Used for tag
                                                    tempacItem.AssociationId = filter.AssociationId;
                                                    tempacItem.FilterId = filter.FilterId;
                                                    tempacItem.ItemId = ath.ScheduleId;
                                                    // Unlike the type 6 branch, no SectionId is copied
                                                    // onto these items.
                                                    filter.Items.Add(tempacItem);
                                                }
                                            }
                                        }
                                    }
                                }
                                currentCal.FetchedInd = true;
                            }
                        }

                        //If there are more than one filter then we can sort accordingly
                        if (currentCal.Filters.Count() > 0)
                        {
                            // Same ordering as in GetFilters: description first, then id.
                            currentCal.Filters = currentCal.Filters.OrderBy(x => (x.FilterDesc)).ThenBy(x => (x.FilterId)).ToList();
                        }
                    }
                }
            }

            //we need to number each item, so we can sort tiebreakers to keep view from "jumping around"
            //this could shift depending on when something is saved to client state
            int count = 0;
            foreach (CalendarView loopCal in calendars)
            {
                foreach (CalendarViewFilter currFilter in loopCal.Filters)
                {
                    // count rises once per filter across all calendars in list order, so every
                    // filter gets its own six-digit number.
                    count++;

                    foreach (CalendarViewItem item in currFilter.Items)
                    {
                        // With count 7, an item TieBreaker "abc" becomes "abc000007"; a missing
                        // one becomes "Y000007", or plain "Z" on a type 4 calendar, so those sort
                        // after the others.
                        if (item.TieBreaker != null)
                        {
                            item.TieBreaker = item.TieBreaker + count.ToString("D6");
                        }
                        else
                        {
                            if (loopCal.PresetTypeId == 4)
                            {
                                item.TieBreaker = "Z";
                            }
                            else
                            {
                                item.TieBreaker = "Y" + count.ToString("D6");

                            }
                        }
                    }
                }
                //Since you can only view a cal or not, just copy the selected flag to fetch flag
                //(IE 'fetch all' or 'clear all')
                loopCal.FetchedInd = loopCal.SelectedInd;
            }

            // Returns the loaded calendars with filters, items, tie breakers and FetchedInd all
            // set.
            return calendars;
        }

        /// <summary>
        /// Saves this calendar's settings through the provider; school_id must have a value or the
        /// cast throws, and the method returns 0 whatever the provider does.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            // If isFilterIncluded is true, then every filter is "Saved"
            // every filter is dumped into a xml and saved to the fitlers table.
            if (this.SaveFilterSettings == true)
            {
                // Only active, exposed filters end up in the XML, so this value can be an empty
                // root even when Filters is full.
                FiltersXml = GenerateFiltersXml(Filters);
            }
            else{FiltersXml=null;}

            // The whole object is handed to the provider, so FiltersXml has to be set before this
            // call.
            DbProviderFactory.GetDbProvider((int)this.school_id).CalendarViewSettingsSave(loggedInUserId, this.SettingsType, this);
            return 0;
        }

        private static CalendarViewFilter doesFilterExists(string filterId, CalendarView currentCal)
        {
            // Linear search of the calendar's Filters by full id, returning null when none
            // matches; Filters must already be a list, which every caller ensures by rebuilding it
            // first.
            return currentCal.Filters.Find(x => x.FilterId == filterId);
        }

        /// <summary>
        /// Builds one filter from one data row for one calendar, marked exposed, selected and
        /// inactive; CalId c1 and row FilterId [42|1|77] give FilterId c1[42|1|77]. Any saved
        /// setting with the same preset, calendar user, AssociationId and AssociationPk turns
        /// SelectedInd off, so a stored row means the viewer switched the filter off.
        /// </summary>
        private static CalendarViewFilter createFilter(CalendarViewData currentData, CalendarView currentCal, cList<CalendarViewFilter> settings, int loggedInUserId, bool selectedOnly)
        {
            CalendarViewFilter filter = new CalendarViewFilter();
            filter.Items = new List<CalendarViewItem>();
            filter.PresetId = currentCal.PresetId;
            filter.AssociationPk = currentData.FilterLeadPk;
            filter.AssociationId = currentData.AssociationId;
            filter.CalenderUserId = currentCal.UserId;
            filter.ViewerUserId = loggedInUserId;
            filter.CalId = currentCal.CalId;
            filter.FilterId = currentCal.CalId + currentData.FilterId;
            filter.FilterDesc = currentData.FilterDesc;
            filter.FilterDateStart = currentData.FilterDateStart;
            filter.FilterDateEnd = currentData.FilterDateEnd;
            filter.ExposedInd = true;
            filter.SelectedInd = true;
            filter.SettingsType = (int)eCalendarSettingObjectType.UserPresetObject;
            // With ActiveInd false, both XML writers skip this filter until something sets it
            // true.
            filter.ActiveInd = false;
            filter.IsOwnerInd = currentData.IsOwnerInd;
            filter.CanEditInd = currentData.CanEditInd;
            filter.FeedRefreshStatus = currentData.FeedRefreshStatus;

            // PersonaId is copied only when the row states ownership and the calendar has a
            // persona; otherwise the filter's PersonaId stays unset.
            if (currentData.IsOwnerInd.HasValue)
            {
                if (currentCal.PersonaId.HasValue)
                {
                    filter.PersonaId = currentCal.PersonaId;
                }
            }

            // The first matching setting is enough; break ends the scan.
            foreach (CalendarViewFilter setting in settings)
            {
                if ((setting.PresetId == currentCal.PresetId) && (setting.CalenderUserId == currentCal.UserId) && (setting.AssociationId == filter.AssociationId) && (setting.AssociationPk == filter.AssociationPk))
                {
                    filter.SelectedInd = false;
                    break;
                }
            }

            return filter;
        }

        //Used to create items from for associations that use the CalendarEvent as its base (gradebook, athletics, etc)
        private static CalendarViewItem createItem(CalendarViewData currentData, CalendarView currentCal)
        {
            //Error checking ID is nullable is elsewhere, since item is grouped under filter
            //in the client, and we want to make sure it displays for errors, even on 
            //stuff that has no IDs (everything but student schedule)
            CalendarViewItem item = new CalendarViewItem();
            // Display fields are copied straight from the row; only AllDay and FilterId are
            // derived.
            item.ItemTitle = currentData.ItemTitle;
            item.ItemDateStart = currentData.ItemDateStart;
            item.ItemDateEnd = currentData.ItemDateEnd;

            // Same midnight rule as the type 5 schedule items: a 00:00:00 start is all-day,
            // otherwise the row's AllDay is used with null read as false.
            if (
                    (item.ItemDateStart.Hour == 0) &&
                    (item.ItemDateStart.Minute == 0) &&
                    (item.ItemDateStart.Second == 0)
               )
                item.AllDay = true;
            else item.AllDay = currentData.AllDay.HasValue ? currentData.AllDay : false;

            item.ItemType = currentData.ItemType;
            item.ItemSection = currentData.ItemSection;
            item.ItemLocation = currentData.ItemLocation;
            item.ItemDesc = currentData.ItemDesc;
            item.ContactName = currentData.ContactName;
            item.ContactEmail = currentData.ContactEmail;
            item.Opponent = currentData.Opponent;
            item.RegistrationId = currentData.RegistrationId;
            item.ItemCounter = currentData.ItemCounter;
            item.ItemStatus = currentData.ItemStatus;
            item.ItemId = currentData.ItemId;
            item.RecurrenceId = currentData.RecurrenceId;
            item.AssociationId = currentData.AssociationId;
            item.AssessmentInd = currentData.AssessmentInd;
            item.DiscussionInd = currentData.DiscussionInd;
            item.DropBoxInd = currentData.DropBoxInd;
            item.HasGrade = currentData.HasGrade;
            item.DetailLink = currentData.DetailLink;
            item.CanEditInd = currentData.CanEditInd;
            item.ContextLabelId = currentData.ContextLabelId;
            item.ContextValue = currentData.ContextValue;

            // The prefix makes the item's FilterId equal to the FilterId createFilter builds for
            // the same row, linking the two.
            item.FilterId = currentCal.CalId + currentData.FilterId;

            return item;
        }

        /// <summary>
        /// Saves all the configuration options passed in the Calendars property.
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        /// <remarks>The CalendarView given to this method as Filters, besides Calendars, are being completely ignored by
        /// the server in a BulkSave situation.  We are ONLY saving selection preferences for calendars,
        /// not filters.</remarks>
        public int BulkSaveCalendarSettings(int loggedInUserId)
        {
            // school_id must be set before anything is serialized; otherwise a cBLException with
            // ObjectIdsRequired is thrown.
            if (this.school_id == null)
            {
                throw new sellaRel.nBlExceptions.cBLException("School Id is required.", sellaRel.nBlExceptions.ExceptionCode.ObjectIdsRequired);
            }

            // Calendars must not be null, since the writer iterates it.
            string calendarsXml = GenerateCalendarsXml(this.Calendars);

            // The provider's result is returned unchanged as the method's result.
            return DbProviderFactory.GetDbProvider((int)this.school_id).CalendarViewSettingsBulkSave(loggedInUserId, this.SettingsType, calendarsXml);

        }

        /// <summary>
        /// Attribute values use the invariant culture, and booleans are written as 1 or 0.
        /// </summary>
        private static string GenerateCalendarsXml(List<CalendarView> calendarList)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            // CheckCharacters makes the writer throw on characters XML cannot hold instead of
            // writing them.
            xmlSettings.CheckCharacters = true;
            xmlSettings.CloseOutput = true;
            // OmitXmlDeclaration stops WriteStartDocument from emitting an xml declaration, so the
            // string starts with the cals element.
            xmlSettings.OmitXmlDeclaration = true;

            using (XmlWriter writer = XmlWriter.Create(sb, xmlSettings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("cals");

                //Loop through and build xml like
                //<cals><cal id="1" usr="4"><filter id="" pk="" /><filter id="" pk="" /></cal><cal id="2" usr="4"><filter id="" pk="" /><filter id="" pk="" /></cal><cals>
                foreach (CalendarView cal in calendarList)
                {
                    writer.WriteStartElement("cal");
                    // The id attribute is the PresetId, not the CalId.
                    writer.WriteAttributeString("id", cal.PresetId.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("usr", cal.UserId.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("si", Convert.ToInt32(cal.SelectedInd).ToString(CultureInfo.InvariantCulture));
                    // A calendar with null Filters is still written, as a cal element with no
                    // children.
                    if (cal.Filters != null)
                    {
                        foreach (CalendarViewFilter cvf in cal.Filters)
                        {
                            // Only filters both active and exposed are written; createFilter
                            // leaves ActiveInd false and the type 5 filter has ExposedInd false,
                            // so a filter reaches the XML only after something sets it active.
                            if ((cvf.ActiveInd == true) && (cvf.ExposedInd == true))
                            {
                                writer.WriteStartElement("filter");
                                writer.WriteAttributeString("id", cvf.AssociationId.ToString(CultureInfo.InvariantCulture));
                                writer.WriteAttributeString("pk", cvf.AssociationPk.ToString(CultureInfo.InvariantCulture));
                                writer.WriteAttributeString("si", Convert.ToInt32(cvf.SelectedInd).ToString(CultureInfo.InvariantCulture));
                                writer.WriteEndElement();
                            }
                        }
                    }
                    writer.WriteEndElement();//cal
                }

                writer.WriteEndElement();//cals
                writer.WriteEndDocument();
                // Close flushes the writer into sb before the string is read below.
                writer.Close();
            }

            return (sb.ToString());
        }


        /// <summary>
        /// Same filter rules as GenerateCalendarsXml, for a single list under an i root; a null or
        /// fully filtered list gives an empty i element.
        /// </summary>
        private static string GenerateFiltersXml(List<CalendarViewFilter> filterList)
        {
            // Create the single line xml of attributes, that represent the selected settings for each filter.
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.CheckCharacters = true;
            xmlSettings.CloseOutput = true;
            xmlSettings.OmitXmlDeclaration = true;

            using (XmlWriter writer = XmlWriter.Create(sb, xmlSettings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("i");

                if (filterList != null)
                {
                    foreach (CalendarViewFilter filter in filterList)
                    {
                        if ((filter.ActiveInd == true)  && (filter.ExposedInd==true))
                        {

                            writer.WriteStartElement("filter");
                            writer.WriteAttributeString("id", filter.AssociationId.ToString(CultureInfo.InvariantCulture));
                            writer.WriteAttributeString("pk", filter.AssociationPk.ToString(CultureInfo.InvariantCulture));
                            writer.WriteAttributeString("si", Convert.ToInt32(filter.SelectedInd).ToString(CultureInfo.InvariantCulture));
                            writer.WriteEndElement();
                        }
                    }
                }
                writer.WriteEndElement();//i
                writer.WriteEndDocument();
                writer.Close();
            }

            // The result is a single line with no declaration, ready to be stored in FiltersXml.
            return (sb.ToString());
        }

        // Members that only CalendarView.2.cs had (that copy stays out of the build).
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "presetTypeIdsUsingAthleticsItems")]
  public static List<CalendarView> CalendarViewListGet(int schoolId, int loggedInUserId, DateTime startDate, DateTime endDate, bool iCalInd, int? zoneNumber, int? calendarUserId, int? presetId, bool forICal)
  {
   IDataReader reader;
   cList<CalendarViewData> groupItemList = null;
   cList<CalendarViewData> groupFilterList = null;
   cList<CalendarViewData> schoolItemList = null;
   cList<CalendarViewData> scheduleItemList = null;
   cList<AthleticSchedule> athleticList = null;
   cList<CalendarViewData> athleticsFilterList = null;
   bool groupItemsLoaded = false;
   bool athleticsFiltersLoaded = false;
   bool groupFiltersLoaded = false;
   bool schoolItemsLoaded = false;
   bool scheduleItemsLoaded = false;
   bool athleticsLoaded = false;
   bool selectedOnly = forICal;
   var groupPresetTypeIds = new List<int> {7, 8};
   var schoolPresetTypeIds = new List<int> {1};
   var presetTypeIdsUsingAthleticsItems = new List<int> {6, 9};
   var presetType8AssociationIds = new List<int> {3, 4, 7, 8, 10};
   var presetType7AssociationIds = new List<int> {1, 9};
   var schoolItemAssociationIds = new List<int> {0, 1, 2, 3, 4, 6, 7, 8, 9, 10, 11, 12};
   var assignmentAssociationIds = new List<int> {1};
   var scheduleAssociationIds = new List<int> {-1, 0, 1, 3, 4, 7, 8, 9, 10, 12};
   var athleticGroupAssociationIds = new List<int> {2};
   var athleticTeamAssociationIds = new List<int> {2};

   reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).CalendarViewListGet(loggedInUserId, startDate, endDate, zoneNumber, calendarUserId, presetId);
   var calendarList = cCBO.FillList<CalendarView>(reader);

   reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).CalendarViewSettingsGet(loggedInUserId);
   var savedSettings = cCBO.FillList<CalendarViewFilter>(reader);


   var calendarUserIds = new List<int>();
   foreach (CalendarView calendar in calendarList)
   {
    if (calendarUserIds.Find(x => x == calendar.UserId) == 0)
    {
     calendarUserIds.Add(calendar.UserId);
    }
   }


   foreach(int calendarUserIdLoop in calendarUserIds)
   { 
    groupItemsLoaded = false;
    groupFiltersLoaded = false;
    schoolItemsLoaded = false;
    scheduleItemsLoaded = false;
    athleticsLoaded = false;
    athleticsFiltersLoaded = false;
    groupItemList = null;
    schoolItemList = null;
    scheduleItemList = null;
    athleticList = null;


    foreach (CalendarView calendar in calendarList)
    {
     if (calendar.UserId == calendarUserIdLoop)
     {
      calendar.Filters = new List<CalendarViewFilter>();

      if (groupPresetTypeIds.Contains(calendar.PresetTypeId))
      {
       if (groupFiltersLoaded == false)
       {
        reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).CalendarViewDataGroupFilterListGet(loggedInUserId, calendarUserIdLoop, startDate, endDate);
        groupFilterList = cCBO.FillList<CalendarViewData>(reader);
        groupFiltersLoaded = true;
       }
       foreach (CalendarViewData row in groupFilterList)
       {
        if (presetType7AssociationIds.Contains(row.AssociationId) && calendar.PresetTypeId == 7 || presetType8AssociationIds.Contains(row.AssociationId) && calendar.PresetTypeId == 8)
        {
         var theFilter = createFilter(row, calendar, savedSettings, loggedInUserId, selectedOnly);
        }
       }
     
       if(calendar.Filters.Count>0)
       {
        if (groupItemsLoaded == false)
        {
         reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).CalendarViewDataGroupItemListGet(loggedInUserId, calendarUserIdLoop, startDate, endDate);
         groupItemList = cCBO.FillList<CalendarViewData>(reader);
         groupItemsLoaded = true;
        }
        foreach (CalendarViewData row in groupItemList)
        {
         if (presetType7AssociationIds.Contains(row.AssociationId) && calendar.PresetTypeId == 7 || presetType8AssociationIds.Contains(row.AssociationId) && calendar.PresetTypeId == 8)
         {
          var theFilter = createFilter(row, calendar, savedSettings, loggedInUserId, selectedOnly);
          if(theFilter != null)
          {
           if(row.ItemId!=null)
           {
            var theItem = createItem(row, calendar);
            theFilter.Items.Add(theItem);
           }
          }
         }
        }
       }

      }

      if (schoolPresetTypeIds.Contains(calendar.PresetTypeId))
      {
       if (schoolItemsLoaded == false)
       {
        reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).CalendarViewDataSchoolItemListGet(loggedInUserId, calendarUserIdLoop, startDate, endDate);
        schoolItemList = cCBO.FillList<CalendarViewData>(reader);
        schoolItemsLoaded = true;
       }
       foreach(CalendarViewData row in schoolItemList)
       { 
        if (schoolItemAssociationIds.Contains(row.AssociationId) && calendar.PresetId == row.PresetId)
        {
         var theFilter = createFilter(row, calendar, savedSettings, loggedInUserId, selectedOnly);
          if(theFilter != null)
          {
           if(row.ItemId!=null)
           {
            var theItem = createItem(row, calendar);
            theFilter.Items.Add(theItem);
           }
          }
        }
       }
      }

      if (calendar.PresetTypeId == 4)
      {
       if (groupFiltersLoaded == false)
       {
        reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).CalendarViewDataGroupFilterListGet(loggedInUserId, calendarUserIdLoop, startDate, endDate);
        groupFilterList = cCBO.FillList<CalendarViewData>(reader);
        groupFiltersLoaded = true;
       }
       foreach (CalendarViewData row in groupFilterList)
       {
        if (assignmentAssociationIds.Contains(row.AssociationId))
        {
         var theFilter = createFilter(row, calendar, savedSettings, loggedInUserId, selectedOnly);
        }
       }


       if (calendar.SelectedInd && !calendar.FetchedInd)
       {
        if(calendar.Filters.Count>0)
        {
         reader = ((IDbDataProviderForAssignmentCenter)DbProviderFactory.GetDbProvider(schoolId)).AssignmentCenterGet(loggedInUserId,calendar.UserId,(int)calendar.PersonaId,startDate,endDate,1);
         var assignmentList = cCBO.FillList<AssignmentCenter>(reader);
         foreach(CalendarViewFilter filter in calendar.Filters)
         {

          foreach (AssignmentCenter currentAssignment in assignmentList)
          {
           var filterIdPieces = calendar.CalId + '[' + calendar.UserId + "|" + "1" + "|" + currentAssignment.SectionId + ']';
           if (filter.FilterId == filterIdPieces)
           {
            var assignmentItem = new CalendarViewItem();
            assignmentItem.ItemTitle = currentAssignment.ShortDescription;
            assignmentItem.ItemDateAssigned = currentAssignment.DateAssigned;
            assignmentItem.ItemDateDue = Convert.ToDateTime(currentAssignment.DateDue);
            assignmentItem.HasGrade = Convert.ToBoolean(currentAssignment.HasGrade);
            assignmentItem.AssignmentIndexId = currentAssignment.AssignmentIndexId;
            assignmentItem.AssessmentLockedInd = (int?)currentAssignment.AssessmentLocked;

            switch (calendar.ViewMode)
             {
              case (int)cCenterEnum.AssessmentCenterViewMode.Due:
               assignmentItem.ItemDateStart = currentAssignment.DateDue.Date;
               assignmentItem.ItemDateEnd = currentAssignment.DateDue.Date;
               break;
              case (int)cCenterEnum.AssessmentCenterViewMode.Assigned:
               assignmentItem.ItemDateStart = currentAssignment.DateAssigned.Date;
               assignmentItem.ItemDateEnd = currentAssignment.DateDue.Date;
               break;
              default:
               assignmentItem.ItemDateStart = currentAssignment.DateAssigned.Date;
               assignmentItem.ItemDateEnd = currentAssignment.DateAssigned.Date;
               break;
             }

            assignmentItem.AllDay = true;
            assignmentItem.ItemType = currentAssignment.AssignmentType;
            assignmentItem.ItemSection = currentAssignment.GroupName;
            assignmentItem.ItemDesc = currentAssignment.LongDescription;
            if (currentAssignment.IncGradeBook == 1 && calendar.PersonaId == (int)cCenterEnum.PersonaType.Faculty)
            {
             assignmentItem.ItemCounter = currentAssignment.GradedCount + " of " + currentAssignment.EnrollCount;
            }
            assignmentItem.ItemStatus = (int?)currentAssignment.AssignmentStatus;
            assignmentItem.AssociationId = (int)cCenterEnum.AssociationType.Section;
            assignmentItem.FilterId = filter.FilterId;
            assignmentItem.ItemId = currentAssignment.AssignmentId;
            assignmentItem.AssessmentInd = (currentAssignment.AssessmentInd == 1) ? true : false;
            assignmentItem.DiscussionInd = (currentAssignment.DiscussionInd == 1) ? true : false;
            assignmentItem.DropBoxInd = (currentAssignment.DropBoxInd == 1) ? true : false;
           
            if ((bool)assignmentItem.AssessmentInd && assignmentItem.AssessmentInd != null)
            {
             if (currentAssignment.AssessmentId > 0 && currentAssignment.AssessmentId != null)
             {
              if (calendar.PersonaId == (int)cCenterEnum.PersonaType.Faculty && (bool)filter.IsOwnerInd)
              {
               assignmentItem.DetailLink = "#assessmentsectiondetail/" + assignmentItem.ItemId + "/" + currentAssignment.AssignmentIndexId + "/0";
              }
              else
              {
               if ((currentAssignment.PublishGrade == 1 || currentAssignment.IncGradeBook != 1) && (currentAssignment.HasGrade == 1 || currentAssignment.ShowReport == 1) && (currentAssignment.AssignmentStatus == 1 || currentAssignment.AssignmentStatus == 3 || currentAssignment.AssignmentStatus == 4) && (currentAssignment.AssessmentLocked != 1))
               {
                assignmentItem.DetailLink = "#assessmentdetail/" + assignmentItem.ItemId + "/" + currentAssignment.AssignmentIndexId + "/0/" + calendar.UserId + "/0";
               }
              }

             }
            }
            else if ((bool)assignmentItem.DiscussionInd && assignmentItem.DiscussionInd != null)
            {
             if (assignmentItem.ItemId > 0 && assignmentItem.ItemId != null && currentAssignment.AssignmentIndexId > 0)
             {
              if (calendar.PersonaId == (int)cCenterEnum.PersonaType.Faculty && (bool)filter.IsOwnerInd)
              {
               assignmentItem.DetailLink = "#discussionsectiondetail/" + assignmentItem.ItemId + "/" + currentAssignment.AssignmentIndexId + "/0";
              }
              else
              {
               if (calendar.PersonaId == (int)cCenterEnum.PersonaType.Educator)
               {
                assignmentItem.DetailLink = "#discussiondetail/" + assignmentItem.ItemId + "/" + currentAssignment.AssignmentIndexId;
               }
               else
               {
                if (calendar.PersonaId == (int)cCenterEnum.PersonaType.Student)
                {
                 assignmentItem.DetailLink = "#assignmentdetail/" + assignmentItem.ItemId + "/" + currentAssignment.AssignmentIndexId + "/0";
                }
               }
              }
             }
            }
            else
            {
             if (!(  !(currentAssignment.LongDescription != "" && currentAssignment.LongDescription != null)
               &&  (currentAssignment.HasLink != 1 && currentAssignment.HasDownload != 1 && currentAssignment.DropBoxInd != 1)
               && !(currentAssignment.IncGradeBook == 1 && calendar.PersonaId == (int)cCenterEnum.PersonaType.Faculty && (bool)filter.IsOwnerInd)
               &&  (currentAssignment.IncGradeBook != 1 || currentAssignment.PublishGrade != 1 || (calendar.PersonaId == (int)cCenterEnum.PersonaType.Faculty && (bool)filter.IsOwnerInd))
               ))
                assignmentItem.DetailLink = "#assignmentdetail/" + assignmentItem.ItemId + "/" + currentAssignment.AssignmentIndexId + "/0";
            }


            assignmentItem.CanEditInd = filter.CanEditInd;

            if (assignmentItem.CanEditInd == true)
             {
              // Edit link
              if (currentAssignment.AssessmentInd == 1)
               {
                assignmentItem.EditLink = "#assessmentedit/" + currentAssignment.AssignmentId + "/" + currentAssignment.AssignmentIndexId + "/" + currentAssignment.AssessmentLocked;
               }
              else if (currentAssignment.DiscussionInd == 1)
               {
                assignmentItem.EditLink = "#discussionedit/" + assignmentItem.ItemId + "/" + currentAssignment.AssignmentIndexId + "/" + currentAssignment.AssessmentLocked;
               }
             }

            filter.Items.Add(assignmentItem);
           }
          }
         }
        }
        calendar.FetchedInd = true;
       }
      }

      if (calendar.PresetTypeId == 5)
      {
       if (calendar.SelectedInd && !calendar.FetchedInd)
       {
        var theFilter = new CalendarViewFilter();
        theFilter.Items = new List<CalendarViewItem>();
        theFilter.PresetId = calendar.PresetId;
        theFilter.AssociationPk = -1;
        theFilter.AssociationId = -1;
        theFilter.CalenderUserId = calendar.UserId;
        theFilter.ViewerUserId = loggedInUserId;
        theFilter.CalId = calendar.CalId;
        theFilter.FilterId = calendar.CalId;
        theFilter.FilterDesc = "x";
        theFilter.FilterDateStart = startDate;
        theFilter.FilterDateEnd = endDate;
        theFilter.ExposedInd = false;
        theFilter.SelectedInd = true;
        theFilter.ActiveInd = true;
        theFilter.IsOwnerInd = false;
        theFilter.CanEditInd = false;

        if (scheduleItemsLoaded==false)
        {
         int myPersonaId;
         if(calendar.UserId ==loggedInUserId)
         {
          myPersonaId = (int)calendar.PersonaId;
         } 
         else
         {
          myPersonaId = (int)cCenterEnum.PersonaType.Educator;
         }

         int theirPersonaId;
         if(calendar.UserId ==loggedInUserId)
         {
          theirPersonaId = (int)calendar.PersonaId;
         } 
         else {
          theirPersonaId = (int)cCenterEnum.PersonaType.Student;
         };

         reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).CalendarViewDataScheduleItemListGet(loggedInUserId, calendar.UserId, startDate, endDate,myPersonaId,theirPersonaId);
         scheduleItemList = cCBO.FillList<CalendarViewData>(reader);
         scheduleItemsLoaded = true;
        }
        int tieBreakerIteration = 0;
        int associationIdIncrement = 0;
        foreach(CalendarViewData schedule in scheduleItemList)
        {
         if (scheduleAssociationIds.Contains(schedule.AssociationId))
         {
          var scheduleItem = new CalendarViewItem();
          if (schedule.AssociationId != (int)cCenterEnum.AssociationType.AttendanceCategoryItem)
          {
            tieBreakerIteration++;
            scheduleItem.ItemId = tieBreakerIteration;
            if (schedule.DropBoxInd == true && schedule.AssociationId == (int)cCenterEnum.AssociationType.Section)
            {
             scheduleItem.DetailLink = "#academicclass/" + schedule.FilterLeadPk + "/0/bulletinboard";
            }
            if (schedule.AssociationId == (int)cCenterEnum.AssociationType.Advisory)
            {
             scheduleItem.DetailLink = "#advisorypage/" + schedule.FilterLeadPk + "/bulletinboard";
            }
          }
          else
          {
            associationIdIncrement--;
            scheduleItem.ItemId = associationIdIncrement;
          }
          scheduleItem.ItemTitle = schedule.ItemTitle;
          scheduleItem.ItemDateStart = schedule.ItemDateStart;
          scheduleItem.ItemDateEnd = schedule.ItemDateEnd;
          if (scheduleItem.ItemDateStart.Hour == 0 && scheduleItem.ItemDateStart.Minute  == 0 && scheduleItem.ItemDateStart.Second  == 0)
          {
           scheduleItem.AllDay = true;
          }
          else {
           scheduleItem.AllDay = schedule.AllDay.HasValue ? schedule.AllDay : false;
          };

          scheduleItem.AssociationId = schedule.AssociationId;
          scheduleItem.AttendanceDesc = schedule.AttendanceDesc;
          scheduleItem.AttendanceInd = schedule.AttendanceInd;
          scheduleItem.TieBreaker = schedule.TieBreaker;
          scheduleItem.SectionId = schedule.FilterLeadPk;

          scheduleItem.FilterId = calendar.CalId;
          if(!theFilter.Items.Any(i => i.ItemTitle == schedule.ItemTitle && i.ItemDateStart == schedule.ItemDateStart))
          {
            theFilter.Items.Add(scheduleItem);
          }
          
         }
        }
         
        calendar.Filters.Add(theFilter);
        calendar.FetchedInd = true;
       }
      }

     
      if (calendar.PresetTypeId == 6)
      {
       if (groupFiltersLoaded == false)
       {
        reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).CalendarViewDataGroupFilterListGet(loggedInUserId, calendarUserIdLoop, startDate, endDate);
        groupFilterList = cCBO.FillList<CalendarViewData>(reader);
        groupFiltersLoaded = true;
       }
       foreach (CalendarViewData row in groupFilterList)
       {
        if (athleticGroupAssociationIds.Contains(row.AssociationId))
        {
         var theFilter = createFilter(row, calendar, savedSettings, loggedInUserId, selectedOnly);
        }
       }
     
       if (calendar.SelectedInd && !calendar.FetchedInd)
       {

        if(calendar.Filters.Count>0)
        {
         if(athleticsLoaded == false)
         {
          reader = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).AthleticCalendarGet(startDate,0,calendar.UserId,null,endDate);
          athleticList = cCBO.FillList<AthleticSchedule>(reader);
          athleticsLoaded = true;
         }
         foreach(CalendarViewFilter filter in calendar.Filters)
         {
          foreach (AthleticSchedule currentAthletic in athleticList)
          {
           
           var filterIdPieces = calendar.CalId + '[' + calendar.UserId + "|" + (int)cCenterEnum.AssociationType.SectionPlan + "|" + currentAthletic.SectionId + ']';
           if (filter.FilterId == filterIdPieces)
           {
            var athleticItem = new CalendarViewItem();

            if(iCalInd) 
             {
              if(currentAthletic.RescheduledInd)
               {
                athleticItem.ItemTitle = "RESCHEDULED: " + currentAthletic.TeamName + " - " + currentAthletic.ScheduleTypeText + (string.IsNullOrEmpty(currentAthletic.HomeAway) ? "" : " (" + currentAthletic.HomeAway + ") ") + (string.IsNullOrEmpty(currentAthletic.OpponentNames) ? "" : "VS " + currentAthletic.OpponentNames);
               }
              else if(currentAthletic.CancelledInd)
               {
                athleticItem.ItemTitle = "CANCELED: " + currentAthletic.TeamName + " - " + currentAthletic.ScheduleTypeText + (string.IsNullOrEmpty(currentAthletic.HomeAway) ? "" : " (" + currentAthletic.HomeAway + ") ") + (string.IsNullOrEmpty(currentAthletic.OpponentNames) ? "" : "VS " + currentAthletic.OpponentNames);
               }
              else 
               {
                athleticItem.ItemTitle = currentAthletic.TeamName + " - " + currentAthletic.ScheduleTypeText + (string.IsNullOrEmpty(currentAthletic.HomeAway) ? "" : " (" + currentAthletic.HomeAway + ") ") + (string.IsNullOrEmpty(currentAthletic.OpponentNames) ? "" : "VS " + currentAthletic.OpponentNames);
               }
             }
            else
             {
              athleticItem.ItemTitle = currentAthletic.TeamName + " - " + currentAthletic.ScheduleTypeText + (string.IsNullOrEmpty(currentAthletic.HomeAway) ? "" : " (" + currentAthletic.HomeAway + ") ") + (string.IsNullOrEmpty(currentAthletic.OpponentNames) ? "" : "VS " + currentAthletic.OpponentNames);
             }
            athleticItem.AllDay = false;
            athleticItem.ItemType = currentAthletic.ScheduleTypeText;
            if (currentAthletic.ScheduleTypeText == "Practice")
            {
             athleticItem.ItemDateStart = currentAthletic.Gamedate.Add(currentAthletic.StartTime);
             athleticItem.ItemDateEnd = currentAthletic.Gamedate.Add(currentAthletic.EndTimeSpan);
            }
            else
            {
             athleticItem.ItemDateStart = currentAthletic.Gamedate.Add(currentAthletic.StartTime);
            }
            
            if (currentAthletic.ShowDetails && !currentAthletic.RescheduledInd && !currentAthletic.CancelledInd)
            {
             athleticItem.DetailLink = "#";
            }

            athleticItem.ItemType2 = currentAthletic.HomeAway;
            athleticItem.ItemSection = currentAthletic.GroupName;
            athleticItem.ItemLocation = (currentAthletic.location.Length == 0 ? "" : currentAthletic.location + " ") + (currentAthletic.BuildingName.Length == 0 ? "" : currentAthletic.BuildingName + " ") +
              (currentAthletic.RoomName.Length == 0 ? "" : currentAthletic.RoomName + " ");
            athleticItem.Opponent = currentAthletic.OpponentNames;
            athleticItem.RescheduledInd = currentAthletic.RescheduledInd;
            athleticItem.RescheduledNote = currentAthletic.RescheduledNote;
            athleticItem.CanceledInd = currentAthletic.CancelledInd;
            if(!currentAthletic.RescheduledInd)
            {
             athleticItem.CanEditInd = currentAthletic.CanEdit;
            }
            
            athleticItem.AssociationId = filter.AssociationId;
            athleticItem.FilterId = filter.FilterId;
            athleticItem.ItemId = currentAthletic.ScheduleId;
            athleticItem.SectionId = currentAthletic.SectionId;
            filter.Items.Add(athleticItem);
            
           }
          }
         }
        }
        calendar.FetchedInd = true;
       }
      }

     
      if (calendar.PresetTypeId == 9)
      {
       if (athleticsFiltersLoaded == false)
        {
         reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).CalendarViewDataAthleticsFilterListGet(loggedInUserId, calendarUserIdLoop, startDate, endDate);
         athleticsFilterList = cCBO.FillList<CalendarViewData>(reader);
         athleticsFiltersLoaded = true;
        }
        foreach (CalendarViewData row in athleticsFilterList)
        {
         if (athleticTeamAssociationIds.Contains(row.AssociationId))
         {
          var theFilter = createFilter(row, calendar, savedSettings, loggedInUserId, selectedOnly);
         }
        }
     
       if (calendar.SelectedInd && !calendar.FetchedInd)
       {

        if(calendar.Filters.Count>0)
        {
         if(athleticsLoaded == false)
         {
          reader = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).AthleticCalendarGet(startDate,0,calendar.UserId,null,endDate);
          athleticList = cCBO.FillList<AthleticSchedule>(reader);
          athleticsLoaded = true;
         }
         foreach(CalendarViewFilter filter in calendar.Filters)
         {
          foreach (AthleticSchedule currentAthletic in athleticList)
          {
           if (currentAthletic.ScheduleTypeText == "Game" || currentAthletic.ScheduleTypeText == "Practice" && calendar.IncPractice)
           {
            var filterIdPieces = calendar.CalId + '[' + calendar.UserId + "|" + (int)cCenterEnum.AssociationType.SectionPlan + "|" + currentAthletic.SectionId + ']';
            if (filter.FilterId == filterIdPieces)
            {
             var athleticItem = new CalendarViewItem();
             athleticItem.ItemTitle = currentAthletic.TeamName + " - " + currentAthletic.ScheduleTypeText;
             athleticItem.AllDay = false;
             athleticItem.ItemType = currentAthletic.ScheduleTypeText;
             if (currentAthletic.ScheduleTypeText == "Practice")
              {
               athleticItem.ItemDateStart = currentAthletic.Gamedate.Add(currentAthletic.StartTime);
               athleticItem.ItemDateEnd = currentAthletic.Gamedate.Add(currentAthletic.EndTimeSpan);
              }
             else
              {
               athleticItem.ItemDateStart = currentAthletic.Gamedate.Add(currentAthletic.StartTime);
              }
            
             if (currentAthletic.ShowDetails && !currentAthletic.RescheduledInd && !currentAthletic.CancelledInd)
              {
               athleticItem.DetailLink = "#";
              }

             athleticItem.ItemType2 = currentAthletic.HomeAway;
             athleticItem.ItemSection = currentAthletic.GroupName;
             athleticItem.ItemLocation = (currentAthletic.location.Length == 0 ? "" :  currentAthletic.location + " ") + (currentAthletic.BuildingName.Length == 0 ? "" : currentAthletic.BuildingName + " ") +
              (currentAthletic.RoomName.Length == 0 ? "" : currentAthletic.RoomName + " "); 

             athleticItem.Opponent = currentAthletic.OpponentNames;
             athleticItem.RescheduledInd = currentAthletic.RescheduledInd;
             athleticItem.RescheduledNote = currentAthletic.RescheduledNote;

             if(!currentAthletic.RescheduledInd)
             {
              athleticItem.CanEditInd = currentAthletic.CanEdit;
             }
            
             athleticItem.AssociationId = filter.AssociationId;
             athleticItem.FilterId = filter.FilterId;
             athleticItem.ItemId = currentAthletic.ScheduleId;
             filter.Items.Add(athleticItem);
            }
           }
          }
         }
        }

        calendar.FetchedInd = true;
       }
      }

      if (calendar.Filters.Count() > 0)
      {
       calendar.Filters = calendar.Filters.OrderBy(x=>x.FilterDesc).ThenBy(x=>x.FilterId).ToList();
      }
     }
    }
   }

   var tieBreakerIterator = 0;
   foreach (CalendarView calendar in calendarList)
   {
    foreach(CalendarViewFilter filter in calendar.Filters)
    {
     tieBreakerIterator++;
     foreach(CalendarViewItem item in filter.Items)
     {
      if(item.TieBreaker != null)
      {
       item.TieBreaker = item.TieBreaker + tieBreakerIterator.ToString("D6");
      }
      else if(calendar.PresetTypeId == 4)
      {
       item.TieBreaker = "Z";
      }
      else
      {
       item.TieBreaker = "Y" + tieBreakerIterator.ToString("D6");
      }
     }
    }
    calendar.FetchedInd = calendar.SelectedInd;
   }
   return calendarList;
  }
    }
}
