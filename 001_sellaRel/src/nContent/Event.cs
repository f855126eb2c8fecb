/*
 * Represents a calendar event as a business object whose DALColumn properties are filled from data
 * readers by cCBO.FillList or FillType. It also offers static operations that list, save, delete
 * and bulk-import events through the per-school event data provider. Several display properties
 * rebuild their text from StartDate, EndDate or FeatureDate on every read, so values assigned
 * through their setters do not survive the next get. Saving turns GroupList into a groups XML
 * string and, when a recurrence pattern is present, expands it into the Recurrence XML before the
 * object is passed to the provider. The base-class CreateObject, UpdateObject and DeleteObject
 * hooks route to the matching event helpers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml;
using System.Globalization;
using quateBex.nDalInterfaces;
using System.Diagnostics.CodeAnalysis;
using sellaRel.nTools;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using System.Runtime.Serialization;
using clEnum;
using Aspose.iCalendar;
using System.IO;
using WebResource;
using System.Xml.XPath;
using AssociationEnum = clEnum.cEnum.AssociationEnum;
using ActionType = clEnum.cEnum.ActionType;

namespace sellaRel.nContent{
    [DataContract(Namespace = "")]
    public partial class Event : BaseObj, IEvent{
        [WebApiNotExposed]
        public AssociationEnum AssociationId {
            // Falls back lazily: while the backing value is still UNKNOWN, the first entry of
            // GroupList supplies the association and is cached, so later changes to GroupList no
            // longer affect the result once a value is stored.
            get {
                if (_associationId == AssociationEnum.UNKNOWN && GroupList != null && GroupList.Count > 0)
                    _associationId = GroupList[0].association_id;

                return _associationId;
            }
            set { _associationId = value; }
        }
        private AssociationEnum _associationId;

        [DALColumn("event_id"), DataMember(Name = "Id"), DALColumn("id")]
        public int EventId{
            // Mirrors internal_id; reads 0 while internal_id has no value, and any assignment,
            // including 0, gives internal_id a value.
            get { return internal_id.HasValue ? internal_id.Value : 0; }
            set { internal_id = value; }
        }


        [DALColumn("event_date_start"), DataMember]
        public DateTime StartDate { get; set; }

        [DALColumn("event_date_finish"), DataMember]
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Stays null until StartTime is assigned, so an event loaded without a start_time column
        /// reports StartDate as its start time.
        /// </summary>
        private DateTime? _startTime = null;
        [DataMember]
        [DALColumn("start_time")]
        public DateTime StartTime {
            get {
                return _startTime.HasValue ? _startTime.Value : this.StartDate;
            }
            set {
                _startTime = value;
            }
        }
        /// <summary>
        /// Stays null until EndTime is assigned; until then EndTime reads as EndDate.
        /// </summary>
        private DateTime? _endTime = null;
        [DALColumn("end_time")]
        [DataMember]
        public DateTime EndTime {
            get {
                return _endTime.HasValue ? _endTime.Value : this.EndDate;
            }
            set {
                _endTime = value;
            }
        }

        private string _groupName;
        [DALColumn("event_group_description"), DALColumn("groupname"), DataMember]
        public string GroupName {
            // An empty or null name is filled from the first GroupList entry and cached, so the
            // first group's name is kept even if GroupList changes later.
            get {
                if (string.IsNullOrEmpty(_groupName)) {
                    if (GroupList != null && GroupList.Count > 0)
                        _groupName = GroupList[0].group_name;
                }

                return _groupName;
            }
            set {
                _groupName = value;
            }
        }

        [DALColumn("events_group_id"), DALColumn("group_id"), DataMember]
        public int GroupId { get; set; }

        /// <summary>
        /// May be null; AssociationId and GroupName check for null and emptiness before reading the
        /// first entry.
        /// </summary>
        [WebApiNotExposed]
        public List<EventCategory> GroupList { get; set; }



        [WebApiNotExposed]
        public int PrimaryKey { get; set; }

        [WebApiNotExposed, DALColumn("publish_group_to_user")]
        public bool PublishGroupToUser { get; set; }

        [WebApiNotExposed]
        public bool AllowEdit { get; set; }

        [DALColumn("cancelled_ind"), DataMember]
        public bool Cancelled { get; set; }

        /// <summary>
        /// Starts Title as an empty string so a new event never carries a null title before it is
        /// filled.
        /// </summary>
        public Event() {
            this.Title = "";
        }

        [DataMember(Name = "Name"), DALColumn("title"), DALColumn("event_title")]
        public string Title { get; set; }

        [DataMember, DALColumn("location")]
        public string Location { get; set; }

        [WebApiNotExposed, DALColumn("building_room_id"), DataMember]
        public int BuildingRoomId { get; set; }

        [DataMember, DALColumn("signup_email")]
        public string SignupEmail { get; set; }
        [DALColumn("email_display_name"), DataMember]
        public string EmailDisplayName { get; set; }
        [DALColumn("brief_description"), DataMember]
        public string BriefDescription { get; set; }

        [DALColumn("brief_descript_ind"), DataMember]
        public int BriefDescriptionInd { get; set; }  

        [DALColumn("long_descript_ind"), DataMember]
        public int LongDescriptionInd { get; set; }  

        [DataMember]
        public string Description { get; set; }

        [DALColumn("image_icon"), WebApiNotExposed]
        public string ImageIcon { get; set; }

        [DALColumn("registration_id"), DataMember]
        public int? RegistrationId { get; set; }

        [DALColumn("reg_short_description"), DataMember]
        public string RegistrationShortDescription { get; set; }

        [DALColumn("reg_publish_date"), DataMember]
        public DateTime RegistrationPublishDate { get; set; }

        [DALColumn("reg_expire_date"), DataMember]
        public DateTime RegistrationExpireDate { get; set; }  

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _RegistrationPublished;
        [DataMember]
        public bool RegistrationPublished{
            get{
                // Treats an unset publish or expire date (DateTime.MinValue) as today, which
                // leaves that side of the window open for today only; for example RegistrationId
                // 7, no publish date, and an expire date of tomorrow yields true, while
                // RegistrationId null or 0 always yields false.
                DateTime tPublishDate = this.RegistrationPublishDate == DateTime.MinValue ? DateTime.Now.Date : this.RegistrationPublishDate;
                DateTime tExpireDate = this.RegistrationExpireDate == DateTime.MinValue ? DateTime.Now.Date : this.RegistrationExpireDate;
                // Each read also stores the computed result in the backing field, so a value
                // assigned through the setter is replaced on the next get.
                return
                    (RegistrationId.HasValue && RegistrationId.Value > 0 && DateTime.Now.Date >= tPublishDate.Date
                        && DateTime.Now.Date <= tExpireDate.Date)
                    ? _RegistrationPublished = true
                    : _RegistrationPublished = false;
            }
            set { _RegistrationPublished = value; }
        }

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _StartDateDisplay;
        [DataMember]
        public string StartDateDisplay{
            // Recomputed from StartDate in the current culture's short date format on every get,
            // so the setter value is discarded on the next read.
            get { _StartDateDisplay = StartDate.ToShortDateString(); return _StartDateDisplay; }
            set { _StartDateDisplay = value; }
        }

        private string _EndDateDisplay;
        [DataMember]
        public string EndDateDisplay {
            get {
                // Returns an empty string when EndDate is unset (DateTime.MinValue) instead of
                // formatting the minimum date.
                _EndDateDisplay = string.Empty;
                if (EndDate != DateTime.MinValue) {
                    _EndDateDisplay = EndDate.ToShortDateString();
                }
                return _EndDateDisplay;
            }
            set { _EndDateDisplay = value; }
        }

        private string _StartTimeDisplay;
        [DataMember]
        public string StartTimeDisplay {
            get {
                _StartTimeDisplay = string.Empty;
                // Shows a time only when the start hour is above zero, so a start at 00:30 reads
                // as empty just like midnight, while 14:00 gives the culture's short time text.
                if (StartDate.Hour > 0) {
                    _StartTimeDisplay = StartDate.ToShortTimeString();
                }
                return _StartTimeDisplay;
            }
            set { _StartDateDisplay = value; }
        }

        private string _EndTimeDisplay;
        [DataMember]
        public string EndTimeDisplay {
            get {
                _EndTimeDisplay = string.Empty;
                // Same hour rule as StartTimeDisplay, applied to EndDate: any end time in the
                // midnight hour yields an empty string.
                if (EndDate.Hour > 0) {
                    _EndTimeDisplay = EndDate.ToShortTimeString();
                }
                return _EndTimeDisplay;
            }
            set { _EndDateDisplay = value; }
        }

        private string _MonthLabel;
        [DataMember]
        public string MonthLabel {
            get {
                _MonthLabel = string.Empty;
                if (StartDate != DateTime.MinValue) {
                    // Takes the first three letters of the full month name in the current culture,
                    // so January gives "Jan"; an unset StartDate gives an empty string.
                    _MonthLabel = StartDate.ToString("MMMM").Substring(0, 3);
                }
                return _MonthLabel;
            }
            set { _MonthLabel = value; }
        }

        private string _DayLabel;
        [DataMember]
        public string DayLabel {
            get {
                _DayLabel = string.Empty;
                if (StartDate != DateTime.MinValue) {
                    // Day of month without padding, so the fifth gives "5".
                    _DayLabel = StartDate.Day.ToString();
                }
                return _DayLabel;
            }
            set { _DayLabel = value; }
        }

        [DALColumn("featured_ind"), DataMember]
        public bool Featured { get; set; }

        [DALColumn("feature_date"), DataMember]
        public DateTime? FeatureDate { get; set; }

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _FeatureDateDisplay;
        [DataMember]
        public string FeatureDateDisplay{
            // Yields null, not an empty string, when no feature date is set; otherwise the short
            // date, which is also cached in the backing field.
            get{ return this.FeatureDate.HasValue
                        ? _FeatureDateDisplay = this.FeatureDate.Value.ToShortDateString()
                        : (string)null; }
            set{ _FeatureDateDisplay = value; }
        }

        [WebApiNotExposed]
        public bool WebApi { get; set; }

        [WebApiNotExposed]
        public bool DetachRecurrence { get; set; }

        [WebApiNotExposed, DALColumn("recurrence_id"), DataMember]
        public int RecurrenceId { get; set; }

        [WebApiNotExposed]
        public string Recurrence { get; set; }

        [WebApiNotExposed]
        public string RecurrencePattern { get; set; }

        #region Service Methods

        /// <summary>
        /// Given a schoolId, returns a list of events
        /// use to give the user a preview of the events that are available to add to the App
        /// </summary>
        public static List<Event> EventsGetPageContentList(int schoolId, int loggedInUserId, List<string> categoryIds,
           DateTime startDate, DateTime endDate, int? numberOfItems) {
            // Logs the view before querying; category ids are converted to XML with StringUtility
            // before they reach the provider.
            cLogger.LogBLAction(schoolId, loggedInUserId, "EventsGet", ActionType.View);
            IDataReader reader = ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(schoolId)).EventItemPageContentListForFacebook(loggedInUserId,
                        StringUtility.ConvertCategoryListToFfpXml(categoryIds), startDate, endDate, numberOfItems);
            var results = cCBO.FillList<Event>(reader);
            // Stamps the caller's school on every result, because instance methods such as
            // SaveEvent read school_id.Value and fail when it has no value.
            foreach (Event item in results) {
                item.school_id = schoolId;
            }
            return results;
        }

        #endregion

        #region Public methods
        public static List<Event> EventItemListAll(int schoolId, int loggedInUserId, string categoryId,

           DateTime startDate, DateTime endDate, int? contextLabelId, int? contextValue, DateTime? modDate) {
            // Logs the view, then passes every filter straight through to the provider; the
            // results keep whatever school_id the reader filled.
            cLogger.LogBLAction(schoolId, loggedInUserId, "EventsGetAll", ActionType.View);
            IDataReader reader = ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(schoolId)).EventItemListAll(loggedInUserId,
                categoryId, startDate, endDate, contextLabelId, contextValue, modDate);
            var results = cCBO.FillList<Event>(reader);
            return results;
        }

        public static List<Event> EventsFeaturedGet(int schoolId, int loggedInUserId, int? startAt, int? endAt)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "EventsFeaturedGet", ActionType.View);
            // Passes schoolId to the provider as well as using it to pick the provider; startAt
            // and endAt go through unchanged, nulls included.
            var reader = ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(schoolId)).EventsFeaturedGet(schoolId, loggedInUserId, startAt, endAt);
            var results = cCBO.FillList<Event>(reader);
            // Sets school_id on each result so the returned events can later be saved or deleted
            // through their own school's provider.
            results.ForEach(n => n.school_id = schoolId);
            return results;
        }

        #endregion

        #region Private methods

        public int SaveEvent() {
            // Builds the groups XML before saving; with GroupList the provider receives this
            // event's category assignments in the same call.
            string Groups = EventCategory.GenerateGroupsXml(this.GroupList);

            // Expands the pattern first so that Recurrence holds the current occurrence XML when
            // the provider reads this object; with no pattern, Recurrence keeps its existing
            // value.
            if (!string.IsNullOrEmpty(RecurrencePattern)) {
                GetRecurrenceDates(RecurrencePattern);
            }

            // Needs school_id and last_modify_user_id set, since .Value on an empty nullable
            // throws; the id returned by the provider replaces internal_id and is also returned.
            internal_id = ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(school_id.Value)).EventSave(last_modify_user_id.Value, Groups, this);

            return internal_id.Value;
        }

        public void SaveEventRecurrence() {
            // Always regenerates Recurrence from RecurrencePattern before saving, so the provider
            // receives an occurrence list that matches the pattern.
            GetRecurrenceDates(RecurrencePattern);
            ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(school_id.Value)).EventRecurrenceSave(this);
        }

        private int EventCreate(int loggedInUserId)
        {
            string groups = EventCategory.GenerateGroupsXml(this.GroupList);
            // Sends the individual fields plus the current internal_id to the provider and stores
            // whatever id comes back.
            this.internal_id = ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(school_id.Value)).EventSave(loggedInUserId, internal_id,
                groups, this.StartDate, this.EndDate,
                this.Location, this.BuildingRoomId, this.Title,
                this.BriefDescription);
            // A null id from the provider means nothing was created; the exception names the event
            // title.
            if (internal_id == null) {
                throw new cBLDataAccessException("Unable to create new Event: " + this.Title);
            }
            return internal_id.Value;
        }

        private int EventDelete(int loggedInUserId) {
            // Deletes only this single occurrence (option 1) with group mode off and a context
            // value of 0; without an id it throws ArgumentException, and on success it returns 0.
            if (internal_id != null) {
                EventDelete(school_id.Value, loggedInUserId, Convert.ToInt32(internal_id.Value), 1, 0, 0);
            }
            else {
                throw new ArgumentException("Event internal id is missing");
            }
            return 0;
        }

        /// <param name="option">
        /// 1. Delete one occurence from the series of events / individual event
        /// 2. Delete all occurences from the series (or entire) group / Bulk delete
        /// 3. Delete following occurenences from the given date
        /// </param>
        /// <param name="group">
        /// 0. Off
        /// 1. All events / Delete all events / events group PK Id
        /// </param>
        public static void EventDelete(int schoolId, int loggedInUserId, int internalId, int? option, int? group, int? contextValue)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "EventItemDelete", ActionType.Update);
            // Rejects zero and negative ids before any provider call; the action has already been
            // logged by this point.
            if(internalId <= 0){
                throw new ArgumentException("Event internal id is invalid: " + internalId);
            }

            // Defaults: a null option means single-occurrence delete (1), a null group means off
            // (0), and a null contextValue is sent as Int32.MinValue.
            int _option = 1;
            if (option != null)
                _option = option.Value;

            int _group = 0;
            if (group != null)
                _group = group.Value;

            int _contextValue = Int32.MinValue;
            if (contextValue != null)
                _contextValue = contextValue.Value;

            ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(schoolId)).EventDelete(loggedInUserId, internalId, _group, _option, _contextValue);
        }

        /// <summary>
        /// Passes straight to the provider with no logging and no id check, unlike EventDelete.
        /// </summary>
        public static void EventRecurrenceDelete(int schoolId, int loggedInUserId, int recurrenceId, int groupId, int contextValue) {
            ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(schoolId)).EventRecurrenceDelete(loggedInUserId, recurrenceId, groupId, contextValue);
        }

        #endregion

        #region Service 2.0 methods

        /// <summary>
        /// Single-group view: the group is chosen by pk, so the group-list, show-all and group-type
        /// arguments are sent as null, false and null.
        /// </summary>
        public static List<Event> EventItemsViewerSingleGroup(int schoolId, int loggedInUserId, int pk,
            AssociationEnum association, bool onlyShowPublic, int? year, DateFilterType dateFilterType, int itemCount, bool enforceItemCount)
        {
            return EventItemsViewerList_Internal(schoolId, loggedInUserId, pk, association, null, false, null, onlyShowPublic,
                year, dateFilterType, itemCount, enforceItemCount);
        }

        /// <summary>
        /// Overload that does not trim client-side, passing enforceItemCount as false.
        /// </summary>
        public static List<Event> EventItemsViewerSingleGroup(int schoolId, int loggedInUserId, int pk,
            AssociationEnum association, bool onlyShowPublic, int? year, DateFilterType dateFilterType, int itemCount) {
            return EventItemsViewerSingleGroup(schoolId, loggedInUserId, pk, association, onlyShowPublic, year, dateFilterType, itemCount, false);
        }

        /// <summary>
        /// Service 2.0 method
        /// </summary>
        /// <param name="schoolId">Defines associated schoolId</param>
        /// <param name="loggedInUserId">Defines logged in userid</param>
        /// <param name="groupIds">Comma separated category ids</param>
        /// <param name="association">Associated with</param>
        /// <param name="showAllUserGroups">Defines to showalluserGroups or display selected groups</param>
        /// <param name="groupTypes">Defines group types</param>
        /// <param name="onlyShowPublic">Defines only show public items</param>
        /// <param name="year">Defines year to override</param>
        /// <param name="dateFilterType">Defines to apply dateFilterType</param>
        /// <param name="itemCount">Defines count</param>
        /// <returns>List of Event Entities</returns>
        public static List<Event> EventItemsViewerMultipleGroups(int schoolId, int loggedInUserId, string groupIds,
            AssociationEnum association, bool showAllUserGroups, string groupTypes, bool onlyShowPublic, 
            int? year, DateFilterType dateFilterType, int itemCount, bool enforceItemCount)
        {
            // Multiple-group view: pk is null and the groups come from the comma-separated
            // groupIds string.
            return EventItemsViewerList_Internal( schoolId,  loggedInUserId,  null, association, groupIds,  showAllUserGroups,  groupTypes,  onlyShowPublic,
                  year,  dateFilterType,  itemCount, enforceItemCount);
        }

        public static List<Event> EventItemsViewerMultipleGroups(int schoolId, int loggedInUserId, string groupIds,
            AssociationEnum association, bool showAllUserGroups, string groupTypes, bool onlyShowPublic,
            int? year, DateFilterType dateFilterType, int itemCount) {
            // Overload that does not trim client-side, passing enforceItemCount as false.
            return EventItemsViewerMultipleGroups(schoolId,  loggedInUserId,  groupIds,  association,  showAllUserGroups,  groupTypes,  onlyShowPublic,
                  year,  dateFilterType,  itemCount, false);
        }

        protected static List<Event> EventItemsViewerList_Internal(int schoolId, int loggedInUserId, int? pk,
            AssociationEnum association, string includeGroups, bool showAllUserGroups, string groupTypes,
            bool onlyShowPublic, int? year, DateFilterType dateFilterType, int itemCount, bool enforceItemCount)
        {
            // The provider already receives itemCount; the date filter is sent as its integer
            // value (All 1, Current 2, Future 3, Past 4).
            var res = cCBO.FillList<Event>(cSqlDataProvider.Instance(schoolId).EventItemsPageContentViewerList(
                loggedInUserId, pk, association,  includeGroups,  showAllUserGroups,  groupTypes,
                onlyShowPublic, year, (int)dateFilterType, itemCount));
            var retEvents = new List<Event>();
            // Trims only when asked and when there are too many rows: itemCount 5 with 8 rows
            // returns the first 5 in provider order, and itemCount 0 with rows returns an empty
            // list; otherwise the provider's list itself is returned.
            if (enforceItemCount && res.Count > itemCount) {
                for (int i = 0; i < Math.Min(itemCount, res.Count); i++) {
                    retEvents.Add(res[i]);
                }
            }
            else{
                retEvents = res;
            }
            return retEvents;
        }

        #endregion

        #region Admin Tool Methods

        public static List<Event> EventManageGet(int schoolId, int userId, int accessLevel, int groupId,
          int contextLabelId, int contextValue,
            DateTime? fromDate, DateTime? toDate, string title, string desc, string location, string searchAll)
        {
            // A positive contextLabelId overrides the groupId argument with the event group looked
            // up for that label.
            if (contextLabelId > 0)
            {
                groupId = EventGroupIDGet(schoolId, contextLabelId);
            }

            return cCBO.FillList<Event>(cSqlDataProvider.Instance(schoolId).EventManageGet(userId, accessLevel, groupId,
                contextLabelId, contextValue, fromDate, toDate, title, desc, location, searchAll));
        }


        public static int EventGroupIDGet(int schoolId, int contextLabelID)
        {
            // Asks the text data provider for the group tied to the context label, passing the
            // fixed type code "E".
            return ((IDbDataProviderForText)DbProviderFactory.GetDbProvider(schoolId)).TextGroupIDGet(contextLabelID, "E");
        }


        public static Event EventDetailGet(int schoolId, int loggedInUserId, int eventId)
        {
            // Maps the single detail row from the provider into one Event through cCBO.FillType.
            return cCBO.FillType<Event>(((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(schoolId)).EventDetailGet(loggedInUserId, eventId));
        }

        #endregion


        public void GetRecurrenceDates(string pattern) {
            // Sets the Aspose.iCalendar license from an embedded resource on every call, before
            // the pattern is parsed.
            cManager manager = new cManager();
            new Aspose.iCalendar.License().SetLicense(manager.GetStreamFromResource("WebResource.Aspose.iCalendar.lic"));

            // Parses the iCalendar recurrence text and expands it into the concrete occurrence
            // start times.
            Aspose.iCalendar.RecurrencePattern rep = Aspose.iCalendar.RecurrencePattern.FromiCalendar(pattern);
            DateCollection dc = rep.GenerateOccurrences();
            StringBuilder sb = new StringBuilder("");
            XmlWriterSettings settings = new XmlWriterSettings();
            // The output has no XML declaration, so Recurrence begins directly with the iCal root
            // element.
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            XmlWriter writer = XmlWriter.Create(sb, settings);
            writer.WriteStartDocument();
            writer.WriteStartElement("iCal");

            foreach (DateTime startDateTime in dc) {
                writer.WriteStartElement("iItem");
                // Each occurrence becomes an iItem element whose sDate is written in the en-US
                // short date and time ("g") form, so the text does not depend on the server
                // culture.
                writer.WriteAttributeString("sDate", startDateTime.ToString("g", new CultureInfo("en-US")));

                // An end attribute is written only when EndDate has an hour above zero; an end in
                // the midnight hour produces items with only sDate.
                if (this.EndDate.TimeOfDay.Hours > 0) {
                    // Adds the same-day duration to each occurrence: a start of 09:00 and an end
                    // of 11:30 give 2.5 hours, so an occurrence at 09:00 ends at 11:30.
                    DateTime endDateTime = startDateTime.AddHours((this.EndDate.TimeOfDay - this.StartDate.TimeOfDay).TotalHours);
                    writer.WriteAttributeString("eDate", endDateTime.ToString("g", new CultureInfo("en-US")));
                }

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.WriteEndDocument();
            // Closing flushes the writer; reading the StringBuilder before this point could miss
            // buffered output.
            writer.Close();
            Recurrence = sb.ToString();
        }

        #region iCal events

        /// <param name="mode">
        /// 1: Add
        /// 2: Update
        /// 3: Replace
        /// 4: Delete
        /// </param>
        public static void ICalEventBulkSave(int schoolId, int loggedInUserId, int eventsGroupId, string eventsXml, int mode)
        {
            // Logs as an update and passes the XML and mode (1 add, 2 update, 3 replace, 4 delete)
            // through to the provider.
            cLogger.LogBLAction(schoolId, loggedInUserId, "ICalEventBulkSave", ActionType.Update);
            ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(schoolId)).ICalEventBulkSave(loggedInUserId, eventsGroupId, eventsXml, mode);
        }

        public static IEnumerable<Event> BuildEventList(IEnumerable<Event> x, IEnumerable<Event> y) {
            // Returns the events in x that EventComparer finds no match for in y; Except is
            // deferred until enumeration and also drops duplicates within x.
            IEnumerable<Event> eventsToRemove = x.Except(y, new EventComparer());
            return eventsToRemove;
        }

        public static cXBO.ElementMap GetICalEventBulkSaveMap()
        {
            // Pairs each XML attribute of an event element with the Event property of the same
            // data, for example date_start with StartDate.
            var eventElement = new cXBO.ElementMap("event")
            {
                AttributeColl =
                {
                    new cXBO.AttributeMap("event_id", "EventId"), 
                    new cXBO.AttributeMap("date_start", "StartDate"),
                    new cXBO.AttributeMap("date_end", "EndDate"),
                    new cXBO.AttributeMap("title", "Title"),
                    new cXBO.AttributeMap("brief_description","BriefDescription"),
                    new cXBO.AttributeMap("location","Location")
                }
            };

            return eventElement;
        }

        #endregion

        /// <summary>
        /// The base class's create hook inserts through EventCreate, which throws when no id comes
        /// back.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            return EventCreate(loggedInUserId);
        }

        /// <summary>
        /// The base class's update hook delegates to EventUpdate.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            return EventUpdate(loggedInUserId);
        }

        /// <summary>
        /// The base class's delete hook removes only this single occurrence through the instance
        /// EventDelete.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            return EventDelete(loggedInUserId);
        }

        /// <summary>
        /// Numbering starts at 1, so the values cast to int in EventItemsViewerList_Internal run
        /// from 1 to 4.
        /// </summary>
        public enum DateFilterType
        {
            All = 1,
            Current,
            Future,
            Past
        }
    }
}
