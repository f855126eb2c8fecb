/*
 * Turns event rows from the school's database provider into CalendarItem objects and, for range
 * views, into one copy per calendar date. CalendarItemGet reads the provider's events through
 * CalendarItemPublishedFieldsEnforcer, which withholds registration_id on rows outside their
 * publish window, then fills the items and stamps each with the school id. CalendarItemRangeGet
 * merges consecutive rows that share an Id into a single item whose GroupList collects each
 * distinct association and group pair. It then clones each merged item onto every date from sDate
 * to eDate that the event covers. Opponents live in a fixed ten-slot array, which both the
 * Opponents list and the flat opponent_nameN and opponent_idN columns read and write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using sellaRel.nAthletics;
using quateBex;
using clEnum;
using cString = sellaRel.nTools.StringUtility;

// ReSharper disable once CheckNamespace

namespace sellaRel.nContent {
    #region Calendar Event

    /// <summary>
    /// Represents a single item on the calendar (a single class schedule or event).
    /// </summary>
    /// <remarks>
    /// Duplicate events (a single event with multiple linked groups or audiences) constitute a special case that our 
    /// DB object does not yet handle very gracefully.
    /// Currently, as far as I know, duplicates will always int the same date range and agree on event details.
    /// The only thing that varies is the linked group and/or linked audience.
    /// It's theoretically possible that the events could vary in more respects, but we're not going to worry about that yet.
    /// </remarks>
    [System.Runtime.Serialization.DataContract(Namespace = "")]
    public class CalendarItem : BaseObj {
        #region Variables

        /// <summary>
        /// Backing field for has_more; nothing in this class assigns it except the property setter.
        /// </summary>
        private bool _has_more = false;

        /// <summary>
        /// Backing field for last_item; CombineDupRowsIntoLists sets it to true on the final merged
        /// event only.
        /// </summary>
        private bool _last_item = false;

        /// <summary>
        /// Stays NotSet until it is assigned, or until the AssociationId getter copies it from the
        /// first GroupList entry.
        /// </summary>
        private cEnum.AssociationEnum _associationId;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _registrationPublished = false; // Required for backwards compatibility on constructors

        /// <summary>
        /// Null until a time is assigned; while null, the StartTime and EndTime getters fall back
        /// to StartDate and EndDate.
        /// </summary>
        private DateTime? _startTime;
        private DateTime? _endTime;

        /// <summary>
        /// Ten opponent slots, indexed 0 to 9 by opponent_name1..10 and opponent_id1..10; a null
        /// slot means there is no opponent in that position.
        /// </summary>
        private OpponentScore[] _opponents = new OpponentScore[10];

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarItem" /> class.
        /// </summary>
        public CalendarItem() {
            // Created up front so the AssociationId getter and CombineDupRowsIntoLists can read
            // Count and call Add without a null check.
            GroupList = new List<EventCategory>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the beginning date of the event.
        /// </summary>
        /// <value>Event start date.</value>
        [System.Runtime.Serialization.DataMember]
        [quateBex.DALColumn("event_date_start")]
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Gets or sets the ending date of the event.
        /// </summary>
        /// <value>Event end date.</value>
        [quateBex.DALColumn("event_date_finish")]
        [System.Runtime.Serialization.DataMember]
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Gets or sets the starting time of the event.
        /// </summary>
        /// <value>Event start time.</value>
        [quateBex.DALColumn("start_time")]
        [System.Runtime.Serialization.DataMember]
        public DateTime StartTime {
            get {
                // With no assigned time, StartDate is returned unchanged as the start time.
                return _startTime ?? (StartDate);
            }
            set {
                // Once assigned, the stored value wins even if it equals StartDate, so later
                // changes to StartDate no longer show through StartTime.
                _startTime = value;
            }
        }

        /// <summary>
        /// Gets or sets the ending time of the event.
        /// </summary>
        /// <value>Event end time.</value>
        [System.Runtime.Serialization.DataMember]
        [quateBex.DALColumn("end_time")]
        public DateTime EndTime {
            get {
                // Same fallback as StartTime: with no assigned time, EndDate is returned
                // unchanged.
                return _endTime ?? (EndDate);
            }
            set {
                _endTime = value;
            }
        }

        /// <summary>
        /// Gets or sets the brief event description.
        /// </summary>
        /// <value>Brief description of the event.</value>
        [System.Runtime.Serialization.DataMember]
        [quateBex.DALColumn("brief_description")]
        public string BriefDescription { get; set; }

        /// <summary>
        /// Gets or sets the title of the event.
        /// </summary>
        /// <value>Title of the event.</value>
        [quateBex.DALColumn("title")]
        [System.Runtime.Serialization.DataMember]
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the event location.
        /// </summary>
        /// <value>Event location.</value>
        [System.Runtime.Serialization.DataMember]
        [quateBex.DALColumn("location")]
        public string Location { get; set; }

        /// <summary>
        /// Gets or sets the long event description.
        /// </summary>
        /// <value>Long description of event.</value>
        [quateBex.DALColumn("description")]
        [System.Runtime.Serialization.DataMember]
        public string LongDescription { get; set; }

        /// <summary>
        /// Gets or sets the signup e-mail address.
        /// </summary>
        /// <value>Signup e-mail address.</value>
        [quateBex.DALColumn("signup_email")]
        [System.Runtime.Serialization.DataMember]
        public string SignupEmail { get; set; }

        /// <summary>
        /// Gets or sets the display name accompanying the signup e-mail address.
        /// </summary>
        /// <value>Signup e-mail address.</value>
        [quateBex.DALColumn("email_display_name")]
        [System.Runtime.Serialization.DataMember]
        public string EmailDisplayName { get; set; }

        /// <summary>
        /// Gets or sets the hour for reminders.
        /// </summary>
        /// <value>The hour.</value>
        [quateBex.DALColumn("h")]
        [System.Runtime.Serialization.DataMember]
        public int Hour { get; set; }

        /// <summary>
        /// Gets or sets the minute for reminders.
        /// </summary>
        /// <value>The minute.</value>
        [quateBex.DALColumn("m")]
        [System.Runtime.Serialization.DataMember]
        public int Minute { get; set; }

        /// <summary>
        /// Gets or sets the ID of this calendar event.
        /// </summary>
        /// <value>The calendar event ID.</value>
        [quateBex.DALColumn("id")]
        [System.Runtime.Serialization.DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the name of a group that is associated with this event.
        /// </summary>
        /// <value>The group name.</value>
        [quateBex.DALColumn("groupname")]
        [System.Runtime.Serialization.DataMember]
        public string GroupName { get; set; }

        /// <summary>
        /// Gets or sets the if this event is associated with a group that the current user can view, and if that 
        /// group is also associated with the public website, determines whether a link to that group is displayed
        /// on the public schedule site.
        /// </summary>
        /// <value><c>true</c> if [publish group to user]; otherwise, <c>false</c>.</value>
        [System.Runtime.Serialization.DataMember]
        [quateBex.DALColumn("publish_group_to_user")]
        public bool PublishGroupToUser { get; set; }

        /// <summary>
        /// Gets or sets the section id of the lead group (athletics schedule).
        /// </summary>
        /// <value>The section id.</value>
        /// <remarks>
        /// This parameter is delivered by the calendar items get procedure.
        /// For use on Make-up schedule to create opponent if one does not exist. 
        /// </remarks>
        [quateBex.DALColumn("lead_section_id")]
        [System.Runtime.Serialization.DataMember]
        public int LeadSectionId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the current logged in user has the right to edit this date.
        /// </summary>
        [quateBex.DALColumn("allow_edit")]
        public bool AllowEdit { get; set; }

        /// <summary>
        /// Gets or sets the list of Groups supporting this event.
        /// </summary>
        /// <value>The list of Groups supporting this event.</value>
        [quateBex.WebApiNotExposed]
        public List<EventCategory> GroupList { get; set; }

        /// <summary>
        /// Gets or sets the ID of the group association that this event belongs to.
        /// </summary>
        /// <value>The group that this event is associated with.</value>
        /// <remarks>
        /// This property can be inferred from the Multi-part PK and Group List.
        /// Either this or the list construct should never be passed in.
        /// </remarks>
        [System.Runtime.Serialization.DataMember]
        [quateBex.DALColumn("association_id")]
        [quateBex.WebApiNotExposed]
        public cEnum.AssociationEnum AssociationId {
            get {
                // When nothing was set, the getter takes the association of the first group and
                // caches it in the field. Later reads return that cached value even if GroupList
                // changes afterwards.
                if (_associationId == cEnum.AssociationEnum.NotSet && GroupList.Count > 0) _associationId = GroupList[0].association_id;
                return _associationId;
            }
            set {
                _associationId = value;
            }
        }

        /// <summary>
        /// Gets or sets the id of a registration associated with this event.
        /// </summary>
        /// <value>The registration id.</value>
        [System.Runtime.Serialization.DataMember]
        [quateBex.DALColumn("registration_id")]
        public int? RegistrationId { get; set; }

        /// <summary>
        /// Gets or sets registration publish date.
        /// </summary>
        /// <value>The registration publish date.</value>
        [quateBex.DALColumn("reg_publish_date")]
        [System.Runtime.Serialization.DataMember]
        public DateTime RegPublishDate { get; set; }

        /// <summary>
        /// Gets or sets the registration expiration date.
        /// </summary>
        /// <value>The registration expire date.</value>
        [System.Runtime.Serialization.DataMember]
        [quateBex.DALColumn("reg_expire_date")]
        public DateTime RegExpireDate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a registration has been published.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public bool RegistrationPublished {
            // A missing publish or expire date (DateTime.MinValue) is replaced by today, so an
            // unset end never excludes today. Example: RegistrationId 5, publish date unset,
            // expire date the 10th gives true on the 5th and the 10th and false on the 11th.
            // Comparisons use dates only and are inclusive at both ends. A null or non-positive
            // RegistrationId always yields false.
            get {
                // Backwards compatibility

                DateTime pubeDateCompatible = RegPublishDate > DateTime.MinValue ? RegPublishDate : DateTime.Now.Date;
                DateTime expDateCompatible = RegExpireDate > DateTime.MinValue ? RegExpireDate : DateTime.Now.Date;
                return RegistrationId != null && RegistrationId.Value > 0
                    && DateTime.Now.Date >= pubeDateCompatible.Date && DateTime.Now.Date <= expDateCompatible.Date;
            }

            set {
                _registrationPublished = value;
            }
        }

        /// <summary>
        /// Gets or sets the opponent scores.
        /// </summary>
        /// <value>
        /// Opponent scores.
        /// </value>
        [System.Runtime.Serialization.DataMember]
        public List<OpponentScore> Opponents {
            get {
                // ToList builds a new list on every read, so adding or removing entries in the
                // returned list does not change this item; assign a list back through the setter
                // instead. The OpponentScore objects inside are the same references, so editing an
                // entry's Name or Id does reach the slot.
                return _opponents.ToList();
            }

            set {
                // Replaces the whole backing array with the list's contents in order, so list
                // entry 0 becomes what opponent_name1 and opponent_id1 read.
                _opponents = value.ToArray();
                if (_opponents.Length < 10) Array.Resize(ref _opponents, 10);
            }
        }

        #region Quasi-relic get/sets

        // These would not even compile in the days of VS2010, now they do with a code-contract exception.

        #region Opponent properties encapsulation

        [quateBex.WebApiNotExposed]
        public string opponent_name1 {
            // Each opponent_nameN and opponent_idN pair reads and writes slot N-1 of _opponents,
            // which exposes the array to the data layer as flat columns.
            [System.Diagnostics.Contracts.Pure] get { return GetOppName(0); }
            set { SetOppName(0, value); }
        }

        [System.Diagnostics.Contracts.Pure]
        private string GetOppName(int index) {
            // An empty slot reads as an empty string, not null.
            if (_opponents[index] == null) return "";
            return _opponents[index].Name;
        }

        private void SetOppName(int index, string value) {
            // A null or empty name clears the entire slot and drops any Id stored there. For
            // example, setting opponent_id1 to 7 and then opponent_name1 to an empty string leaves
            // opponent_id1 reading null.
            if (string.IsNullOrEmpty(value)) {
                _opponents[index] = null;
                return;
            }

            // The slot is created on first write, so a name and an id can be set in either order
            // onto the same OpponentScore.
            if (_opponents[index] == null) _opponents[index] = new OpponentScore();
            _opponents[index].Name = value;
        }

        [quateBex.WebApiNotExposed]
        public int? opponent_id1 {
            [System.Diagnostics.Contracts.Pure] get { return GetOppId(0); }
            set { SetOppId(0, value); }
        }

        [System.Diagnostics.Contracts.Pure]
        private int? GetOppId(int index) {
            // An empty slot reads as null.
            if (_opponents[index] == null) return null;
            return _opponents[index].Id;
        }

        private void SetOppId(int index, int? value) {
            // As with names, a null id clears the whole slot, name included, so setting
            // opponent_nameN and then a null opponent_idN loses the name.
            if (value == null) {
                _opponents[index] = null;
                return;
            }

            // A fresh OpponentScore is created when the slot is empty, so an id can be stored
            // before any name is given.
            if (_opponents[index] == null) _opponents[index] = new OpponentScore();
            _opponents[index].Id = value.Value;
        }

        [quateBex.WebApiNotExposed]
        public string opponent_name2 {
            [System.Diagnostics.Contracts.Pure] get { return GetOppName(1); }
            set { SetOppName(1, value); }
        }

        [quateBex.WebApiNotExposed]
        public int? opponent_id2 {
            [System.Diagnostics.Contracts.Pure] get { return GetOppId(1); }
            set { SetOppId(1, value); }
        }

        [quateBex.WebApiNotExposed]
        public string opponent_name3 {
            [System.Diagnostics.Contracts.Pure] get { return GetOppName(2); }
            set { SetOppName(2, value); }
        }

        [quateBex.WebApiNotExposed]
        public int? opponent_id3 {
            [System.Diagnostics.Contracts.Pure] get { return GetOppId(2); }
            set { SetOppId(2, value); }
        }

        [quateBex.WebApiNotExposed]
        public string opponent_name4 {
            [System.Diagnostics.Contracts.Pure] get { return GetOppName(3); }
            set { SetOppName(3, value); }
        }

        [quateBex.WebApiNotExposed]
        public int? opponent_id4 {
            [System.Diagnostics.Contracts.Pure] get { return GetOppId(3); }
            set { SetOppId(3, value); }
        }

        [quateBex.WebApiNotExposed]
        public int? opponent_id5 {
            [System.Diagnostics.Contracts.Pure] get { return GetOppId(4); }
            set { SetOppId(4, value); }
        }
        [quateBex.WebApiNotExposed]
        public string opponent_name5 {
            [System.Diagnostics.Contracts.Pure] get { return GetOppName(4); }
            set { SetOppName(4, value); }
        }

        [quateBex.WebApiNotExposed]
        public string opponent_name6 {
            [System.Diagnostics.Contracts.Pure] get { return GetOppName(5); }
            set { SetOppName(5, value); }
        }

        [quateBex.WebApiNotExposed]
        public int? opponent_id6 {
            [System.Diagnostics.Contracts.Pure] get { return GetOppId(5); }
            set { SetOppId(5, value); }
        }

        [quateBex.WebApiNotExposed]
        public string opponent_name7 {
            [System.Diagnostics.Contracts.Pure] get { return GetOppName(6); }
            set { SetOppName(6, value); }
        }

        [quateBex.WebApiNotExposed]
        public int? opponent_id7 {
            [System.Diagnostics.Contracts.Pure] get { return GetOppId(6); }
            set { SetOppId(6, value); }
        }

        [quateBex.WebApiNotExposed]
        public string opponent_name8 {
            [System.Diagnostics.Contracts.Pure] get { return GetOppName(7); }
            set { SetOppName(7, value); }
        }

        [quateBex.WebApiNotExposed]
        public int? opponent_id8 {
            [System.Diagnostics.Contracts.Pure] get { return GetOppId(7); }
            set { SetOppId(7, value); }
        }

        [quateBex.WebApiNotExposed]
        public string opponent_name9 {
            [System.Diagnostics.Contracts.Pure] get { return GetOppName(8); }
            set { SetOppName(8, value); }
        }

        [quateBex.WebApiNotExposed]
        public int? opponent_id9 {
            [System.Diagnostics.Contracts.Pure] get { return GetOppId(8); }
            set { SetOppId(8, value); }
        }

        [quateBex.WebApiNotExposed]
        public string opponent_name10 {
            [System.Diagnostics.Contracts.Pure] get { return GetOppName(9); }
            set { SetOppName(9, value); }
        }

        [quateBex.WebApiNotExposed]
        public int? opponent_id10 {
            [System.Diagnostics.Contracts.Pure] get { return GetOppId(9); }
            set { SetOppId(9, value); }
        }

        #endregion

        /// <summary>
        /// Gets or sets whether this is a home or away game.
        /// </summary>
        /// <value>
        /// The home or away flag.
        /// </value>
        [System.Runtime.Serialization.DataMember]
        [quateBex.DALColumn("homeaway")]
        public string HomeAway { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this event was cancelled.
        /// </summary>
        /// <value><c>true</c> if canceled; otherwise, <c>false</c>.</value>
        [quateBex.DALColumn("cancelled_ind")]
        [System.Runtime.Serialization.DataMember]
        public bool Canceled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this event is a scrimmage.
        /// </summary>
        /// <value><c>true</c> if scrimmage; otherwise, <c>false</c>.</value>
        [System.Runtime.Serialization.DataMember]
        [quateBex.DALColumn("scrimmage")]
        public bool Scrimmage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this event was rescheduled.
        /// </summary>
        /// <value><c>true</c> if rescheduled; otherwise, <c>false</c>.</value>
        [System.Runtime.Serialization.DataMember]
        [quateBex.DALColumn("rescheduled_ind")]
        public bool Rescheduled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this event was a playoff.
        /// </summary>
        /// <value><c>true</c> if playoff; otherwise, <c>false</c>.</value>
        [quateBex.DALColumn("playoff_ind")]
        public bool Playoff { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if this event was a tournament.
        /// </summary>
        /// <value><c>true</c> if tournament; otherwise, <c>false</c>.</value>
        [quateBex.DALColumn("tournament_ind")]
        public bool Tournament { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this event was an invitational.
        /// </summary>
        /// <value><c>true</c> if invitational; otherwise, <c>false</c>.</value>
        [quateBex.DALColumn("invitational_ind")]
        public bool Invitational { get; set; }

        /// <summary>
        /// Gets or sets the icon for this event.
        /// </summary>
        /// <value>The icon.</value>
        [System.Runtime.Serialization.DataMember]
        [quateBex.DALColumn("image_icon")]
        public string Icon { get; set; }

        /// <summary>
        /// Gets or sets the first item of the multi-part key identifying this event.
        /// </summary>
        /// <value>The group id.</value>
        [quateBex.DALColumn("primary_key")]
        [System.Runtime.Serialization.DataMember]
        public int GroupId { get; set; }

        /// <summary>
        /// Gets or sets the sample image URL.
        /// </summary>
        /// <value>The sample image URL.</value>
        [System.Runtime.Serialization.DataMember]
        public string SampleImageUrl { get; set; }

        /// <summary>
        /// Gets the full URL for retrieving the icon for this event.
        /// </summary>
        /// <value>The URL for retrieving the associated icon image.</value>
        [System.Runtime.Serialization.DataMember]
        public string IconUrl {
            get {
                System.Diagnostics.Contracts.Contract.Ensures(System.Diagnostics.Contracts.Contract.Result<string>() != null);

                // Precedence is SampleImageUrl first, then a path built from Icon, then an empty
                // string. Example: with school_id 12, Icon "bus.png" and no SchoolUrl, the result
                // is "/ftpimages/12/calendar/bus.png"; with a SchoolUrl set, that value is
                // prefixed. The built path depends on school_id having been stamped, which
                // CalendarItemGet does for every item.
                if (!string.IsNullOrEmpty(SampleImageUrl)) {
                    return SampleImageUrl;
                } else {
                    if (!string.IsNullOrEmpty(this.Icon)) {
                        string suburl = "/ftpimages/" + school_id.ToString() + "/calendar/" + this.Icon;
                        if (string.IsNullOrEmpty(this.SchoolUrl)) {
                            return suburl;
                        } else {
                            return this.SchoolUrl + suburl;
                        }
                    } else {
                        return "";
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the school's base URL.
        /// </summary>
        /// <value>
        /// The school's base URL.
        /// </value>
        public string SchoolUrl { get; set; }

        /// <summary>
        /// Gets the start date display-ready.
        /// </summary>
        /// <value>The event start date.</value>
        [System.Runtime.Serialization.DataMember]
        public string StartDateDisplay {
            get {
                System.Diagnostics.Contracts.Contract.Ensures(System.Diagnostics.Contracts.Contract.Result<string>() != null);
                // ToShortDateString uses the current culture's short date pattern, so this text
                // varies with the culture the code runs under.
                return StartDate.ToShortDateString();
            }
        }

        /// <summary>
        /// Gets the ending date display-ready.
        /// </summary>
        /// <value>The event end date.</value>
        [System.Runtime.Serialization.DataMember]
        public string EndDateDisplay {
            get {
                System.Diagnostics.Contracts.Contract.Ensures(System.Diagnostics.Contracts.Contract.Result<string>() != null);
                return EndDate.ToShortDateString();
            }
        }

        /// <summary>
        /// Gets the event start time display-ready.
        /// </summary>
        /// <value>The event start time.</value>
        [System.Runtime.Serialization.DataMember]
        public string StartTimeDisplay {
            get {
                System.Diagnostics.Contracts.Contract.Ensures(System.Diagnostics.Contracts.Contract.Result<string>() != null);

                string tmpTime = string.Empty;
                // The time comes from StartDate, not StartTime, and any time in the midnight hour
                // counts as no time. For example, 00:45 gives an empty string, while 09:30 gives
                // the current culture's short time.
                if (StartDate.Hour > 0) {
                    tmpTime = StartDate.ToShortTimeString();
                }

                return tmpTime;
            }
        }

        /// <summary>
        /// Gets the event end time display-ready.
        /// </summary>
        /// <value>The event end time.</value>
        [System.Runtime.Serialization.DataMember]
        public string EndTimeDisplay {
            get {
                System.Diagnostics.Contracts.Contract.Ensures(System.Diagnostics.Contracts.Contract.Result<string>() != null);

                string tmpTime = string.Empty;
                // Same rule for EndDate: an hour of 0 shows nothing.
                if (EndDate.Hour > 0) {
                    tmpTime = EndDate.ToShortTimeString();
                }

                return tmpTime;
            }
        }

        /// <summary>
        /// In "range search" cases, which specific calendar date is represented by 
        /// this instance of the event?
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public DateTime CalendarDate { get; set; }

        /// <summary>
        /// The month of the corresponding calendarDate, in 3-letter abbreviation form.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string CalendarMonthDisplay {
            get {
                // "MMM" gives the current culture's abbreviated month name, for example "Mar" for
                // a March CalendarDate under an English culture.
                return this.CalendarDate.ToString("MMM");
            }
        }

        /// <summary>
        /// The day of the corresponding calendarDate.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int CalendarDay {
            get {
                // This is the day of the month only. CalendarDate keeps its default value
                // (DateTime.MinValue, day 1) on items that CalendarItemRangeGet did not produce.
                return this.CalendarDate.Day;
            }
        }

        /// <summary>
        /// Excluded from both the database mapping and the Web API, so it stays false unless a
        /// caller sets it.
        /// </summary>
        [quateBex.WebApiNotExposed]
        [quateBex.DBNotExposed]
        public bool has_more { get { return _has_more; } set { _has_more = value; } }

        /// <summary>
        /// Whether this item is the last item in a date/time/**audience** group.
        /// This property exists primarily for the sake of app, because dates/times are already displayed twice sometimes.
        /// </summary>
        [quateBex.DBNotExposed]
        [System.Runtime.Serialization.DataMember(Name="LastItem")]
        public bool last_item { get { return _last_item; } set { _last_item = value; } }


        /// <summary>
        /// The offering that is associated with this event, if any.
        /// </summary>
        [quateBex.DALColumn("offering_id")]
        [System.Runtime.Serialization.DataMember]
        public int OfferingId { get; set; }

        /// <summary>
        /// Should event details be shown?
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [quateBex.DALColumn("show_details")]
        public bool ShowDetails { get; set; }

        /// <summary>
        /// Should event directions be shown?
        /// </summary>
        [quateBex.DALColumn("show_directions")]
        [System.Runtime.Serialization.DataMember]
        public bool ShowDirections { get; set; }

        /// <summary>
        /// Should event transportation information be shown
        /// </summary>
        [quateBex.DALColumn("show_transportation")]
        [System.Runtime.Serialization.DataMember]
        public bool ShowTransportation { get; set; }

        /// <summary>
        /// The location id where this event is being held.
        /// </summary>
        [quateBex.DALColumn("location_id")]
        [System.Runtime.Serialization.DataMember]
        public int? LocationId { get; set; }

        /// <summary>
        /// The room id where this event is being held.
        /// </summary>
        [quateBex.DALColumn("room_id")]
        [System.Runtime.Serialization.DataMember]
        public int? RoomId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [quateBex.DALColumn("practice_ind")]
        public bool PracticeInd { get; set; }

        [quateBex.DALColumn("schedule_id")]
        [System.Runtime.Serialization.DataMember]
        public int ScheduleId { get; set; }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Gets the list of calendar items.
        /// </summary>
        /// <param name="schoolId">The school id (required).</param>
        /// <param name="loggedInUserId">The current logged-in user id (required).</param>
        /// <param name="presetId">The preset id (required).</param>
        /// <param name="sDate">The Starting date  (required).</param>
        /// <param name="eDate">The Ending date (required).</param>
        /// <param name="customFilter">The filter string.phase results further.  This is the full sql (required).</param>
        /// <param name="showAthleticSchedule">if set to <c>true</c> [show athletic schedule].</param>
        /// <param name="showAthleticPractice">if set to <c>true</c> [show athletic practice].</param>
        /// <returns>List of CalendarItem.</returns>  
        public static List<CalendarItem> CalendarItemGet(int schoolId, int loggedInUserId, int presetId, DateTime sDate, DateTime eDate, string customFilter, bool showAthleticSchedule, bool showAthleticPractice) {
            // The provider's reader is wrapped in the enforcer before filling, so withheld columns
            // are already hidden when the CalendarItem properties are populated. Both readers are
            // disposed once the list is built.
            using (var dr = DbProviderFactory.GetDbProvider(schoolId).EventsGet(loggedInUserId, presetId, sDate, eDate, customFilter, showAthleticSchedule, showAthleticPractice))
            using (var rdr = new CalendarItemPublishedFieldsEnforcer(dr)) {
                // The FillList result is cast to cList<CalendarItem> and then returned as a
                // List<CalendarItem>.
                var rl = (cList<CalendarItem>)cCBO.FillList<CalendarItem>(rdr);
                // FillList has no school context, so each item gets school_id here; IconUrl builds
                // its path from it.
                foreach (var item in rl) item.school_id = schoolId;
                return rl;
            }
        }

        /// <summary>
        /// Gets the list of calendar items.
        /// </summary>
        /// <param name="schoolId">The school id (required).</param>
        /// <param name="loggedInUserId">The current logged-in user id (required).</param>
        /// <param name="presetId">The preset id (required).</param>
        /// <param name="sDate">The Starting date  (required).</param>
        /// <param name="eDate">The Ending date (required).</param>
        /// <param name="customFilter">The filter string.phase results further.  This is the full sql (required).</param>
        /// <returns>List of CalendarItem.</returns>
        public static List<CalendarItem> CalendarItemGet(int schoolId, int loggedInUserId, int presetId, DateTime sDate, DateTime eDate, string customFilter) {
            // Defaults: the athletic schedule is included and athletic practice is excluded.
            return CalendarItemGet(schoolId, loggedInUserId, presetId, sDate, eDate, customFilter, true, false);
        }

        /// <summary>
        /// Gets calendar items within a date range, expanding the events that recur multiple dates.
        /// </summary>
        /// <param name="schoolId">The school id (required).</param>
        /// <param name="loggedInUserId">The current logged-in user id (required).</param>
        /// <param name="presetId">The preset id (required).</param>
        /// <param name="sDate">The Starting date (required).</param>
        /// <param name="eDate">The Ending date (required).</param>
        /// <param name="customFilter">The SQL filter string (without "WHERE" clause) (required).</param>
        /// <param name="showAthleticSchedule">if set to <c>true</c> [show athletic schedule].</param>
        /// <param name="showAthleticPractice">if set to <c>true</c> [show athletic practice].</param>
        /// <returns>List of CalendarItems.</returns>
        public static List<CalendarItem> CalendarItemRangeGet(int schoolId, int loggedInUserId, int presetId, DateTime sDate, DateTime eDate, string customFilter, bool showAthleticSchedule, bool showAthleticPractice) {
            // Rows are fetched and merged before expansion, so each date receives one copy per
            // event, and that copy carries all of the event's groups in GroupList.
            List<CalendarItem> calItemLi = CalendarItemGet(schoolId, loggedInUserId, presetId, sDate, eDate, customFilter, showAthleticSchedule, showAthleticPractice);
            List<CalendarItem> calClean = CombineDupRowsIntoLists(schoolId, calItemLi);

            // Now explode the clean events into multiple entries for each date/time combo.
            List<CalendarItem> calendarItemEndList = new List<CalendarItem>();
            // The day count ignores times of day. Example: an sDate of the 1st at 18:00 and an
            // eDate of the 3rd at 08:00 give a daySpan of 2, so offsets 0 to 2 cover the 1st, 2nd
            // and 3rd. If eDate is before sDate, daySpan is negative and the result is empty.
            int daySpan = (eDate.Date - sDate.Date).Days;
            for (int offset = 0; offset <= daySpan; offset++) {
                DateTime calDate = sDate.Date.AddDays(offset);
                // Every date rescans all merged events and keeps those whose date span includes
                // it, inclusive at both ends. An event running from the 2nd to the 5th, against a
                // range of the 1st to the 3rd, yields copies on the 2nd and 3rd only. Output is
                // ordered by date, then by merged order.
                var daysEntries = calClean.FindAll(
                    (evt) => {
                        return evt.StartDate.Date <= calDate
                            && evt.EndDate.Date >= calDate;
                    });
                foreach (var entry in daysEntries) {
                    // MemberwiseClone is shallow, so the copies differ in CalendarDate but share
                    // GroupList and the opponent array. Only the final copy is flagged last_item.
                    var calIt = (CalendarItem)entry.MemberwiseClone();
                    calIt.CalendarDate = calDate;
                    calIt.last_item = false;
                    calendarItemEndList.Add(calIt);
                }
            }
            if (calendarItemEndList.Count > 0) calendarItemEndList[calendarItemEndList.Count - 1].last_item = true;

            return calendarItemEndList;
        }

        /// <summary>
        /// Combines the duplicate rows into lists.
        /// This is legacy method at the moment that should be phased out in favor of a more functional DB query.
        /// </summary>
        /// <param name="schoolId">The school id.</param>
        /// <param name="calendarItemList">Calendar Item List.</param>
        /// <returns>The combined List.</returns>
        private static List<CalendarItem> CombineDupRowsIntoLists(int schoolId, List<CalendarItem> calendarItemList) {
            List<CalendarItem> calData = new List<CalendarItem>();

            // A sentinel with Id -1 makes the first row count as new. Rows merge only when they
            // directly follow a row with the same Id, so the input must arrive grouped by Id; if
            // another event splits the same Id, two items result. With an empty input, the
            // sentinel is the one flagged last_item and the result is empty.
            CalendarItem lastEvt = new CalendarItem();
            lastEvt.Id = -1;

            foreach (var thisEvt in calendarItemList) {
                thisEvt.school_id = schoolId;
                if (thisEvt.Id == lastEvt.Id) {
                    // A repeated row contributes only its association and group pair, and only
                    // when that pair is new. Its other fields are dropped, so the first row's
                    // GroupName and other properties stand for the whole event.
                    if (!ContainsGroup(lastEvt.GroupList, thisEvt.AssociationId, thisEvt.GroupId))
                        lastEvt.GroupList.Add(new EventCategory { association_id = thisEvt.AssociationId, group_id = thisEvt.GroupId, group_name = thisEvt.GroupName, publish_group_link = thisEvt.PublishGroupToUser, allow_edit = thisEvt.AllowEdit });
                } else {
                    // It is a new event.
                    calData.Add(thisEvt);

                    // From here on, the kept row is the one later duplicates append to, and its
                    // own association and group become the first GroupList entry.
                    lastEvt = thisEvt;
                    // Add the initial group/audience to the collection too.
                    if (!ContainsGroup(lastEvt.GroupList, thisEvt.AssociationId, thisEvt.GroupId))
                        lastEvt.GroupList.Add(new EventCategory { association_id = thisEvt.AssociationId, group_id = thisEvt.GroupId, group_name = thisEvt.GroupName, publish_group_link = thisEvt.PublishGroupToUser, allow_edit = thisEvt.AllowEdit });
                }
            }
            // Only the final kept event is flagged; every other item keeps last_item as false.
            lastEvt.last_item = true;

            return calData;
        }

        /// <summary>
        /// A linear search that matches on both association and group id, so the same group id
        /// under a different association counts as a separate entry.
        /// </summary>
        private static bool ContainsGroup(List<EventCategory> groupList, cEnum.AssociationEnum associationId, int groupId) {
            foreach (EventCategory item in groupList) {
                if (item.association_id == associationId && item.group_id == groupId) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Applies <see cref="PublishedFieldsDataReader" /> to CalendarItems, whose fields vary polymorphically.
        /// It controls which ones are published at any given time.
        /// </summary>
        /// <seealso cref="sellaRel.PublishedFieldsDataReader" />
        public class CalendarItemPublishedFieldsEnforcer : PublishedFieldsDataReader {
            #region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="CalendarItemPublishedFieldsEnforcer"/> class.
            /// </summary>
            /// <param name="dataReader">The data reader.</param>
            public CalendarItemPublishedFieldsEnforcer(System.Data.IDataReader dataReader) : base(dataReader) { }

            #endregion

            #region Methods

            /// <summary>
            /// Check whether a specified field should be published.
            /// </summary>
            /// <param name="name">Name of the column.</param>
            /// <returns><c>true</c> to show the field, <c>false</c> to always hide it regardless of context.</returns>
            protected override bool IsFieldAllowed(string name) {
                // When _drIsReallyOpen is false, no filtering is applied and every field is
                // allowed.
                if (!_drIsReallyOpen) return true;

                // These two columns are passed to CheckFieldIsPrivate, and they are withheld
                // whenever it returns true.
                if (CheckFieldIsPrivate(name, "primary_key", "publish_group_to_user")) {
                    return false;
                }

                //// Registration published date flags must apply to individual records, not only columns.
                if (cString.CaseInsensitiveMatch(name, "registration_id")) {
                    // The nested checks run in order, so the integer conversion only runs on a
                    // non-null value. registration_id is hidden for this row alone when it is
                    // positive and IsDateInDateRange finds the current time outside the row's
                    // reg_publish_date to reg_expire_date range.
                    if (!cNull.IsNull(_dr["registration_id"]))
                        if (_dr.IsDBNull(this.fieldIdx("registration_id")) == false)
                            if (Convert.ToInt32(_dr["registration_id"]) > 0)
                                if (!IsDateInDateRange(DateTime.Now, "reg_publish_date", "reg_expire_date")) {
                                    return false;
                                }
                }

                // Every other column is allowed, as is registration_id on rows that pass the date
                // check.
                return true;
            }

            /// <summary>
            /// Check whether the current record should be entirely hidden.
            /// </summary>
            /// <returns><c>true</c> to show the record, <c>false</c> to always hide it regardless of context.</returns>
            protected override bool isRecordAllowed() {
                //// Hidden field mechanism does not yet work well with CalendarItems because it will not check dates on first and last records.
                //// Therefore it will falsely include an empty field in a non-empty record.
                return true;
            }

            #endregion
        }

        #endregion
    }

    #endregion
}
