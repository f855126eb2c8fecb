/*
 * Loads a user's calendar list for a school and date range, then regroups the flat result so each
 * main calendar row carries its own filter rows. It writes those settings back as one XML string
 * for a bulk save. The other static methods fetch what the calendar displays: events with athletic
 * results attached to matching events, assignments, and schedule items gathered with one query per
 * activity entry. Every database call goes through the provider that DbProviderFactory returns for
 * the given school id, and the static methods keep no shared state. Only UpdateObject relies on
 * the instance's school_id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml;

using System.Web;

using sellaRel.nTools;

using quateBex;
using quateBex.nBusObjInterfaces.nCalendar;

namespace sellaRel.nCalendar
{
    /// <summary>
    /// The My Calendar Object
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class MyCalendar : BaseObj, IMyCalendar
    {

        /// <summary>
        /// Holds CalendarXml only after StringUtility.ScrubText has been applied to the assigned
        /// value.
        /// </summary>
        private string _calendarXml;
        /// <summary>
        /// Gets or sets the association id.
        /// </summary>
        [DALColumn("association_id")]
        [System.Runtime.Serialization.DataMember]
        public int AssociationId { get; set; }

        /// <summary>
        /// Gets or sets the color of the background.
        /// </summary>
        /// <value>
        /// The color of the background.
        /// </value>
        [DALColumn("background_color")]
        [System.Runtime.Serialization.DataMember]
        public string BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the calendar.
        /// </summary>
        [DALColumn("calendar")]
        [System.Runtime.Serialization.DataMember]
        public string Calendar { get; set; }

        /// <summary>
        /// Gets or sets the calendar id.
        /// </summary>
        [DALColumn("calendar_id")]
        [System.Runtime.Serialization.DataMember]
        public String CalendarId { get; set; }

        /// <summary>
        /// Gets or sets the calendar sort order.
        /// </summary>
        [DALColumn("calendar_sort_order")]
        [System.Runtime.Serialization.DataMember]
        public int CalendarSortOrder { get; set; }

        /// <summary>
        /// Gets or sets the calendar user id.
        /// </summary>
        [DALColumn("user_id")]
        [System.Runtime.Serialization.DataMember]
        public int CalendarUserId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can edit.
        /// </summary>
        [DALColumn("can_edit_ind")]
        [System.Runtime.Serialization.DataMember]
        public Boolean CanEdit { get; set; }

        /// <summary>
        /// Gets or sets the category description.
        /// </summary>
        [DALColumn("category_desc")]
        [System.Runtime.Serialization.DataMember]
        public string CategoryDescription { get; set; }


        /// <summary>
        /// Gets or sets the name of the child.
        /// </summary>
        [DALColumn("name")]
        [System.Runtime.Serialization.DataMember]
        public string ChildName { get; set; }


        /// <summary>
        /// Gets or sets the filter lead pk.
        /// </summary>
        [DALColumn("filter_lead_pk")]
        [System.Runtime.Serialization.DataMember]
        public int FilterLeadPk { get; set; }

        /// <summary>
        /// Gets or sets the name of the filter.
        /// </summary>
        [DALColumn("filter_desc")]
        [System.Runtime.Serialization.DataMember]
        public string FilterName { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether [include practice].
        /// </summary>
        [DALColumn("inc_practice")]
        [System.Runtime.Serialization.DataMember]
        public Boolean IncludePractice { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether this instance is owner.
        /// </summary>
        [DALColumn("is_owner_ind")]
        [System.Runtime.Serialization.DataMember]
        public Boolean IsOwner { get; set; }

        /// <summary>
        /// Gets or sets the calendar persona id.
        /// </summary>
        [DALColumn("persona_id")]
        [System.Runtime.Serialization.DataMember]
        public int PersonaId { get; set; }


        /// <summary>
        /// Gets or sets the preset id.
        /// </summary>
        [DALColumn("preset_id")]
        [System.Runtime.Serialization.DataMember]
        public int PresetId { get; set; }


        /// <summary>
        /// Gets or sets the preset type id.
        /// </summary>
        [DALColumn("preset_type_id")]
        [System.Runtime.Serialization.DataMember]
        public int PresetTypeId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        [DALColumn("selected_ind")]
        [System.Runtime.Serialization.DataMember]
        public Boolean Selected { get; set; }

        /// <summary>
        /// Gets or sets the color of the text.
        /// </summary>
        /// <value>
        /// The color of the text.
        /// </value>
        [DALColumn("text_color")]
        [System.Runtime.Serialization.DataMember]
        public string TextColor { get; set; }

        /// <summary>
        /// Gets or sets the calendar user photo link.
        /// </summary>
        [DALColumn("thumb_filename")]
        [System.Runtime.Serialization.DataMember]
        public String UserPhoto { get; set; }

        /// <summary>
        /// Gets or sets the zone id.
        /// </summary>
        [DALColumn("zone_id")]
        [System.Runtime.Serialization.DataMember]
        public int ZoneId { get; set; }
        #region Calculated Properties

        /// <summary>
        /// Gets or sets the calendars.
        /// </summary>
        public List<MyCalendar> Calendars { get; set; }

        /// <summary>
        /// Gets or sets the calendar XML.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public String CalendarXml
        {
            get { return _calendarXml; }
            // Every assignment passes through StringUtility.ScrubText, so reading CalendarXml
            // returns the scrubbed text rather than the exact string that was set.
            set { _calendarXml = StringUtility.ScrubText(value); }
        }

        /// <summary>
        /// Gets or sets the filters.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public List<CalendarFilter> Filters { get; set; }

        /// <summary>
        /// Calendars the list.
        /// </summary>
        /// <param name="schoolId">The school id.</param>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <param name="settingsTypeId">The settings type id.</param>
        /// <param name="startDate">The start date.</param>
        /// <param name="endDate">The end date.</param>
        /// <returns></returns>
        public static List<MyCalendar> CalendarList(int schoolId, int loggedInUserId, int settingsTypeId,DateTime startDate,DateTime endDate)
        {
            // Calendar rows and their filter rows come back together in one flat list, and the
            // code below tells them apart by FilterLeadPk.
            cList<MyCalendar> data = cCBO.FillList<MyCalendar>(DbProviderFactory.GetDbProvider(schoolId).MyCalendarList(loggedInUserId, settingsTypeId, startDate, endDate));

            // Keeps the rows whose FilterLeadPk is -1, which are the main calendar entries. The
            // inner Any tests only p, so for a non-empty list it holds exactly for those rows. The
            // items are the same objects as in data, not copies.
            var parents = data.Where(p => data.Any(l => p.FilterLeadPk == -1)).ToList();

            foreach (var p in parents)
            {
                 //block filter items
                if (p.PresetTypeId >= 4 && p.PresetTypeId <= 8)
                {
                    // Preset types 4 to 8 use integer division, e.g. 25 becomes 2 and 9 becomes 0.
                    p.CalendarSortOrder = p.CalendarSortOrder / 10;
                } //block main items
                else
                {
                    // All other rows are shifted up and spaced by ten, e.g. 0 becomes 10 and 3
                    // becomes 40.
                    p.CalendarSortOrder = ((p.CalendarSortOrder + 1) * 10);
                }

                // A fresh filter list is created for every parent, so any earlier Filters value is
                // replaced.
                p.Filters = new List<CalendarFilter>();
                foreach(var l in data)
                {
                    // A row belongs to this parent when it is not a lead row and shares both
                    // PresetId and CalendarUserId. One filter row can therefore attach to several
                    // parents that share those two values.
                    if(l.FilterLeadPk != -1 && l.PresetId == p.PresetId && l.CalendarUserId == p.CalendarUserId)
                    {
                        // Each match is copied into a CalendarFilter field by field, except
                        // CalendarSortOrder, which takes the parent's recalculated value so
                        // filters sort with their calendar.
                        p.Filters.Add(new CalendarFilter()
                        {
                            AssociationId = l.AssociationId,
                            BackgroundColor = l.BackgroundColor,
                            Calendar = l.Calendar,
                            CalendarId = l.CalendarId,
                            CalendarSortOrder = p.CalendarSortOrder,
                            CalendarUserId = l.CalendarUserId,
                            CanEdit = l.CanEdit,
                            CategoryDescription = l.CategoryDescription,
                            ChildName = l.ChildName,
                            FilterLeadPk = l.FilterLeadPk,
                            FilterName = l.FilterName,
                            IncludePractice = l.IncludePractice,
                            IsOwner = l.IsOwner,
                            PersonaId = l.PersonaId,
                            PresetId = l.PresetId,
                            PresetTypeId = l.PresetTypeId,
                            Selected = l.Selected,
                            TextColor = l.TextColor,
                            UserPhoto = l.UserPhoto,
                            ZoneId = l.ZoneId
                        });
                    }
                }
            }


            // Only parent rows are returned, and filter rows reach the caller solely through each
            // parent's Filters list.
            return parents;
        }

        /// <summary>
        /// Updates the object.
        /// </summary>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <returns></returns>
        protected override int UpdateObject(int loggedInUserId)
        {
            // Saves this one calendar row with the settings type fixed at 1. school_id must have a
            // value or .Value throws, and 0 is returned whatever the provider did.
            DbProviderFactory.GetDbProvider(school_id.Value).MyCalendarSettingsSave(loggedInUserId, 1, this);
            return 0;
        }

        /// <summary>
        /// Bulks the save settings.
        /// </summary>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <param name="schoolId">The school id.</param>
        /// <param name="settingsTypeId">The settings type id.</param>
        /// <param name="calendarList">The calendar list.</param>
        public static void BulkSaveSettings(int loggedInUserId, int schoolId, int settingsTypeId, List<MyCalendar> calendarList)
        {
            // Serializes the whole list with BuildCalendarsXml and hands it to the provider in a
            // single call tagged with the caller's settingsTypeId.
            DbProviderFactory.GetDbProvider(schoolId).MyCalendarSettingsBulkSave(loggedInUserId, settingsTypeId, BuildCalendarsXml(calendarList));
        }

        /// <summary>
        /// Builds the calendars XML.
        /// </summary>
        /// <param name="calendarList">The calendar list.</param>
        /// <returns></returns>
        public static string BuildCalendarsXml(List<MyCalendar> calendarList)
        {
            // calendarList must not be null, or the foreach below throws. An empty list yields
            // just an empty cals root element.
            StringBuilder calendarSettings = new StringBuilder();

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            // Because OmitXmlDeclaration is set, the output starts directly at the cals element
            // even though WriteStartDocument is called.
            settings.OmitXmlDeclaration = true;

            using (XmlWriter writer = XmlWriter.Create(calendarSettings, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("cals");

                //create an XML entity for each calendar and each of its filters
                foreach (MyCalendar r in calendarList)
                {
                    // Each calendar becomes one empty cal element with attributes pid, usr, aid,
                    // pk and sel, e.g. pid=3 usr=10 aid=5 pk=-1 sel=True. sel comes from
                    // bool.ToString, so it reads True or False.
                    writer.WriteStartElement("cal");
                    writer.WriteAttributeString("pid"
                        , r.PresetId.ToString());

                    writer.WriteAttributeString("usr"
                        , r.CalendarUserId.ToString());

                    writer.WriteAttributeString("aid"
                        , r.AssociationId.ToString());

                    writer.WriteAttributeString("pk"
                        , r.FilterLeadPk.ToString());

                    writer.WriteAttributeString("sel"
                        , r.Selected.ToString());

                    writer.WriteEndElement();
                    // A null Filters list is skipped, so calendars without filters still
                    // serialize.
                    if (r.Filters != null)
                    {
                        foreach (CalendarFilter f in r.Filters)
                        {
                            // Filter entries are written as sibling cal elements right after their
                            // calendar, not nested inside it. They reuse the parent's PresetId and
                            // CalendarUserId, and only aid, pk and sel come from the filter
                            // itself.
                            writer.WriteStartElement("cal");
                            writer.WriteAttributeString("pid"
                                , r.PresetId.ToString());

                            writer.WriteAttributeString("usr"
                                , r.CalendarUserId.ToString());

                            writer.WriteAttributeString("aid"
                                , f.AssociationId.ToString());

                            writer.WriteAttributeString("pk"
                                , f.FilterLeadPk.ToString());

                            writer.WriteAttributeString("sel"
                                , f.Selected.ToString());

                            writer.WriteEndElement();
                        }
                    }
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();

                //closes the XML writer gracefully
                writer.Close();
            }

            // Disposing the writer at the end of the using block has already flushed everything
            // into the StringBuilder.
            return calendarSettings.ToString();
        }

        /// <summary>
        /// Events the list.
        /// </summary>
        /// <param name="schoolId">The school id.</param>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <param name="startDate">The start date.</param>
        /// <param name="endDate">The end date.</param>
        /// <param name="filterList">The filter list.</param>
        /// <param name="showPractice">if set to <c>true</c> [show practice].</param>
        /// <returns></returns>
        public static List<CalendarEventItem> EventList(int schoolId, int loggedInUserId,DateTime startDate,DateTime endDate,string filterList, Boolean showPractice)
        {

            // Events are fetched first, using the full unparsed filterList and the showPractice
            // flag.
            quateBex.cList<CalendarEventItem> eventList = cCBO.FillList<CalendarEventItem>(DbProviderFactory.GetDbProvider(schoolId).MyCalendarEventList(loggedInUserId, startDate, endDate, filterList,showPractice));


            // filterList must not be null. An empty string skips the athletic-result lookup
            // entirely.
            if (filterList.Length > 0)
            {
                // The comma-separated list is split into a mutable copy so entries can be removed
                // while looping.
                List<string> parsedFilters = new List<string>(filterList.Split(',').ToList<string>());
                for (int z = 0; z < parsedFilters.Count; z++)
                {
                    // Drops every entry whose last character is 9; the != 6 test always holds when
                    // the == 9 test does. z is stepped back so the entry that shifts into slot z
                    // is still examined, e.g. a6,b9,c3 leaves a6,c3. An empty entry, such as one
                    // from a trailing comma, makes Substring throw.
                    if (parsedFilters[z].Substring(parsedFilters[z].Length - 1, 1) != "6" && parsedFilters[z].Substring(parsedFilters[z].Length - 1, 1) == "9")
                    {
                        parsedFilters.Remove(parsedFilters[z]);
                        z--;
                    }

                }
                // parsedFilters is never null here, so results are requested whenever filterList
                // is non-empty, even if every entry was removed.
                if (parsedFilters != null)
                {
                    string filterString = string.Join(",", parsedFilters);

                    // Athletic results are looked up only by the remaining filters, without the
                    // date range or the user.
                    cList<CalendarAthleticResult> results = cCBO.FillList<CalendarAthleticResult>(DbProviderFactory.GetDbProvider(schoolId).MyCalendarAthleticResults(filterString));
                    foreach (CalendarAthleticResult r in results)
                    {
                        // A result attaches to the first event whose EventId equals its
                        // AthScheduleId and whose PresetId and UserId also match. Results with no
                        // such event are dropped.
                        CalendarEventItem el = eventList.Find(x => (x.EventId == r.AthScheduleId && x.PresetId == r.PresetId && x.UserId == r.UserId));
                        if (el != null)
                        {
                            // The list is created lazily, so Results stays null on events with no
                            // attached result.
                            if (el.Results == null)
                            {
                                el.Results = new List<CalendarAthleticResult>();
                         
                            }
                            el.Results.Add(r);
                          
                        }
                    }
                }
            }
            return eventList;
        }

        /// <summary>
        /// Assignments the list.
        /// </summary>
        /// <param name="schoolId">The school id.</param>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <param name="startDate">The start date.</param>
        /// <param name="endDate">The end date.</param>
        /// <param name="filterList">The filter list.</param>
        /// <returns></returns>
        public static List<CalendarAssignmentItem> AssignmentList(int schoolId, int loggedInUserId, DateTime startDate, DateTime endDate, string filterList)
        {
            // Passes straight through to the provider: filterList is sent as given and the
            // returned list is not altered.
            quateBex.cList<CalendarAssignmentItem> assignmentList = cCBO.FillList<CalendarAssignmentItem>(DbProviderFactory.GetDbProvider(schoolId).MyCalendarAssignmentList(loggedInUserId,startDate,endDate,filterList));
           
            return assignmentList;
        }

        /// <summary>
        /// Schedules the list.
        /// </summary>
        /// <param name="schoolId">The school id.</param>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <param name="startDate">The start date.</param>
        /// <param name="endDate">The end date.</param>
        /// <param name="scheduleString">The schedule string.</param>
        /// <returns></returns>
        public static List<CalendarScheduleItem> ScheduleList(int schoolId, int loggedInUserId, DateTime startDate, DateTime endDate, string scheduleString)
        {
            int activityId;
            int academicTypeId;
            int type;
            // scheduleString must not be null. Each comma-separated entry is read as two integers
            // joined by an underscore.
            string[] schedules = scheduleString.Split(',');
            IDataReader data;
            // Stays null unless at least one entry contains an underscore, so the caller can
            // receive null rather than an empty list.
            cList<CalendarScheduleItem> dataList = null;

            foreach (string s in schedules)
            {
                
                int k = s.IndexOf("_");
                // Entries without an underscore are skipped silently. A part that is not an
                // integer makes Convert.ToInt32 throw.
                if (k >= 0)
                {
                    // For the entry 12_1 this gives activityId 12 and academicTypeId 1.
                    activityId = Convert.ToInt32(s.Substring(0, k));
                    academicTypeId = Convert.ToInt32(s.Substring(k + 1));
                    // Academic type 1 is queried as type 2, and any other value passes through
                    // unchanged, e.g. 12_3 gives type 3. Both type and academicTypeId are still
                    // sent to the provider.
                    type = (academicTypeId == 1 ? 2 : academicTypeId);
                    // One provider call is made per entry, so n usable entries mean n queries.
                    data = DbProviderFactory.GetDbProvider(schoolId).MyCalendarScheduleList(loggedInUserId, activityId, startDate, endDate, type, academicTypeId);

                    // The first filled list becomes dataList and later ones are appended, which
                    // keeps the order of scheduleString.
                    if (dataList != null)
                    {
                        dataList.AddRange(cCBO.FillList<CalendarScheduleItem>(data));
                    }
                    else
                    {
                        dataList = cCBO.FillList<CalendarScheduleItem>(data);
                    }
                }

            }
            

            return dataList;
        }
        #endregion


    }
}
