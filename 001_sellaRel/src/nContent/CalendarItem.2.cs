/*
 * Represents one calendar event whose properties are filled from data-reader columns named by the
 * DALColumn attributes, and loads lists of such events. CalendarItemGet logs the read and gets a
 * reader from the school's provider. It wraps that reader in CalendarItemPublishedFieldsEnforcer,
 * which can withhold private group columns and an out-of-window registration id, then fills the
 * items and stamps each with the school id. CalendarItemRangeGet first merges adjacent rows
 * sharing an Id into one item carrying a GroupList. It then emits one shallow clone per day each
 * item spans, flagging only the final clone as last_item. Opponents live in one array of at least
 * ten slots, reached both as a list and as flat one-based opponent_nameN/opponent_idN properties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using sellaRel.nAthletics;
using sellaRel.nBlExceptions;
using sellaRel.nTools;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum.cEnum;

namespace sellaRel.nContent {
    [DataContract(Namespace = "")]
    public class CalendarItem:BaseObj {
        bool _has_more = false;
        bool _last_item = false;
        /// <summary>
        /// The AssociationId getter treats -2 here as a value to replace from the first entry of
        /// GroupList.
        /// </summary>
        AssociationEnum _associationId;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        bool _registrationPublished = false;
        /// <summary>
        /// GroupList starts empty rather than null, so the AssociationId getter and
        /// CombineDupRowsIntoLists can read Count and add entries without a null check.
        /// </summary>
        public CalendarItem(){
            GroupList = new List<EventCategory>();
        }

     [DataMember][DALColumn("event_date_start")]
     public DateTime StartDate { get; set; }
     [DataMember][DALColumn("event_date_finish")]
     public DateTime EndDate { get; set; }

        /// <summary>
        /// Stays null until StartTime is assigned, and the getter falls back to StartDate
        /// meanwhile. For example, an item whose start_time was never set reports StartTime equal
        /// to StartDate.
        /// </summary>
        DateTime? _startTime = null;
        [DataMember][DALColumn("start_time")]
     public DateTime StartTime { 
            get { return _startTime.HasValue ? _startTime.Value : StartDate; }
            set { _startTime = value; }
        }
        /// <summary>
        /// Same fallback as _startTime: EndTime returns EndDate until a value is assigned.
        /// </summary>
        DateTime? _endTime = null;
     [DataMember][DALColumn("end_time")]
        public DateTime EndTime {
            get { return _endTime.HasValue ? _endTime.Value : EndDate; }
            set { _endTime = value; }
        }
     [DataMember][DALColumn("brief_description")]
     public string BriefDescription { get; set; }
     [DataMember][DALColumn("title")]
     public string Title { get; set; }
     [DataMember][DALColumn("location")]
     public string Location { get; set; }
     [DataMember][DALColumn("description")]
     public string LongDescription { get; set; }
     [DataMember][DALColumn("signup_email")]
     public string SignupEmail { get; set; }
     [DataMember][DALColumn("email_display_name")]
     public string EmailDisplayName { get; set; }
     [DataMember][DALColumn("h")]
     public int Hour { get; set; }
     [DataMember][DALColumn("m")]
     public int Minute { get; set; }
     [DataMember][DALColumn("id")]
     public int Id { get; set; }
     [DataMember][DALColumn("groupname")]
     public string GroupName { get; set; }
     [DataMember][DALColumn("publish_group_to_user")]
     public bool PublishGroupToUser { get; set; }
     [DataMember][DALColumn("lead_section_id")]
     public int LeadSectionId { get; set; }
     [DALColumn("allow_edit")]
     public bool AllowEdit { get; set; }
     /// <summary>
     /// Filled by CombineDupRowsIntoLists with one EventCategory per distinct association and group
     /// pair found among rows sharing this item's Id.
     /// </summary>
     [WebApiNotExposed]
     public List<EventCategory> GroupList { get; set; }

     /// <summary>
     /// When the stored value is -2 and at least one group is known, the getter adopts the first
     /// group's association_id and stores it. Later reads then return it directly, and with no
     /// groups the -2 is returned unchanged.
     /// </summary>
     [DataMember][WebApiNotExposed][DALColumn("association_id")]
     public AssociationEnum AssociationId {
         get {
             if ((int)_associationId == -2 && GroupList.Count > 0) {
                 _associationId = GroupList[0].association_id;
             }
             return _associationId;
         }
         set {
             _associationId = value;
         }
     }

     [DataMember][DALColumn("registration_id")]
     public int? RegistrationId { get; set; }
     [DataMember][DALColumn("reg_publish_date")]
     public DateTime RegPublishDate { get; set; }
     [DataMember][DALColumn("reg_expire_date")]
     public DateTime RegExpireDate { get; set; }
        /// <summary>
        /// True only when RegistrationId is positive and today falls within the publish and expire
        /// dates inclusive, compared by date only. A bound still at DateTime.MinValue is replaced
        /// by today, so it never excludes today.
        /// </summary>
        [DataMember]
        public bool RegistrationPublished {
            get {
                // Example: RegPublishDate unset and RegExpireDate yesterday gives publish today
                // and expire yesterday, so the range check fails and the result is false.
                DateTime regPublishDate = this.RegPublishDate > DateTime.MinValue ? this.RegPublishDate : DateTime.Now.Date;
                DateTime regExpireDate = this.RegExpireDate > DateTime.MinValue ? this.RegExpireDate : DateTime.Now.Date;
                return (this.RegistrationId.HasValue && this.RegistrationId.Value > 0
                    && DateTime.Now.Date >= regPublishDate.Date && DateTime.Now.Date <= regExpireDate.Date);
            }
            set {
                this._registrationPublished = value;
            }
        }

        /// <summary>
        /// Slots 0 to 9 back the flat opponent properties, and an empty slot is null.
        /// </summary>
        OpponentScore[] _opponents = new OpponentScore[10];

        /// <summary>
        /// The getter returns a fresh list of every slot, nulls included, so its Count is the array
        /// length. The setter reallocates to at least ten slots and copies the list in. For
        /// example, 3 opponents leave slots 3 to 9 null, while 12 give a 12-slot array. A null list
        /// throws when Count is read.
        /// </summary>
        [DataMember]
        public List<OpponentScore> Opponents {
            get { return _opponents.ToList(); }
            set { _opponents = new OpponentScore[Math.Max(10, value.Count)]; value.CopyTo(_opponents); }
        }


        /// <summary>
        /// Reports an empty slot as an empty string, not null.
        /// </summary>
        private string GetOppName(int index) {
            if (_opponents[index] == null) return "";
            return _opponents[index].Name;
        }

        /// <summary>
        /// An empty or null name clears the whole slot, so that opponent's Id, WinLoss and Score go
        /// too. Otherwise the slot is created on demand and only Name changes.
        /// </summary>
        private void SetOppName(int index, string value) {
            if (string.IsNullOrEmpty(value)) {
                _opponents[index] = null;
            } else {
                if (_opponents[index] == null) {
                    _opponents[index] = new OpponentScore();
                }
                _opponents[index].Name = value;
            }
        }

        /// <summary>
        /// Returns null for an empty slot, matching the null that SetOppId uses to clear it.
        /// </summary>
        private int? GetOppId(int index) {
            if (_opponents[index] == null) return null;
            return _opponents[index].Id;
        }

        /// <summary>
        /// A null id clears the whole slot, name included. For example, setting opponent_name1 to
        /// "A" then opponent_id1 to null leaves opponent_name1 reading "".
        /// </summary>
        private void SetOppId(int index, int? value) {
            if (value == null) {
                _opponents[index] = null;
            } else {
                if (_opponents[index] == null) {
                    _opponents[index] = new OpponentScore();
                }
                _opponents[index].Id = value.Value;
            }
        }

        private string GetOppWinLoss(int index) {
            if (_opponents[index] == null) return "";
            return _opponents[index].WinLoss;
        }

        /// <summary>
        /// Unlike names and ids, an empty value never clears the slot. It only avoids creating one,
        /// and an existing opponent gets the empty value written over its WinLoss.
        /// </summary>
        private void SetOppWinLoss(int index, string value) {
            if (string.IsNullOrEmpty(value) && _opponents[index] == null) {
                return; // nothing to do
            }

            if (_opponents[index] == null) {
                _opponents[index] = new OpponentScore();
            }
            _opponents[index].WinLoss = value;
        }

        private string GetOppScore(int index) {
            if (_opponents[index] == null) return "";
            return _opponents[index].Score;
        }

        /// <summary>
        /// Same rule as SetOppWinLoss: an empty score on an existing opponent overwrites Score but
        /// keeps the opponent.
        /// </summary>
        private void SetOppScore(int index, string value) {
            if (string.IsNullOrEmpty(value) && _opponents[index] == null) {
                return; // nothing to do
            }

            if (_opponents[index] == null) {
                _opponents[index] = new OpponentScore();
            }
            _opponents[index].Score = value;
        }
        
     /// <summary>
     /// Each opponent_nameN and opponent_idN pair addresses slot N-1, and the order of assignment
     /// matters. Setting opponent_id1 to 5 and then opponent_name1 to "" empties slot 0, so
     /// opponent_id1 then reads null.
     /// </summary>
     [WebApiNotExposed]
     public string opponent_name1 {
         get { return GetOppName(0); }
         set { SetOppName(0, value); }
     }
     [WebApiNotExposed]
     public int? opponent_id1 {
         get { return GetOppId(0); }
         set { SetOppId(0, value); }
     }
     [WebApiNotExposed]
     public string opponent_name2{
         get { return GetOppName(1); }
         set { SetOppName(1, value); }
     }
     [WebApiNotExposed]
     public int? opponent_id2 {
         get { return GetOppId(1); }
         set { SetOppId(1, value); }
     }
     [WebApiNotExposed]
     public string opponent_name3 {
         get { return GetOppName(2); }
         set { SetOppName(2, value); }
     }
     [WebApiNotExposed]
     public int? opponent_id3 {
         get { return GetOppId(2); }
         set { SetOppId(2, value); }
     }
     [WebApiNotExposed]
     public string opponent_name4 {
         get { return GetOppName(3); }
         set { SetOppName(3, value);}
     }
     [WebApiNotExposed]
     public int? opponent_id4 {
         get { return GetOppId(3); }
         set { SetOppId(3, value);}
     }
     [WebApiNotExposed]
     public int? opponent_id5 {
         get { return GetOppId(4); }
         set { SetOppId(4, value); }
     }
     [WebApiNotExposed]
     public string opponent_name5 {
         get { return GetOppName(4); }
         set { SetOppName(4, value);}
     }
     [WebApiNotExposed]
     public string opponent_name6 {
         get { return GetOppName(5); }
         set { SetOppName(5, value);}
     }
     [WebApiNotExposed]
     public int? opponent_id6 {
         get { return GetOppId(5); }
         set { SetOppId(5, value); }
     }
     [WebApiNotExposed]
     public string opponent_name7 {
         get { return GetOppName(6); }
         set { SetOppName(6, value);}
     }
     [WebApiNotExposed]
     public int? opponent_id7 {
         get { return GetOppId(6); }
         set { SetOppId(6, value); }
     }
     [WebApiNotExposed]
     public string opponent_name8 {
         get { return GetOppName(7); }
         set { SetOppName(7, value);}
     }
     [WebApiNotExposed]
     public int? opponent_id8 {
         get { return GetOppId(7); }
         set { SetOppId(7, value); }
     }
     [WebApiNotExposed]
     public string opponent_name9 {
         get { return GetOppName(8); }
         set { SetOppName(8, value);}
     }
     [WebApiNotExposed]
     public int? opponent_id9 {
         get { return GetOppId(8); }
         set { SetOppId(8, value); }
     }
     [WebApiNotExposed]
     public string opponent_name10 {
         get { return GetOppName(9); }
         set { SetOppName(9, value);}
     }
     [WebApiNotExposed]
     public int? opponent_id10 {
         get { return GetOppId(9); }
         set { SetOppId(9, value); }
     }
     [DataMember][DALColumn("homeaway")]
     public string HomeAway { get; set; }
     [DataMember][DALColumn("cancelled_ind")]
     public bool Canceled { get; set; }
     [DataMember][DALColumn("scrimmage")]
     public bool Scrimmage { get; set; }
     [DataMember][DALColumn("rescheduled_ind")]
     public bool Rescheduled { get; set; }
     [DALColumn("playoff_ind")]
     public bool Playoff { get; set; }
     [DALColumn("tournament_ind")]
     public bool Tournament { get; set; }
     [DALColumn("invitational_ind")]
     public bool Invitational { get; set; }
     [DataMember][DALColumn("image_icon")]
     public string Icon { get; set; }
     [DataMember][DALColumn("primary_key")]
     public int GroupId { get; set; }
     [DataMember]
     public string SampleImageUrl { get; set; }
        /// <summary>
        /// SampleImageUrl wins when present; with no Icon the result is empty. Otherwise the path
        /// is the calendar folder under the school id plus the icon name, prefixed by SchoolUrl
        /// when that is set. Example: school_id 12, Icon "a.png" and no SchoolUrl give
        /// "/ftpimages/12/calendar/a.png".
        /// </summary>
        [DataMember]
     public string IconUrl {
            get {
                if (!String.IsNullOrEmpty(this.SampleImageUrl)) {
                    return this.SampleImageUrl;
                } else if (String.IsNullOrEmpty(this.Icon)) {
                    return "";
                } else {
                    var folder = "/ftpimages/" + this.school_id.ToString() + "/calendar/";
                    var iconUrl = folder + this.Icon;
                    if (String.IsNullOrEmpty(this.SchoolUrl)) {
                        return iconUrl;
                    } else {
                        return this.SchoolUrl + iconUrl;
                    }
                }
            }
            
        }
        public string SchoolUrl { get; set; }
        [DataMember]
        public string StartDateDisplay {
            get {
                return this.StartDate.ToShortDateString();
            }
        }

        [DataMember]
        public string EndDateDisplay {
            get {
                return this.EndDate.ToShortDateString();
            }
        }

        /// <summary>
        /// Built from StartDate, not StartTime, and left empty whenever the hour is 0. So an event
        /// at 00:30 shows no time, while one at 09:00 shows the short time string.
        /// </summary>
        [DataMember]
        public string StartTimeDisplay {
            get {
                string tmp = String.Empty;
                if (this.StartDate.Hour > 0)
                    tmp = this.StartDate.ToShortTimeString();
                return tmp;
            }
        }

        /// <summary>
        /// Same rule as StartTimeDisplay, applied to EndDate.
        /// </summary>
        [DataMember]
        public string EndTimeDisplay {
            get {
                string tmp = String.Empty;
                if (this.EndDate.Hour > 0)
                    tmp = this.EndDate.ToShortTimeString();
                return tmp;
            }
        }

        /// <summary>
        /// Set on each per-day clone by CalendarItemRangeGet; items from CalendarItemGet keep the
        /// default value.
        /// </summary>
        [DataMember]
        public DateTime CalendarDate { get; set; }

        [DataMember]
        public string CalendarMonthDisplay {
            get {
                return this.CalendarDate.ToString("MMM");
            }
        }

        [DataMember]
        public int CalendarDay {
            get {
                return this.CalendarDate.Day;
            }
        }

        /// <summary>
        /// Excluded from both the database mapping and the web API by its attributes.
        /// </summary>
        [WebApiNotExposed][DBNotExposed]
        public bool has_more {
            get { return _has_more; } set { _has_more = value; }
        }
        /// <summary>
        /// Serialized under the name LastItem. CombineDupRowsIntoLists and CalendarItemRangeGet
        /// each set it on the final item of their own output.
        /// </summary>
        [DataMember(Name="LastItem")][DBNotExposed]
        public bool last_item {
            get { return _last_item; } set { _last_item = value; }
        }
     [DataMember][DALColumn("offering_id")]
     public int OfferingId {get;set;}

     [DataMember][DALColumn("show_details")]
     public bool ShowDetails { get;set;}
     [DataMember][DALColumn("show_directions")]
     public bool ShowDirections{get;set;}
     [DataMember][DALColumn("show_transportation")]
     public bool ShowTransportation { get;set;}
     [DataMember][DALColumn("location_id")]
     public int? LocationId { get;set;}
     [DataMember][DALColumn("room_id")]
     public int? RoomId{get;set;}
     [DataMember][DALColumn("practice_ind")]
     public bool PracticeInd{get;set;}
     [DataMember][DALColumn("schedule_id")]
     public int ScheduleId{get;set;}

     /// <summary>
     /// The read is logged before the provider is queried. The raw reader is passed through the
     /// field enforcer before filling, and school_id is assigned afterwards so IconUrl can build
     /// the school's folder from it.
     /// </summary>
     public static List<CalendarItem> CalendarItemGet(int schoolId, int loggedInUserId, int presetId, DateTime sDate, DateTime eDate, string customFilter, bool showAthleticSchedule, bool showAthleticPractice) {
         cLogger.LogBLAction(schoolId, loggedInUserId, "CalendarItemGet", ActionType.Read);
         IDataReader rdr = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).EventsGet(loggedInUserId, presetId, sDate, eDate, customFilter, showAthleticSchedule, showAthleticPractice);
         IDataReader customRdr = new CalendarItemPublishedFieldsEnforcer(rdr);
         cList<CalendarItem> calendarItemList = cCBO.FillList<CalendarItem>(customRdr);
         foreach (var calendarItem in calendarItemList) {
             calendarItem.school_id = schoolId;
         }
         return calendarItemList;
     }
        /// <summary>
        /// Shows athletic schedules and hides athletic practices.
        /// </summary>
        public static List<CalendarItem> CalendarItemGet(int schoolId, int loggedInUserId, int presetId, DateTime sDate, DateTime eDate, string customFilter) {
            return CalendarItemGet(schoolId, loggedInUserId, presetId, sDate, eDate, customFilter, true, false);
        }

        /// <summary>
        /// Expands events into one entry per calendar day between sDate and eDate. It relies on
        /// CalendarItemGet for filtering and on CombineDupRowsIntoLists to fold group rows together
        /// first.
        /// </summary>
        public static List<CalendarItem> CalendarItemRangeGet(int schoolId, int loggedInUserId, int presetId, DateTime sDate, DateTime eDate, string customFilter, bool showAthleticSchedule, bool showAthleticPractice) {
            cLogger.LogBLAction(schoolId, loggedInUserId, "CalendarItemRangeGet", ActionType.Read);
            var calList = CalendarItemGet(schoolId, loggedInUserId, presetId, sDate, eDate, customFilter, showAthleticSchedule, showAthleticPractice);
            var finalList = CombineDupRowsIntoLists(schoolId, calList);
            var resultList = new List<CalendarItem>();

            // Times are dropped before subtracting, and the loop below runs inclusively. Example:
            // from day 1 to day 3 gives numDays 2, so days 1, 2 and 3 are visited. An eDate before
            // sDate makes numDays negative, and the result is an empty list.
            var numDays = (eDate.Date - sDate.Date).Days;

            for (int i = 0; i <= numDays; i++) {
                var calDate = sDate.Date.AddDays(i);
                // An event appears on every day from its start date through its end date, ignoring
                // time of day.
                var itemsForThisDate = finalList.FindAll(evt => evt.StartDate.Date <= calDate && evt.EndDate.Date >= calDate);
                foreach (var eventToAdd in itemsForThisDate) {
                    // MemberwiseClone is shallow, so every clone of an event shares the same
                    // GroupList and opponent array. A change to one day's groups or opponents
                    // shows on all of them.
                    var evt = (CalendarItem)eventToAdd.MemberwiseClone();
                    evt.CalendarDate = calDate;
                    // The source item may carry last_item from CombineDupRowsIntoLists, and the
                    // clone would copy it.
                    evt.last_item = false;
                    resultList.Add(evt);
                }
            }
            // Only the final entry, across all days, is flagged.
            if (resultList.Count > 0) resultList[resultList.Count - 1].last_item = true;
            return resultList;
       }

        /// <summary>
        /// Returns null for a null or empty filter list. Otherwise it returns a CSV that always
        /// starts with "-1_-1", followed by each entry, which must be two integers joined by an
        /// underscore or a cBLException with InvalidArgument is thrown. Example: ["3_17"] with
        /// presetId 0 gives "-1_-1,3_17".
        /// </summary>
        private static string ConvertCustomFilterToCsv(int schoolId, int loggedInUserId, List<string> customFilter, int presetId) {
            string customFilterCsv = null;
            if (customFilter != null && customFilter.Count > 0) {
                var csv = new StringBuilder();
                // first make sure custom filters are formatted OK
                var customFilterAssociationId = "-1"; // initialize to athletics
                var customFilterGroupId = "-1"; // initialize to athletics
                csv.Append(customFilterAssociationId);
                csv.Append("_");
                csv.Append(customFilterGroupId);
                // Serves only as the out target for TryParse; the parsed values are discarded.
                var groupIdStart = 0;
                foreach (var customFilterItem in customFilter) {
                    var groupIdDashPosition = customFilterItem.IndexOf("_");
                    if (groupIdDashPosition < 0 ||
                        !Int32.TryParse(customFilterItem.Substring(0, groupIdDashPosition), out groupIdStart) ||
                        groupIdDashPosition > customFilterItem.Length ||
                        !Int32.TryParse(customFilterItem.Substring(groupIdDashPosition + 1), out groupIdStart)) {
                        throw new cBLException("Category ID: " + customFilterItem, ExceptionCode.InvalidArgument);
                    }
                    csv.Append(",");
                    csv.Append(customFilterItem);
                }
                // For a preset, categories that do not allow filtering and are not already listed
                // are appended by their category_id.
                if (presetId > 0) {
                    // also add in any 'private groups' that may not exist in 'non-private' presets
                    var eventCategoryList = EventCategory.EventCategoryGet(schoolId, loggedInUserId, presetId);
                    foreach (var cat in eventCategoryList) {
                        var customFilterId = cat.category_id;
                        if (!cat.allow_filter && !customFilter.Contains(customFilterId)) {
                            csv.Append(",");
                            csv.Append(customFilterId);
                        }
                    }
                }
                customFilterCsv = csv.ToString();
            }
            return customFilterCsv;
        }

        /// <summary>
        /// Merges only adjacent rows with the same Id; the -1 sentinel makes the first row start a
        /// new item. A repeated Id that is not adjacent produces a second item. Each row
        /// contributes its association and group to the kept item's GroupList unless that pair is
        /// already there.
        /// </summary>
        private static List<CalendarItem> CombineDupRowsIntoLists(int schoolId, List<CalendarItem> calendarItemList) {
            var finalList = new List<CalendarItem>();
            var currentCalItem = new CalendarItem();
            currentCalItem.Id = -1;
            foreach (var calItem in calendarItemList) {
                calItem.school_id = schoolId;
                // Later rows are discarded once their group is recorded, so only the first row's
                // other fields survive.
                if (calItem.Id == currentCalItem.Id) {
                    if (!ContainsGroup(currentCalItem.GroupList, calItem.AssociationId, calItem.GroupId)) {
                        currentCalItem.GroupList.Add(new EventCategory() { association_id = calItem.AssociationId, group_id = calItem.GroupId, group_name = calItem.GroupName, publish_group_link=calItem.PublishGroupToUser, allow_edit=calItem.AllowEdit});
                    }
                } else {
                    finalList.Add(calItem);
                    currentCalItem = calItem;
                    if (!ContainsGroup(currentCalItem.GroupList, calItem.AssociationId, calItem.GroupId)) {
                        currentCalItem.GroupList.Add(new EventCategory() { association_id = calItem.AssociationId, group_id = calItem.GroupId, group_name = calItem.GroupName, publish_group_link = calItem.PublishGroupToUser, allow_edit = calItem.AllowEdit });
                    }
                }
            }
            // On an empty input this flags the sentinel item, which is not returned.
            currentCalItem.last_item = true;
            return finalList;
        }

        /// <summary>
        /// A match needs both association_id and group_id to be equal; a linear scan is used.
        /// </summary>
        private static bool ContainsGroup(List<EventCategory> groupList, AssociationEnum associationId, int groupId) {
            foreach (var group in groupList) {
                if (group.association_id == associationId && group.group_id == groupId) {
                    return true;
                }
            }
            return false;
        }

     /// <summary>
     /// Decides column by column what the filler may read. All fields pass while the reader is not
     /// really open. primary_key and publish_group_to_user are withheld when CheckFieldIsPrivate
     /// reports them private. A positive registration_id is withheld when the current time falls
     /// outside the reg_publish_date to reg_expire_date range per IsDateInDateRange.
     /// </summary>
     public class CalendarItemPublishedFieldsEnforcer:PublishedFieldsDataReader {
         public CalendarItemPublishedFieldsEnforcer(IDataReader dataReader):base(dataReader){}
         protected override bool IsFieldAllowed(string name) {
             if (!_drIsReallyOpen) {
                 return true;
             }
             if (CheckFieldIsPrivate(name, "primary_key", "publish_group_to_user")){
                 return false;
             }
             if (StringUtility.CaseInsensitiveMatch(name, "registration_id")) {
                 // Checks both the value and the column's DBNull state before converting, so only
                 // a non-null positive id triggers the date check.
                 if (!cNull.IsNull(_dr["registration_id"]) &&
                     !_dr.IsDBNull(fieldIdx("registration_id")) &&
                     Convert.ToInt32(_dr["registration_id"]) > 0) {
                     if (!IsDateInDateRange(DateTime.Now, "reg_publish_date", "reg_expire_date")) {
                         return false;
                     }
                 }
             }
             return true;
         }

         /// <summary>
         /// Every row is accepted; filtering here is by field only.
         /// </summary>
         protected override bool isRecordAllowed() {
             return true;
         }
     }
    }
}
