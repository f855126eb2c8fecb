/*
 * Holds one calendar event's stored fields and the display text derived from them. It reads, saves
 * and deletes events through the data provider that DbProviderFactory.GetDbProvider or
 * cSqlDataProvider.Instance returns for a school id. Instance calls such as SaveEvent read
 * school_id and last_modify_user_id, so an event must carry both before it is saved or deleted.
 * Before a save, the iCalendar text in RecurrencePattern is normalized by icalTools.FixPattern and
 * expanded by DDay.iCal into occurrence dates. Those dates are written as XML into Recurrence,
 * which goes to the provider with the rest of the object. EventComparer lets BuildEventList keep
 * only those imported events that match none of the existing ones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Text;
using System.Xml;
using System.IO;
using quateBex;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;
using sellaRel.nTools;
using sellaRel.nBlExceptions;
using clEnum.cEnum;
using clCCProcessing;
using quateBex.nBusObjInterfaces;
using clEnum;
using System.Xml.XPath;
using AssociationEnum = clEnum.cEnum.AssociationEnum;
using ActionType = clEnum.cEnum.ActionType;

namespace sellaRel.nContent
{
    /// <summary>
    /// Represents all the relational data for an Event item.
    /// </summary>
    [DataContract(Namespace = "")]
    public partial class Event : BaseObj, IEvent
    {
        /// <summary>
        /// Null means no separate time was set, so StartTime and EndTime fall back to StartDate and
        /// EndDate.
        /// </summary>
        private DateTime? _startTime = null;
        private DateTime? _endTime = null;
        /// <summary>
        /// Cached association, which the AssociationId getter replaces with the first group's
        /// association on the first read while it still equals UnderfinedType.
        /// </summary>
        private cEnum.AssociationEnum _associationId;
        private string _groupName;
        /// <summary>
        /// Backing fields for the display properties. Each getter overwrites its field from the
        /// dates on every read, so a value given to a setter is not what a later get returns.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _StartDateDisplay;
        private string _StartTimeDisplay;
        private string _EndDateDisplay;
        private string _EndTimeDisplay;
        private string _MonthLabel;
        private string _DayLabel;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _FeatureDateDisplay;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _RegistrationPublished;
        /// <summary>
        /// Initializes a new instance of the <see cref="Event" /> class.
        /// </summary>
        public Event() : base()
        {
            // Title starts as an empty string, so a new Event never exposes a null Title until one
            // is assigned.
            Title = "";
        }

        #region Properties

        /// <summary>
        /// Exposes the base object's internal_id and reads as 0 while that id is null. SaveEvent
        /// and EventCreate also assign internal_id from the id the provider returns.
        /// </summary>
        [DataMember(Name = "Id")]
        [DALColumn("id")]
        [DALColumn("event_id")]
        public int EventId
        {
            get { return internal_id ?? 0; }
            set { internal_id = value; }
        }

        [DataMember]
        [DALColumn("event_date_start")]
        public DateTime StartDate { get; set; }

        [DataMember]
        [DALColumn("event_date_finish")]
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Returns StartDate, including its time of day, when no explicit start time was set, so
        /// the getter always yields a value.
        /// </summary>
        [DataMember]
        [DALColumn("start_time")]
        public DateTime StartTime
        {
            get { return _startTime ?? StartDate; } 
            set { _startTime = value; }
        }

        /// <summary>
        /// Returns EndDate when no explicit end time was set.
        /// </summary>
        [DataMember]
        [DALColumn("end_time")]
        public DateTime EndTime
        {
            get { return _endTime ?? EndDate; }
            set { _endTime = value; }
        }

        [WebApiNotExposed]
        public cEnum.AssociationEnum AssociationId
        {
            get 
            {
                // When the stored value equals UnderfinedType and GroupList has entries, the first
                // group's association_id is cached and returned, and later reads return that
                // cached value.
                if ((int)_associationId == (int) cEnum.AssociationEnum.UnderfinedType && this.GroupList != null && this.GroupList.Count > 0)
                {
                    _associationId = this.GroupList[0].association_id;
                }
                return _associationId; 
            }
            set { _associationId = value; }
        }

        /// <summary>
        /// Group Id to assign Event item
        /// </summary>
        /// <value>The group id.</value>
        [DataMember]
        [DALColumn("group_id")]
        [DALColumn("events_group_id")]
        public int GroupId { get; set; }

        /// <summary>
        /// Gets or sets the name of the group.
        /// </summary>
        /// <value>The name of the group.</value>
        [DataMember]
        [DALColumn("groupname")]
        [DALColumn("event_group_description")]
        public string GroupName
        {
            get
            {
                // When no name was assigned, the first GroupList entry's group_name is cached.
                // With a null or empty GroupList the stored value is returned unchanged, which may
                // be null.
                if (string.IsNullOrEmpty(_groupName) && this.GroupList != null
                    && this.GroupList.Count > 0)
                {
                    _groupName = this.GroupList[0].group_name;
                }
                return _groupName;
            }
            set { _groupName = value; }
        }


        /// <summary>
        /// Category links for the event. SaveEvent and EventCreate serialize them with
        /// EventCategory.GenerateGroupsXml, and AssociationId and GroupName take their defaults
        /// from the first entry.
        /// </summary>
        [WebApiNotExposed]
        public List<sellaRel.nContent.EventCategory> GroupList { get; set; }

        [WebApiNotExposed]
        public int PrimaryKey { get; set; }

        [DALColumn("publish_group_to_user")]
        [WebApiNotExposed]
        public bool PublishGroupToUser { get; set; }

        [WebApiNotExposed]
        public bool AllowEdit { get; set; }

        /// <summary>
        /// Gets or sets whether the event is cancelled.
        /// </summary>
        /// <value>The cancelled flag.</value>
        [DataMember]
        [DALColumn("cancelled_ind")]
        public bool Cancelled { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        [DataMember(Name = "Name")]
        [DALColumn("title")]
        [DALColumn("event_title")]
        public string Title { get; set; }

        [DataMember]
        [DALColumn("location")]
        public string Location { get; set; }

        [DataMember]
        [DALColumn("building_room_id")]
        [WebApiNotExposed]
        public int BuildingRoomId { get; set; }

        [DALColumn("signup_email")]
        [DataMember]
        public string SignupEmail { get; set; }

        [DALColumn("email_display_name")]
        [DataMember]
        public string EmailDisplayName { get; set; }
        /// <summary>
        /// Gets or sets the Brief Description.
        /// </summary>
        /// <value>The BriefDescription.</value>
        [DataMember]
        [DALColumn("brief_description")]
        public string BriefDescription { get; set; }

        [DataMember]
        [DALColumn("brief_descript_ind")]
        public int BriefDescriptionInd { get; set; } // Added for WebApi/mobile

        [DataMember]
        [DALColumn("long_descript_ind")]
        public int LongDescriptionInd { get; set; } // Added for WebApi/mobile

        [DataMember]  
        public string Description { get; set; } // Added for WebApi/mobile

        [WebApiNotExposed]
        [DALColumn("image_icon")]
        public string ImageIcon { get; set; }

        [DataMember]
        [DALColumn("registration_id")]
        public int? RegistrationId { get; set; }

        [DataMember]
        [DALColumn("reg_short_description")]
        public string RegistrationShortDescription { get; set; }

        [DataMember]
        [DALColumn("reg_publish_date")]
        public DateTime RegistrationPublishDate { get; set; }

        [DataMember]
        [DALColumn("reg_expire_date")]
        public DateTime RegistrationExpireDate { get; set; }


        [DataMember]
        [DALColumn("create_name")]
        public string CreateName { get; set; }

        [DataMember]
        [DALColumn("modify_name")]
        public string ModifyName { get; set; }

        [DataMember]
        [DALColumn("create_date")]
        public DateTime CreateDate { get; set; }

        [DataMember]
        [DALColumn("modify_date")]
        public DateTime ModifyDate { get; set; }
        /// <summary>
        /// Indicate which group will be consider as
        /// the primary group for rights and access level purpose
        /// </summary>
        [DataMember]
        [DALColumn("primary_group")]
        public bool PrimaryGroup { get; set; }

        [DataMember]
        public bool RegistrationPublished
        {
            get
            {
                // An unset publish or expire date (DateTime.MinValue) counts as today, so it never
                // blocks publication. For example, RegistrationId 7 with both dates unset is
                // published, while an expire date of yesterday gives false. Only date parts are
                // compared, so the expire day itself still counts.
                DateTime RegPubDate = (RegistrationPublishDate > DateTime.MinValue) ? RegistrationPublishDate : DateTime.Now.Date;
                DateTime RegExpDate = (RegistrationExpireDate > DateTime.MinValue) ? RegistrationExpireDate : DateTime.Now.Date;

                // Recomputed on every read, so a value given to the setter is replaced at the next
                // get.
                _RegistrationPublished = RegistrationId != null && RegistrationId.Value > 0 && DateTime.Now.Date >= RegPubDate.Date && DateTime.Now.Date <= RegExpDate.Date;
                return _RegistrationPublished;
            }
            set { _RegistrationPublished = value; }

        }

        [DataMember]
        public string StartDateDisplay
        {
            get
            {
                _StartDateDisplay = StartDate.ToShortDateString();
                return _StartDateDisplay;
            }
            set { _StartDateDisplay = value; }
        }

        [DataMember]
        public string EndDateDisplay
        {
            get
            {
                _EndDateDisplay = String.Empty;
                // DateTime.MinValue marks an unset end date and displays as an empty string.
                if (EndDate != DateTime.MinValue)
                {
                    _EndDateDisplay = EndDate.ToShortDateString();
                }
                return _EndDateDisplay;
            }
            set { _EndDateDisplay = value; }
        }

        [DataMember]
        public string StartTimeDisplay
        {
            get
            {
                _StartTimeDisplay = String.Empty;
                // Start dates in hour 0 are treated as date-only values. Both 00:00 and 00:45 give
                // an empty string, while 9:15 shows in the current culture's short time format.
                if (StartDate.Hour > 0)
                {
                    _StartTimeDisplay = StartDate.ToShortTimeString();
                }
                return _StartTimeDisplay;
            }
            set { _StartDateDisplay = value; }
        }

        [DataMember]
        public string EndTimeDisplay
        {
            get
            {
                _EndTimeDisplay = String.Empty;
                // As with the start, an end in hour 0 displays as an empty string.
                if (EndDate.Hour > 0)
                {
                    _EndTimeDisplay = EndDate.ToShortTimeString();
                }
                return _EndTimeDisplay;
            }
            set { _EndDateDisplay = value; }
        }

        [DataMember]
        public string MonthLabel
        {
            get
            {
                _MonthLabel = String.Empty;
                // Uses the first three characters of the current culture's full month name, so
                // September becomes Sep. An unset StartDate gives an empty label.
                if (StartDate != DateTime.MinValue)
                {
                    //3 Chars
                    _MonthLabel = StartDate.ToString("MMMM").Substring(0, 3);
                }
                return _MonthLabel;
            }
            set { _MonthLabel = value; }
        }

        [DataMember]
        public string DayLabel
        {
            get
            {
                _DayLabel = String.Empty;
                if (StartDate != DateTime.MinValue)
                {
                    // Day of month without padding, for example 5 rather than 05.
                    _DayLabel = StartDate.Day.ToString();
                }
                return _DayLabel;
            }
            set { _DayLabel = value; }
        }

        [DataMember]
        [DALColumn("featured_ind")]
        public bool Featured { get; set; }

        [DataMember]
        [DALColumn("feature_date")]
        public DateTime? FeatureDate { get; set; }

        [DataMember]
        public string FeatureDateDisplay
        {
            get
            {
                // Returns null, not an empty string, when no feature date is set.
                if (FeatureDate != null)
                {
                    _FeatureDateDisplay = FeatureDate.Value.ToShortDateString();
                    return _FeatureDateDisplay;
                }
                else
                    return null;
            }
            set { _FeatureDateDisplay = value; }
        }

        [WebApiNotExposed]
        public bool WebApi { get; set; }

        #region Recurrence

        [WebApiNotExposed]
        public bool DetachRecurrence { get; set; }

        [WebApiNotExposed]
        [DALColumn("recurrence_id")]
        [DataMember]
        public int RecurrenceId { get; set; }       
        
        /// <summary>
        /// Occurrence XML written by GetRecurrenceDates: an iCal root with one iItem per
        /// occurrence, each carrying sDate and, when the end has a time, eDate.
        /// </summary>
        [WebApiNotExposed]
        public string Recurrence { get; set; }  

        /// <summary>
        /// iCalendar text that GetRecurrenceDates normalizes and expands. SaveEvent expands it only
        /// when it is non-empty.
        /// </summary>
        [WebApiNotExposed]
        public string RecurrencePattern { get; set; } 
        #endregion

        #endregion


        public static List<Event> EventsGetPageContentList(int schoolId, int loggedInUserId, List<string> categoryIds, DateTime startDate, DateTime endDate, int? numberOfItems)
        {
            // Converts the category id list to XML with StringUtility.ConvertCategoryListToFfpXml,
            // then passes it to the provider with the date range and the optional item limit.
            IDataReader objIDataReader = ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(schoolId)).EventItemPageContentListForFacebook(loggedInUserId, StringUtility.ConvertCategoryListToFfpXml(categoryIds), startDate, endDate, numberOfItems);

            cList<Event> Events = cCBO.FillList<Event>(objIDataReader);
            // Stamps the school on each item so that later instance calls reading school_id.Value,
            // such as SaveEvent, work on the loaded objects.
            foreach (Event item in Events)
            {
                item.school_id = schoolId;
            }
            return Events;
        }

        public static List<Event> EventItemListAll(int schoolId, int loggedInUserId, string categoryId, DateTime startDate, DateTime endDate, int? contextLabelId, int? contextValue, DateTime? modDate)
        {
            // Unlike EventsGetPageContentList and EventsFeaturedGet, this does not set school_id
            // on the results itself.
            IDataReader objIDataReader = ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(schoolId)).EventItemListAll(loggedInUserId, categoryId, startDate, endDate, contextLabelId, contextValue, modDate);
            cList<Event> Events = cCBO.FillList<Event>(objIDataReader);
            return Events;
        }

        public static List<Event> EventsFeaturedGet(int schoolId, int loggedInUserId, int? startAt, int? endAt)
        {
            // startAt and endAt pass to the provider as given, null included. school_id is then
            // stamped on every result.
            IDataReader objIDataReader = ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(schoolId)).EventsFeaturedGet(loggedInUserId, startAt, endAt);
            List<Event> Events = cCBO.FillList<Event>(objIDataReader);
            Events.ForEach(n => n.school_id = schoolId);
            return Events;
        }

        public int SaveEvent()
        {
            // Groups reach the provider as XML built from GroupList.
            string groups_xml = EventCategory.GenerateGroupsXml(GroupList);
            // A non-empty pattern is expanded first, so Recurrence holds fresh occurrence XML when
            // this object is handed to EventSave. An empty pattern leaves Recurrence as it was.
            if (!string.IsNullOrEmpty(RecurrencePattern))
            {
                // 25Aug2015: Bug Fix 34043 - Calendar Update Edit/Remove Recurrence Not Saved
                GetRecurrenceDates(RecurrencePattern);
            }
            // school_id and last_modify_user_id must have values, or .Value throws
            // InvalidOperationException. The id that EventSave returns becomes internal_id and the
            // method result, so a new event keeps its id after saving.
            internal_id = ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(school_id.Value)).EventSave(last_modify_user_id.Value, groups_xml, this); ;
            return internal_id.Value;
        }

        /// <summary>
        /// Always expands RecurrencePattern, so the pattern must be set. A null pattern reaches
        /// Regex.Match inside icalTools.FixPattern and throws ArgumentNullException.
        /// </summary>
        public void SaveEventRecurrence()
        {
            // 25Aug2015: Bug Fix 34043 - Calendar Update Edit/Remove Recurrence Not Saved
            GetRecurrenceDates(RecurrencePattern);
            ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(school_id.Value)).EventRecurrenceSave(this);
        }
        /// <summary>
        /// Used by CreateObject. It passes the current internal_id, normally null for a new event,
        /// together with the groups XML and the core fields to the provider's longer EventSave
        /// overload. It throws cBLDataAccessException naming the title when no id comes back.
        /// </summary>
        private int EventCreate(int loggedInUserId)
        {
            string groups_xml = EventCategory.GenerateGroupsXml(GroupList);

            internal_id = ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(school_id.Value)).
                EventSave(loggedInUserId, internal_id, groups_xml, StartDate, EndDate, Location, BuildingRoomId, Title, BriefDescription);

            if (internal_id == null)
                throw new cBLDataAccessException("Unable to create new Event: " + Title);
            else return internal_id.Value;
        }

        /// <summary>
        /// Used by UpdateObject. The provider's EventSave updates the event whose id it is given.
        /// </summary>
        private int EventUpdate(int loggedInUserId)
        {
            string groups_xml = EventCategory.GenerateGroupsXml(GroupList);

            internal_id = ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(school_id.Value)).
                EventSave(loggedInUserId, internal_id, groups_xml, StartDate, EndDate, Location, BuildingRoomId, Title, BriefDescription);

            if (internal_id == null)
                throw new cBLDataAccessException("Unable to update Event: " + Title);
            else return internal_id.Value;
        }

        /// <summary>
        /// Used by DeleteObject. It deletes by this object's id with option 1, group 0 and context
        /// value 0, and always returns 0. Without an id it throws ArgumentException before any
        /// provider call.
        /// </summary>
        private int EventDelete(int loggedInUserId)
        {
            if (this.internal_id.HasValue)
            {
                EventDelete(this.school_id.Value, loggedInUserId, Convert.ToInt32(this.internal_id.Value),
                    1, 0, 0);
            }
            else
            {
                throw new ArgumentException("Event internal id is missing");
            }
            return 0;
        }

        /// <summary>
        /// Rejects ids of zero or below before the provider is touched. Null arguments default to
        /// option 1, group 0 and int.MinValue for the context value. The provider receives group
        /// before option, the reverse of this method's parameter order, so an all-null call sends
        /// 0, 1, int.MinValue.
        /// </summary>
        public static void EventDelete(int schoolId, int loggedInUserId, int internalId, int? option, int? group, int? contextValue)
        {
            if (internalId <= 0)
                throw new ArgumentException("Event internal id is invalid: " + internalId);

            int optionValue = 1;
            if (option.HasValue)
            {
                optionValue = option.Value;
            }

            int groupValue = 0;
            if (group.HasValue)
            {
                groupValue = group.Value;
            }

            int contextValueInput = int.MinValue;
            if (contextValue.HasValue)
            {
                contextValueInput = contextValue.Value;
            }

            ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(schoolId)).EventDelete(loggedInUserId, internalId, groupValue, optionValue, contextValueInput);

        }

        /// <summary>
        /// Passes the ids straight through to the provider without checking them.
        /// </summary>
        public static void EventRecurrenceDelete(int schoolId, int loggedInUserId, int recurrenceId, int groupId, int contextValue)
        {
            ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(schoolId)).EventRecurrenceDelete(loggedInUserId, recurrenceId, groupId, contextValue);
        }
        
        /// <summary>
        /// Single-group form: pk selects the group, while the group-list, all-user-groups and
        /// group-type filters are left null or false.
        /// </summary>
        public static List<Event> EventItemsViewerSingleGroup(int schoolId, int loggedInUserId, int pk, AssociationEnum association, bool onlyShowPublic, int? year, DateFilterType dateFilterType, int itemCount, bool enforceItemCount)
        {
            return EventItemsViewerList_Internal(schoolId, loggedInUserId, pk, association, null, false, null, onlyShowPublic, year, dateFilterType, itemCount, enforceItemCount);
        }

        /// <summary>
        /// Overload that returns the provider's rows without trimming them to itemCount.
        /// </summary>
        public static List<Event> EventItemsViewerSingleGroup(int schoolId, int loggedInUserId, int pk, AssociationEnum association, bool onlyShowPublic, int? year, DateFilterType dateFilterType, int itemCount)
        {
            return EventItemsViewerSingleGroup(schoolId, loggedInUserId, pk, association, onlyShowPublic, year, dateFilterType, itemCount, false);
        }

        /// <summary>
        /// Multi-group form: groupIds and groupTypes go to the provider as strings, and pk is left
        /// null.
        /// </summary>
        public static List<Event> EventItemsViewerMultipleGroups(int schoolId, int loggedInUserId, string groupIds, AssociationEnum association, bool showAllUserGroups, string groupTypes, bool onlyShowPublic, int? year, DateFilterType dateFilterType, int itemCount, bool enforceItemCount)
        {
            return EventItemsViewerList_Internal(schoolId, loggedInUserId, null, association, groupIds, showAllUserGroups, groupTypes, onlyShowPublic, year, dateFilterType, itemCount, enforceItemCount);
        }

        /// <summary>
        /// Overload that returns the provider's rows without trimming them to itemCount.
        /// </summary>
        public static List<Event> EventItemsViewerMultipleGroups(int schoolId, int loggedInUserId, string groupIds, AssociationEnum association, bool showAllUserGroups, string groupTypes, bool onlyShowPublic, int? year, DateFilterType dateFilterType, int itemCount)
        {
            return EventItemsViewerMultipleGroups(schoolId, loggedInUserId, groupIds, association, showAllUserGroups, groupTypes, onlyShowPublic, year, dateFilterType, itemCount, false);
        }

        /// <summary>
        /// itemCount is sent to the provider, and when enforceItemCount is true it is also applied
        /// here by keeping the first itemCount rows in provider order. For example, 12 rows with
        /// itemCount 5 give rows 0 to 4. Without enforcement, or when no more than itemCount rows
        /// came back, the provider's own list object is returned. With enforcement, a zero or
        /// negative itemCount yields an empty list. dateFilterType reaches the provider as its int
        /// value.
        /// </summary>
        protected static List<Event> EventItemsViewerList_Internal(int schoolId, int loggedInUserId, int? pk, AssociationEnum association, string includeGroups, bool showAllUserGroups, string groupTypes, bool onlyShowPublic, int? year, DateFilterType dateFilterType, int itemCount, bool enforceItemCount)
        {
            List<Event> events = cCBO.FillList<Event>(cSqlDataProvider.Instance(schoolId).EventItemsPageContentViewerList(loggedInUserId, pk, association, includeGroups, showAllUserGroups, groupTypes, onlyShowPublic, year, (int)dateFilterType, itemCount));

            List<Event> list = new List<Event>();
            if (enforceItemCount && events.Count > itemCount)
            {
                for (int i = 0; i < Math.Min(itemCount, events.Count); i++)
                {
                    list.Add(events[i]);
                }

            }
            else
            {
                list = events;
            }
            return list;
        }

        public static List<Event> EventManageGet(int schoolId, int userId, int accessLevel, int groupId,
            int contextLabelId, int contextValue, DateTime? fromDate, DateTime? toDate,
            string title, string desc, string location, string searchAll, string sortBy, bool? sortAsc)
        {

            // A positive context label replaces the caller's groupId with the group looked up for
            // that label, so the groupId argument is ignored in that case.
            if (contextLabelId > 0)
                groupId = EventGroupIDGet(schoolId, contextLabelId);

            return cCBO.FillList<Event>(cSqlDataProvider.Instance(schoolId).EventManageGet(userId, accessLevel, groupId, contextLabelId, contextValue,
                    fromDate, toDate, title, desc, location, searchAll, sortBy, sortAsc));

        }


        public static int EventGroupIDGet(int schoolId, int contextLabelID)
        {
            // Looks up the group through the text provider, passing the label id and the literal
            // "E".
            return ((IDbDataProviderForText)DbProviderFactory.GetDbProvider(schoolId)).TextGroupIDGet(contextLabelID, "E");
        }

        public static Event EventDetailGet(int schoolId, int loggedInUserId, int eventId)
        {
            // Returns the single Event that cCBO.FillType builds from the provider's reader for
            // this id and user.
            IDataReader objIDataReader = ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(schoolId)).EventDetailGet(loggedInUserId, eventId);
            Event textItem = cCBO.FillType<Event>(objIDataReader);
            return textItem;
        }


        // 24Aug2015: Bug Fix 34043 - Calendar Update Edit/Remove Recurrence Not Saved
        public void GetRecurrenceDates(string pattern)
        {
            // Normalizes the dates and wraps the rule in VEVENT and VCALENDAR blocks so that
            // DDay.iCal can parse it.
            pattern = icalTools.FixPattern(pattern);
            using (StringReader sr = new StringReader(pattern))
            {
                // Only the first calendar and its first event are read, so text with no calendar
                // or no event throws at the [0] index.
                DDay.iCal.IICalendar calendar = DDay.iCal.iCalendar.LoadFromStream(sr)[0];
                DDay.iCal.IEvent evt = calendar.Events[0];
                // The window opens one minute before midnight of the start day, so an occurrence
                // at any time that day is included. It closes twenty years later, so a rule
                // without COUNT or UNTIL stops at that horizon.
                System.Collections.Generic.IList<DDay.iCal.Occurrence> colOccurrences = evt.GetOccurrences(evt.Start.Value.Date.AddMinutes(-1), evt.Start.Value.Date.AddYears(20));
                StringBuilder sb = new StringBuilder("");
                // No XML declaration is written, so Recurrence starts directly with the iCal
                // element. CheckCharacters makes invalid XML characters throw instead of being
                // written.
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;
                using (XmlWriter writer = XmlWriter.Create(sb, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("iCal");
                    foreach (DDay.iCal.Occurrence occurence in colOccurrences)
                    {
                        DateTime value = occurence.Period.StartTime.Value;
                        writer.WriteStartElement("iItem");
                        // Start values use the en-US general short format, month/day/year then
                        // hours:minutes with AM or PM, whatever the server culture.
                        writer.WriteAttributeString("sDate", value.ToString("g", new CultureInfo("en-US")));
                        // An end is written only when EndDate's hour is above 0. Its offset from
                        // the occurrence is EndDate's time of day minus StartDate's, in hours.
                        // With StartDate at 9:00 and EndDate at 11:30 the offset is 2.5, so an
                        // occurrence at 9:00 gets an eDate of 11:30 the same day.
                        if (EndDate.TimeOfDay.Hours > 0)
                        {
                            DateTime eDateTime = value.AddHours(EndDate.TimeOfDay.Subtract(StartDate.TimeOfDay).TotalHours);
                            writer.WriteAttributeString("eDate", eDateTime.ToString("g", new CultureInfo("en-US")));
                        }

                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();

                    // Closing flushes everything into sb before it is read into Recurrence.
                    writer.Close();
                }

                Recurrence = sb.ToString();
            }

        }

        /// <summary>
        /// Sends the events XML, the target events group and the mode to the provider unchanged.
        /// </summary>
        public static void ICalEventBulkSave(int schoolId, int loggedInUserId, int eventsGroupId, string eventsXml, int mode)
        {
            ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(schoolId)).ICalEventBulkSave(loggedInUserId, eventsGroupId, eventsXml, mode);
        }

        /// <summary>
        /// Returns the events of x that match none in y under EventComparer. Except is lazy and
        /// runs again each time the result is enumerated. It also drops repeats within x, and it
        /// compares a pair with Equals only after their GetHashCode values agree.
        /// </summary>
        public static IEnumerable<Event> BuildEventList(IEnumerable<Event> x, IEnumerable<Event> y)
        {
            IEnumerable<Event> compiledCalEvents = x.Except(y, new EventComparer());
            return compiledCalEvents;
        }


        /// <summary>
        /// Pairs the attribute names of an event XML element with the names of the Event properties
        /// they carry.
        /// </summary>
        public static cXBO.ElementMap GetICalEventBulkSaveMap()
        {
            cXBO.ElementMap objElementMap = new cXBO.ElementMap("event");
            objElementMap.AttributeColl.Add(new cXBO.AttributeMap("event_id", "EventId"));
            objElementMap.AttributeColl.Add(new cXBO.AttributeMap("date_start", "StartDate"));
            objElementMap.AttributeColl.Add(new cXBO.AttributeMap("date_end", "EndDate"));
            objElementMap.AttributeColl.Add(new cXBO.AttributeMap("title", "Title"));
            objElementMap.AttributeColl.Add(new cXBO.AttributeMap("brief_description", "BriefDescription"));
            objElementMap.AttributeColl.Add(new cXBO.AttributeMap("location", "Location"));

            return objElementMap;
        }

        #region - Save, Delete -
        /// <summary>
        /// Hooks for BaseObj's save and delete. Create goes to EventCreate, update to EventUpdate
        /// and delete to the instance EventDelete, each given the acting user's id.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            return EventCreate(loggedInUserId);
        }
        protected override int UpdateObject(int loggedInUserId)
        {
            return EventUpdate(loggedInUserId);
        }
        protected override int DeleteObject(int loggedInUserId)
        {
            return EventDelete(loggedInUserId);
        }
        #endregion

        /// <summary>
        /// Values reach the provider as ints through the cast in EventItemsViewerList_Internal, so
        /// their numbers must stay as they are.
        /// </summary>
        public enum DateFilterType
        {
            All = 1,
            Current = 2,
            Future = 3,
            Past = 4
        }

        // Members that only Event.cs had (that copy stays out of the build).
        public static List<Event> EventManageGet(int schoolId, int userId, int accessLevel, int groupId,
          int contextLabelId, int contextValue,
            DateTime? fromDate, DateTime? toDate, string title, string desc, string location, string searchAll)
        {
            if (contextLabelId > 0)
            {
                groupId = EventGroupIDGet(schoolId, contextLabelId);
            }

            return cCBO.FillList<Event>(cSqlDataProvider.Instance(schoolId).EventManageGet(userId, accessLevel, groupId,
                contextLabelId, contextValue, fromDate, toDate, title, desc, location, searchAll));
        }
    }

    /// <summary>
    /// Equality that BuildEventList uses to spot imported events that already exist.
    /// </summary>
    class EventComparer : IEqualityComparer<Event>
    {
        // Check title, dates, descriptions and location
        public bool Equals(Event x, Event y)
        {
            bool result = false;
            bool t = false;
            bool s = false;
            bool e = false;
            bool b = false;
            bool l = false;
            bool r = false;



            //Check whether the compared objects reference the same data.
            if (Object.ReferenceEquals(x, y))
                return true;

            //Check whether any of the compared objects is null.
            if (Object.ReferenceEquals(x, null) || Object.ReferenceEquals(y, null))
                return false;

            // Title, StartDate and EndDate must match exactly. Description, BriefDescription and
            // Location match when both sides are null or empty, when both are non-empty, or when
            // the texts are equal. Location "Gym" against "Library" therefore matches, while "Gym"
            // against null does not.
            t = x.Title == y.Title;
            s = x.StartDate == y.StartDate;
            e = x.EndDate == y.EndDate;
            b = (String.IsNullOrEmpty(x.Description) == String.IsNullOrEmpty(y.Description)) || x.Description == y.Description;
            l = (String.IsNullOrEmpty(x.BriefDescription) == String.IsNullOrEmpty(y.BriefDescription)) || x.BriefDescription == y.BriefDescription;
            r = (String.IsNullOrEmpty(x.Location) == String.IsNullOrEmpty(y.Location)) || x.Location == y.Location;
            result = t && s && e && b && l && r;

            return result;
        }

        /// <summary>
        /// Combines by XOR the hashes of Title, StartDate, EndDate, BriefDescription and Location.
        /// Null or empty text contributes 0, and Description is not part of the hash.
        /// </summary>
        public int GetHashCode(Event evt)
        {
            //Check whether the object is null
            if (Object.ReferenceEquals(evt, null)) return 0;

            //Get hash code for the Title field if it is not null.
            int hashEventTitle = evt.Title == null ? 0 : evt.Title.GetHashCode();

            //Get hash codes for the date, description and location fields.
            int hashEventStartDateYear = evt.StartDate.GetHashCode();
            int hashEventEndDateYear = evt.EndDate.GetHashCode();
            int hashEventDescriptionInd = String.IsNullOrEmpty(evt.BriefDescription) ? 0 : evt.BriefDescription.GetHashCode();
            int hashEventLocationInd = String.IsNullOrEmpty(evt.Location) ? 0 : evt.Location.GetHashCode();

            //Calculate the hash code for the event.
            return hashEventTitle ^ hashEventStartDateYear ^ hashEventEndDateYear ^ hashEventDescriptionInd ^ hashEventLocationInd;
        }
    }


    /// <summary>
    /// Helpers that reshape a recurrence rule into iCalendar text that DDay.iCal can load.
    /// </summary>
    public class icalTools
    {
        /// <summary>
        /// This format is 15 characters long, the same length that FixDateString keeps.
        /// </summary>
        public const string iCalDateFormat = @"yyyyMMddTHHmmss";
        /// <summary>
        /// Captures the value after "DTSTART:" up to the first whitespace. A DTSTART line with
        /// parameters, such as TZID, has a semicolon instead of the colon and is not matched.
        /// </summary>
        public const string StartDateRegExPattern = @"DTSTART:([^\s\r\n]*)";
        /// <summary>
        /// Captures the UNTIL value up to the first Z, so the Z itself stays in place after the
        /// replacement.
        /// </summary>
        public const string UntilRegExPattern = @";UNTIL=([^Z]*)";

        public static string FixPattern(string rPattern)
        {
            Regex regEx = new Regex(StartDateRegExPattern, RegexOptions.IgnoreCase);
            Match myMatch = regEx.Match(rPattern);
            if (myMatch.Success)
            {
                // A value in yyyyMMddTHHmmss form followed by more characters is cut back to its
                // first 15 characters.
                string fixDate = FixDateString(myMatch.Groups[1].Value);
                rPattern = regEx.Replace(rPattern, "DTSTART:" + fixDate);
            }


            regEx = new Regex(UntilRegExPattern, RegexOptions.IgnoreCase);
            myMatch = regEx.Match(rPattern);
            if (myMatch.Success)
            {
                string fixDate = FixDateString(myMatch.Groups[1].Value);
                rPattern = regEx.Replace(rPattern, ";UNTIL=" + fixDate);
            }




            // A bare rule, such as DTSTART and RRULE lines, ends up as BEGIN:VCALENDAR,
            // BEGIN:VEVENT, the rule, END:VEVENT, END:VCALENDAR, joined with Environment.NewLine.
            // These StartsWith checks are case-sensitive.
            if (!rPattern.StartsWith("BEGIN:VEVENT"))
                rPattern = string.Format(@"{0}{1}{2}{1}{3}", "BEGIN:VEVENT", Environment.NewLine, rPattern, "END:VEVENT");

            if (!rPattern.StartsWith("BEGIN:VCALENDAR"))
                rPattern = string.Format(@"{0}{1}{2}{1}{3}", "BEGIN:VCALENDAR", Environment.NewLine, rPattern, "END:VCALENDAR");

            return rPattern;
        }
        /// <summary>
        /// Keeps the first 15 characters of a date-time, the length of iCalDateFormat. A date
        /// without a time (yyyyMMdd) has nothing to cut and is kept as it is.
        /// </summary>
        public static string FixDateString(string input)
        {
            return input.Length > 8 && input[8] == 'T' ? input.Substring(0, 15) : input;
        }

    }


}
