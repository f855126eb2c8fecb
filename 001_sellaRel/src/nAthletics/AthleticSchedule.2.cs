/*
 * Models one athletic schedule entry as a data-contract object whose wrapped setters mark it
 * dirty, and loads and saves such entries through the athletics database provider. Opponents live
 * in an array of ten OpponentScore slots that can be reached both as the Opponents list and
 * through numbered name, id, score and winloss properties, which is how flat result rows fill in
 * per-opponent data. The static getters ask the provider for a reader, wrap it in
 * ScoreboardPublishedFieldsEnforcer, fill a list and stamp each item with the school id;
 * ScoreBoardGet also sets the static _showSelf flag that SetOppId reads. On create or update, the
 * object first pulls stored state (the team's publish setting or the current opponents), then
 * builds the schedule, result, transportation and officials XML strings into its own fields, and
 * only then passes itself to AthleticScheduleSave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using quateBex;
using clEnum;
using sellaRel.nBlExceptions;
using quateBex.nBusObjInterfaces;
using System.Xml;
using System.Data;
using quateBex.nBusObjInterfaces.nAthletics;
using System.Web.Services;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using quateBex.nDatabaseProvider;
using quateBex.nDalInterfaces;
using sellaRel.nPrimitives.CBO;
using quateBex.nBusObjInterfaces.nGroups;

namespace sellaRel.nAthletics
{
    /// <summary>
    /// AthleticSchedule Class
    /// </summary>
    [KnownType(typeof(AthleticTeam))]
    [DataContract(Namespace = "")]
    public class AthleticSchedule : BaseObj, IAthleticSchedule
    {

        /// <summary>
        /// AthleticTeam Array: Stores Opponents (Team Information - Id, Score, Name)
        /// </summary>
        private OpponentScore[] _opponents = new OpponentScore[10];
        /// <summary>
        /// AthleticTeam
        /// </summary>
        private IAthleticTeam _athleticTeam;
        /// <summary>
        /// ScheduleId: int
        /// </summary>
        [DALColumn("schedule_id")]
        [DataMember]
        public int ScheduleId
        {
            // The id is kept in the inherited internal_id, so a schedule that was never given an
            // id reads as 0 here, and every guard below treats 0 as "not yet saved".
            get { return this.internal_id ?? 0; }
            // CreateObject also writes this setter with the id that AthleticScheduleSave returns,
            // which marks the object dirty again after a create.
            set { this.MakeDirty(); this.internal_id = value; }
        }
        /// <summary>
        /// The team is required by DeleteObject, CreateObject and UpdateObject, which all read
        /// AthleticTeam.Id; AthleticScheduleGet attaches a new team that carries only the requested
        /// team id.
        /// </summary>
        [DataMember]
        [DALSubInfo(typeof(AthleticTeam))]
        public IAthleticTeam AthleticTeam
        {
            get
            {
                return this._athleticTeam;
            }
            set
            {
                // Every setter that wraps a private field calls MakeDirty before it stores the
                // value; the auto-properties further down (DisplayTime, SectionId, RoomName and
                // the others) do not, so changing only those does not mark the object dirty.
                this.MakeDirty();
                this._athleticTeam = value;
            }
        }
        /// <summary>
        /// PublishSchedule: bool (Can be NULL)
        /// </summary>
        private bool? _publishSchedule;
        /// <summary>
        /// PublishSchedule: bool (Can be NULL)
        /// </summary>
        [DataMember]
        [DALColumn("publish_schedule")]
        public bool? PublishSchedule
        {
            // Nullable because the value comes from the team's publish settings rather than from
            // the schedule row; CreateObject overwrites it from those settings whenever the
            // settings query returns a dataset.
            get { return this._publishSchedule; }
            set
            {
                this.MakeDirty();
                this._publishSchedule = value;
            }
        }
        /// <summary>
        /// Title: string
        /// </summary>
        private string _title;
        /// <summary>
        /// Title: string
        /// </summary>
        [DataMember]
        [DALColumn("title")]
        public string Title
        {
            get { return this._title; }
            set
            {
                this.MakeDirty();
                this._title = value;
            }
        }
        /// <summary>
        /// Gamedate: DateTime
        /// </summary>
        private DateTime _gamedate;
        /// <summary>
        /// Gamedate: DateTime
        /// </summary>
        [DataMember]
        [DALColumn("gamedate")]
        [DALColumn("schedule_date")]
        [DALColumn("event_date_start")]
        public DateTime Gamedate
        {
            // BuildScheduleXml writes this value as the gamedate attribute of the SCHEDULE item,
            // and GameDateDisplay formats it for display.
            get { return this._gamedate; }
            set
            {
                this.MakeDirty();
                this._gamedate = value;
            }
        }
        /// <summary>
        /// A read-only display value in practice: the getter always recomputes from _gamedate, so
        /// the value handed to the setter does not change what is returned.
        /// </summary>
        [DataMember(Name="GameDateDisplay")]
        public string GameDateDisplay
        {
            get
            {
                // DateTime.MinValue is the default of an unset DateTime, so a schedule with no
                // date shows an empty string rather than the first day of year one.
                if (_gamedate == DateTime.MinValue)
                {
                    return "";
                }
                else
                {
                    // Joins the English DayOfWeek enum name with the short date in the current
                    // culture, so a Friday game reads as "Friday, " followed by that culture's
                    // short date.
                    return _gamedateDisplay= _gamedate.DayOfWeek + ", " + _gamedate.ToShortDateString();
                }
            }
            set { _gamedateDisplay = value; }
        }

        /// <summary>
        /// Time: string (start time, non military)
        /// </summary>
        private string _time;
        /// <summary>
        /// Time: string (start time, non military)
        /// </summary>
        [DALColumn("start_time")]
        [DataMember]
        [DALColumn("time")]
        public string Time
        {
            // Sent unchanged as the time attribute of the SCHEDULE item; nothing here checks or
            // converts the text.
            get { return this._time; }
            set
            {
                this.MakeDirty();
                this._time = value;
            }
        }
        /// <summary>
        /// DisplayTime: string (start time display, non military)
        /// </summary>
        [DALColumn("display_time")]
        [DataMember]
        public string DisplayTime
        {
            get;
            set;
        }

        /// <summary>
        /// EndTime: string (end time, non military)
        /// </summary>
        private string _endtime;
        /// <summary>
        /// EndTime: string (end time, non military)
        /// </summary>
        [DataMember]
        [DALColumn("end_time")]
        public string EndTime
        {
            get { return this._endtime; }
            set
            {
                this.MakeDirty();
                this._endtime = value;
            }
        }
        /// <summary>
        /// RescheduledInd: bool
        /// </summary>
        private bool _rescheduledInd;
        /// <summary>
        /// RescheduledInd: bool
        /// </summary>
        [DALColumn("rescheduled_ind")]
        [DataMember]
        public bool RescheduledInd
        {
            get { return this._rescheduledInd; }
            set
            {
                this.MakeDirty();
                this._rescheduledInd = value;
            }
        }
        /// <summary>
        /// CancelledInd: bool
        /// </summary>
        private bool _cancelledInd;
        /// <summary>
        /// CancelledInd: bool
        /// </summary>
        [DALColumn("cancelled_ind")]
        [DataMember]
        public bool CancelledInd
        {
            get { return this._cancelledInd; }
            set
            {
                this.MakeDirty();
                this._cancelledInd = value;
            }
        }
        /// <summary>
        /// PublishCustomInd: bool
        /// </summary>
        private bool _publishCustomInd;
        /// <summary>
        /// PublishCustomInd: bool
        /// </summary>
        [DALColumn("publish_custom_ind")]
        [DataMember]
        public bool PublishCustomInd
        {
            get { return this._publishCustomInd; }
            set
            {
                this.MakeDirty();
                this._publishCustomInd = value;
            }
        }
        /// <summary>
        /// PracticeInd: bool
        /// </summary>
        private bool _practiceInd;
        /// <summary>
        /// PracticeInd: bool
        /// </summary>
        [DALColumn("practice_ind")]
        [DataMember]
        public bool PracticeInd
        {
            get { return this._practiceInd; }
            set
            {
                this.MakeDirty();
                this._practiceInd = value;
            }
        }
        /// <summary>
        /// HomeAway: string
        /// </summary>
        private string _homeAway;
        /// <summary>
        /// HomeAway: string
        /// </summary>
        [DataMember]
        [DALColumn("homeaway")]
        public string HomeAway
        {
            // Written as-is into the homeaway attribute, so whatever text the caller sets is what
            // gets saved.
            get { return this._homeAway; }
            set
            {
                this.MakeDirty();
                this._homeAway = value;
            }
        }
        /// <summary>
        /// VenueID: Nullable Int
        /// </summary>
        private int? _venueId;
        /// <summary>
        /// VenueID: Nullable Int
        /// </summary>
        [DataMember]
        [DALColumn("venue_id")]
        public int? VenueId
        {
            // When BuildScheduleXml runs, a positive VenueId takes priority: LocationId is then
            // reset to 0 before both are written.
            get { return this._venueId; }
            set
            {
                this.MakeDirty();
                this._venueId = value;
            }
        }
        /// <summary>
        /// LocationId: Nullable Int
        /// </summary>
        private int? _locationId;
        /// <summary>
        /// LocationId: Nullable Int
        /// </summary>
        [DALColumn("location_id")]
        [DataMember]
        public int? LocationId
        {
            // Zeroed by BuildScheduleXml whenever VenueId is positive; it is also one of the
            // inputs to ShowDirections.
            get { return this._locationId; }
            set
            {
                this.MakeDirty();
                this._locationId = value;
            }
        }
        /// <summary>
        /// AddressId: Nullable Int
        /// </summary>
        private int? _addressId;
        /// <summary>
        /// AddressId: Nullable Int
        /// </summary>
        [DataMember]
        [DALColumn("address_id")]
        public int? AddressId
        {
            // Only matters to ShowDirections, and only when LocationId is set as well;
            // BuildScheduleXml does not write it.
            get { return this._addressId; }
            set
            {
                this.MakeDirty();
                this._addressId = value;
            }
        }
        /// <summary>
        /// Location: string
        /// </summary>
        private string _location;
        /// <summary>
        /// Location: string
        /// </summary>
        [DALColumn("location")]
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("ath_location")]
        public string location
        {
            // Lower-case name kept as declared; hidden from the web API and filled from either the
            // location or the ath_location column.
            get { return this._location; }
            set
            {
                this.MakeDirty();
                this._location = value;
            }
        }
        /// <summary>
        /// DepartureLocation: string
        /// </summary>
        private string _departureLocation;
        /// <summary>
        /// DepartureLocation: string
        /// </summary>
        [DataMember]
        [DALColumn("departure_location")]
        public string DepartureLocation
        {
            get { return this._departureLocation; }
            set
            {
                this.MakeDirty();
                this._departureLocation = value;
            }
        }

        /// <summary>
        /// StudentDismissalTime: string
        /// </summary>
        private string _studentDismissalTime;
        /// <summary>
        /// StudentDismissalTime: string
        /// </summary>
        [DALColumn("student_dismissal_time")]
        [DataMember]
        public string StudentDismissalTime
        {
            get { return this._studentDismissalTime; }
            set
            {
                this.MakeDirty();
                this._studentDismissalTime = value;
            }
        }

        /// <summary>
        /// DepartureTime: string
        /// </summary>
        private string _departureTime;
        /// <summary>
        /// DepartureTime: string
        /// </summary>
        [DALColumn("departure_time")]
        [DataMember]
        public string DepartureTime
        {
            get { return this._departureTime; }
            set
            {
                this.MakeDirty();
                this._departureTime = value;
            }
        }
        /// <summary>
        /// PickupTime: string
        /// </summary>
        private string _pickupTime;
        /// <summary>
        /// PickupTime: string
        /// </summary>
        [DataMember]
        [DALColumn("pickuptime")]
        public string PickupTime
        {
            get { return this._pickupTime; }
            set
            {
                this.MakeDirty();
                this._pickupTime = value;
            }
        }
        /// <summary>
        /// UniformColor: string
        /// </summary>
        private string _uniformColor;
        /// <summary>
        /// UniformColor: string
        /// </summary>
        [DataMember]
        [DALColumn("uniform_color")]
        public string UniformColor
        {
            get { return this._uniformColor; }
            set
            {
                this.MakeDirty();
                this._uniformColor = value;
            }
        }
        /// <summary>
        /// Attendance: Nullable Int
        /// </summary>
        private int? _attendance;
        /// <summary>
        /// Attendance: Nullable Int
        /// </summary>
        [DALColumn("attendance")]
        [DataMember]
        public int? Attendance
        {
            // Written through cNull.CheckNullInteger as the attendance attribute.
            get { return this._attendance; }
            set
            {
                this.MakeDirty();
                this._attendance = value;
            }
        }
        /// <summary>
        /// Description: string
        /// </summary>
        private string _description;
        /// <summary>
        /// Description: string
        /// </summary>
        [DALColumn("long_description")]
        [DataMember]
        public string Description
        {
            get { return this._description; }
            set
            {
                this.MakeDirty();
                this._description = value;
            }
        }
        /// <summary>
        /// LeagueInd: bool
        /// </summary>
        private bool _leagueInd;
        /// <summary>
        /// LeagueInd: bool
        /// </summary>
        [DataMember]
        [DALColumn("league_ind")]
        public bool LeagueInd
        {
            get { return this._leagueInd; }
            set
            {
                this.MakeDirty();
                this._leagueInd = value;
            }
        }
        /// <summary>
        /// ScrimmageInd: bool
        /// </summary>
        private bool _scrimmageInd;
        /// <summary>
        /// ScrimmageInd: bool
        /// </summary>
        [DALColumn("scrimmage_ind")]
        [DataMember]
        public bool ScrimmageInd
        {
            get { return this._scrimmageInd; }
            set
            {
                this.MakeDirty();
                this._scrimmageInd = value;
            }
        }
        /// <summary>
        /// TournamentInd: bool
        /// </summary>
        private bool _tournamentInd;
        /// <summary>
        /// TournamentInd: bool
        /// </summary>
        [DALColumn("tournament_ind")]
        [DataMember]
        public bool TournamentInd
        {
            get { return this._tournamentInd; }
            set
            {
                this.MakeDirty();
                this._tournamentInd = value;
            }
        }
        /// <summary>
        /// InvitationalInd: bool
        /// </summary>
        private bool _invitationalInd;
        /// <summary>
        /// InvitationalInd: bool
        /// </summary>
        [DataMember]
        [DALColumn("invitational_ind")]
        public bool InvitationalInd
        {
            get { return this._invitationalInd; }
            set
            {
                this.MakeDirty();
                this._invitationalInd = value;
            }
        }
        /// <summary>
        /// PlayoffInd: bool
        /// </summary>
        private bool _playoffInd;
        /// <summary>
        /// PlayoffInd: bool
        /// </summary>
        [DALColumn("playoff_ind")]
        [DataMember]
        public bool PlayoffInd
        {
            get { return this._playoffInd; }
            set
            {
                this.MakeDirty();
                this._playoffInd = value;
            }
        }
        /// <summary>
        /// FacultyInd: bool
        /// </summary>
        private bool _facultyInd;
        /// <summary>
        /// FacultyInd: bool
        /// </summary>
        [DataMember]
        [DALColumn("faculty_ind")]
        public bool FacultyInd
        {
            get { return this._facultyInd; }
            set
            {
                this.MakeDirty();
                this._facultyInd = value;
            }
        }
        /// <summary>
        /// AlumniInd: bool
        /// </summary>
        private bool _alumniInd;
        /// <summary>
        /// AlumniInd: bool
        /// </summary>
        [DALColumn("alumni_ind")]
        [DataMember]
        public bool AlumniInd
        {
            get { return this._alumniInd; }
            set
            {
                this.MakeDirty();
                this._alumniInd = value;
            }
        }

        /// <summary>
        /// Requires Lunch: bool
        /// </summary>
        private bool _requireLunch;
        /// <summary>
        /// Requires Lunch: bool
        /// </summary>
        [DALColumn("require_lunch")]
        [DataMember]
        public bool RequireLunch
        {
            get { return this._requireLunch; }
            set
            {
                this.MakeDirty();
                this._requireLunch = value;
            }
        }

        /// <summary>
        /// Requires Dinner: bool
        /// </summary>
        private bool _requireDinner;
        /// <summary>
        /// Requires Dinner: bool
        /// </summary>
        [DALColumn("require_dinner")]
        [DataMember]
        public bool RequireDinner
        {
            get { return this._requireDinner; }
            set
            {
                this.MakeDirty();
                this._requireDinner = value;
            }
        }

        /// <summary>
        /// GroupName: string
        /// </summary>
        private string _groupName;
        /// <summary>
        /// GroupName: string
        /// </summary>
        [DataMember]
        [DALColumn("groupname")]
        public string GroupName
        {
            get { return this._groupName; }
            set
            {
                this.MakeDirty();
                this._groupName = value;
            }
        }
        /// <summary>
        /// TeamId: int
        /// </summary>
        private int _teamId;
        /// <summary>
        /// TeamId: int
        /// </summary>
        [DALColumn("id")]
        [DataMember]
        public int TeamId
        {
            // Filled from a column named id; the save and delete paths use AthleticTeam.Id, not
            // this value.
            get { return this._teamId; }
            set
            {
                this.MakeDirty();
                this._teamId = value;
            }
        }
        /// <summary>
        /// SectionId: int
        /// </summary>
        [DALColumn("lead_section_id")]
        [DALColumn("section_id")]
        [DataMember]
        public int SectionId
        {
            // Auto-property without MakeDirty, filled from lead_section_id or section_id.
            get;
            set;
        }
        /// <summary>
        /// RoomName: string
        /// </summary>
        [DataMember]
        [DALColumn("room_name")]
        public string RoomName
        {
            get;
            set;
        }

        /// <summary>
        /// BuildingName: string
        /// </summary>
        [DALColumn("building_name")]
        [DataMember]
        public string BuildingName
        {
            get;
            set;
        }

        /// <summary>
        /// OpponentNames: string
        /// </summary>
        [DALColumn("opponent_names")]
        [DataMember]
        public string OpponentNames
        {
            get;
            set;
        }

        /// <summary>
        /// ScheduleTypeText: string
        /// </summary>
        [DALColumn("schedule_type_text")]
        [DataMember]
        public string ScheduleTypeText
        {
            get;
            set;
        }
        /// <summary>
        /// StartTime: TimeSpan
        /// </summary>
        [DALColumn("start_time")]
        [DataMember]
        public TimeSpan StartTime
        {
            // Bound to the same start_time column as the string Time property, here as a TimeSpan.
            get;
            set;
        }
        /// <summary>
        /// EndTimeSpan: TimeSpan
        /// </summary>
        [DALColumn("end_time")]
        [DataMember]
        public TimeSpan EndTimeSpan
        {
            // Bound to the same end_time column as the string EndTime property, here as a
            // TimeSpan.
            get;
            set;
        }
        /// <summary>
        /// Opponents: List<OpponentScore>
        /// </summary>
        [DataMember]
        public List<OpponentScore> Opponents
        {
            get
            {
                // ToList builds a new list from the array on every read, null slots included, so a
                // new object reports ten null entries; changing the returned list leaves the array
                // as it was unless the list is assigned back through the setter.
                return _opponents.ToList();
            }
            set
            {
                // Replaces the whole array with a copy of the list, keeping at least ten slots so
                // the numbered properties always find theirs; passing null makes ToArray throw
                // ArgumentNullException.
                _opponents = value.ToArray();
                if (_opponents.Length < 10)
                {
                    Array.Resize(ref _opponents, 10);
                }
            }
        }
        /// <summary>
        /// RescheduledDate: DateTime
        /// </summary>
        private DateTime _rescheduledDate;
        /// <summary>
        /// RescheduledDate: DateTime
        /// </summary>
        [DataMember]
        [DALColumn("reschedule_note")]
        public DateTime RescheduledDate
        {
            // Filled from the reschedule_note column as a date; RescheduledNote formats it for
            // display.
            get { return this._rescheduledDate; }
            set
            {
                this.MakeDirty();
                this._rescheduledDate = value;
            }
        }
        /// <summary>
        /// RescheduledNote: string
        /// </summary>
        [DataMember]
        public string RescheduledNote
        {
            get
            {
                // An unset date (MinValue) gives an empty note.
                if (_rescheduledDate == DateTime.MinValue)
                {
                    return "";
                }
                else
                {
                    // The format "ddd MMM d" gives the abbreviated day name, the abbreviated month
                    // name and the day number with no leading zero, in the current culture.
                    return _rescheduledNote = _rescheduledDate.ToString("ddd MMM d");
                }
            }
            set { _rescheduledNote = value; }
        }
        /// <summary>
        /// ScrimmageIndstr: string
        /// </summary>
        [DataMember]
        [DALColumn("scrimmage_ind")]
        public string ScrimmageIndstr
        {
            // Shares the scrimmage_ind column with ScrimmageInd, where the stored values are the
            // text Yes or No that BuildScheduleXml writes.
            get { return this._scrimmageIndstr; }
            set
            {
                this.MakeDirty();
                this._scrimmageIndstr = value;
                // The comparison lower-cases the value first, so "Yes", "YES" and "yes" all match;
                // any other text leaves _scrimmageInd as it was.
                if (this._scrimmageIndstr.ToLower() == "yes")
                {
                    // This setter can only turn the flag on; a later "No" does not reset it to
                    // false.
                    this._scrimmageInd = true;
                }
            }
        }

        /// <summary>
        /// ShowDetails Bool
        /// </summary>
        [DataMember]
        [DALColumn("show_details")]
        public bool ShowDetails
        {
            get;
            set;
        }
        /// <summary>
        /// RoomId Int32
        /// </summary>
        [DALColumn("room_id")]
        [DataMember]
        public int RoomId
        {
            get;
            set;
        }



        /// <summary>
        /// TransportationId Int
        /// </summary>
        [DALColumn("transportation_id")]
        [DataMember]
        public int TransportationId
        {
            get;
            set;
        }

        /// <summary>
        /// TeamName string
        /// </summary>
        /// 
        [DataMember]
        [DALColumn("course_title")]
        public string TeamName
        {
            get;
            set;
        }


        /// <summary>
        /// CanEdit boolean
        /// </summary>
        /// 
        [DataMember]
        [DALColumn("can_edit")]
        public bool CanEdit
        {
            get;
            set;
        }

        /// <summary>
        /// MeetInd int
        /// </summary>
        /// 
        [DALColumn("meet_ind")]
        [DataMember]
        public int MeetInd
        {
            get;
            set;
        }

        /// <summary>
        /// Distinguishes dual games from dual meets.
        /// </summary>
        /// 
        [DALColumn("show_versus")]
        [DataMember]
        public int ShowVersus
        {
            get;
            set;
        }
        /// <summary>
        /// HighlightId
        /// </summary>
        private int _highlightId;
        /// <summary>
        /// HighlightId
        /// </summary>
        [DALColumn("news_id")]
        [DataMember]
        public int HighlightId
        {
            get { return this._highlightId; }
            set
            {
                this.MakeDirty();
                this._highlightId = value;
            }
        }

        /// <summary>
        /// Directions string.
        /// </summary>
        private string _directions;
        /// <summary>
        /// MapUrl string.
        /// </summary>
        private string _mapUrl;
        /// <summary>
        /// Directions string.
        /// </summary>
        [DataMember]
        [DALColumn("directions")]
        public string Directions
        {
            get { return this._directions; }
            set
            {
                this.MakeDirty();
                this._directions = value;
            }
        }
        /// <summary>
        /// MapUrl string.
        /// </summary>
        [DataMember]
        [DALColumn("map_url")]
        public string MapUrl
        {
            get { return this._mapUrl; }
            set
            {
                this.MakeDirty();
                this._mapUrl = value;
            }
        }
        [DataMember]
        public bool ShowDirections
        {
            get
            {
                // True when the room id is positive, or when a location is set together with
                // either directions text or an address. For example, LocationId 3 with empty
                // Directions, a null AddressId and RoomId 0 gives false; adding AddressId 12 makes
                // it true.
                if ((this.LocationId != null && (!String.IsNullOrEmpty(this.Directions)  || this.AddressId != null)) || this.RoomId > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                this._ShowDirections = value;
            }
        }
        /// <summary>
        /// ScheduleType int
        /// </summary>
        private int _scheduleType;
        /// <summary>
        /// ScheduleType int
        /// </summary>
        [DALColumn("schedule_type")]
        [DataMember]
        public int ScheduleType
        {
            // Sent to the provider as scheduleType by the list overload of AthleticScheduleGet as
            // a separate argument, not read from this property; here it is only stored and marked
            // dirty.
            get { return this._scheduleType; }
            set
            {
                this.MakeDirty();
                this._scheduleType = value;
            }
        }

        /// <summary>
        /// GetOppName: string
        /// </summary>
        /// <param name="index">index: int</param>
        /// <returns>OpponentName: string</returns>
        private string GetOppName(int index)
        {
            // An empty slot reads as an empty string, so the numbered name properties never return
            // null for a missing opponent.
            if (_opponents[index] == null)
            {
                return "";
            }
            else
            {
                return _opponents[index].Name;
            }
        }
        /// <summary>
        /// SetOppName: string
        /// </summary>
        /// <param name="index">index: int</param>
        /// <param name="value">OpponentName: string</param>
        private void SetOppName(int index, string value)
        {
            // A null or empty name clears the whole slot, which also drops any id, score or
            // winloss already set on it; a later empty name therefore wipes an id set earlier on
            // the same slot.
            if (string.IsNullOrEmpty(value))
            {
                _opponents[index] = null;
            }
            else
            {
                if (_opponents[index] == null)
                {
                    // A slot is created the first time a non-empty name arrives, so the other
                    // fields of a new slot start at their defaults.
                    _opponents[index] = new OpponentScore();
                }
                _opponents[index].Name = value;
            }
        }

        /// <summary>
        /// GetOppId: int
        /// </summary>
        /// <param name="index">index: int</param>
        /// <returns>OpponentId: int</returns>
        private int? GetOppId(int index)
        {
            // An empty slot gives null rather than 0, so callers can tell "no opponent" apart from
            // an id.
            if (_opponents[index] == null)
            {
                return null;
            }
            else
            {
                return _opponents[index].Id;
            }
        }
        /// <summary>
        /// SetOppId: int
        /// </summary>
        /// <param name="index">index: int</param>
        /// <param name="value">OpponentId: int</param>
        private void SetOppId(int index, int? value)
        {
            if (value == null)
            {
                // _showSelf is static and is set by ScoreBoardGet; while it is true a null id
                // leaves the slot and its other values in place instead of clearing them.
                if (!_showSelf)
                {
                    _opponents[index] = null;
                }
            }
            else
            {
                if (_opponents[index] == null)
                {
                    _opponents[index] = new OpponentScore();
                }
                // value is known to be non-null here, so Convert.ToInt32 just unwraps it.
                _opponents[index].Id = Convert.ToInt32(value);
            }
        }
        /// <summary>
        /// GetOppWinLoss: string
        /// </summary>
        /// <param name="index">index: int</param>
        /// <returns>WinLoss: string</returns>
        private string GetOppWinLoss(int index)
        {
            if (_opponents[index] == null)
            {
                return "";
            }
            else
            {
                return _opponents[index].WinLoss;
            }
        }
        /// <summary>
        /// SetOppWinLoss: string
        /// </summary>
        /// <param name="index">index: int</param>
        /// <param name="value">OpponentWinLoss: string</param>
        private void SetOppWinLoss(int index, string value)
        {

            // An empty winloss on an empty slot changes nothing, so blank score columns do not
            // create opponent entries.
            if (String.IsNullOrEmpty(value) && _opponents[index] == null)
            {

                //var it will create a null record when the sections settings are saved
                //there's no need to set the _opponents[index] 
                
            }
            else
            {
                if (_opponents[index] == null)
                {
                    _opponents[index] = new OpponentScore();
                }

                // Once a slot exists, even an empty or null winloss is stored, replacing the
                // earlier value.
                _opponents[index].WinLoss = value;
            }
        }
        /// <summary>
        /// GetOppScore: string
        /// </summary>
        /// <param name="index">index: int</param>
        /// <returns>OpponentScore: string</returns>
        private string GetOppScore(int index)
        {
            if (_opponents[index] == null)
            {
                return "";
            }
            else
            {
                return _opponents[index].Score;
            }
        }
        /// <summary>
        /// SetOppScore: string
        /// </summary>
        /// <param name="index">index: int</param>
        /// <param name="value">OpponentScore: string</param>
        private void SetOppScore(int index, string value)
        {
            // Same rule as SetOppWinLoss: an empty score on an empty slot is ignored.
            if (String.IsNullOrEmpty(value) && _opponents[index] == null)
            {
                //var it will create a null record when the sections settings are saved
                //there's no need to set the _opponents[index] 
                
            }
            else
            {
                if (_opponents[index] == null)
                {
                    _opponents[index] = new OpponentScore();
                }

                // On an existing slot any value is stored, including an empty one.
                _opponents[index].Score = value;
            }
        }
        /// <summary>
        /// opponent_name1: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string opponent_name1
        {
            get
            {
                // The numbered properties are one-based while the array is zero-based:
                // opponent_name1 reads slot 0 and opponent_name10 reads slot 9.
                return GetOppName(0);
            }
            set
            {
                SetOppName(0, value);
            }
        }
        /// <summary>
        /// opponent_id1: int (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public int? opponent_id1
        {
            get
            {
                // opponent_id1 maps to slot 0, the same slot as opponent_name1, winloss1 and
                // score1.
                return GetOppId(0);
            }
            set
            {
                SetOppId(0, value);
            }
        }

        /// <summary>
        /// opponent_name2: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string opponent_name2
        {
            get
            {
                // Slot 1, shared with opponent_id2, winloss2 and score2.
                return GetOppName(1);
            }
            set
            {
                SetOppName(1, value);
            }
        }
        /// <summary>
        /// opponent_id2: int (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public int? opponent_id2
        {
            get
            {
                return GetOppId(1);
            }
            set
            {
                SetOppId(1, value);
            }
        }
        /// <summary>
        /// opponent_name3: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string opponent_name3
        {
            get
            {
                return GetOppName(2);
            }
            set
            {
                SetOppName(2, value);
            }
        }
        /// <summary>
        /// opponent_id3: int (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public int? opponent_id3
        {
            get
            {
                return GetOppId(2);
            }
            set
            {
                SetOppId(2, value);
            }
        }
        /// <summary>
        /// opponent_name4: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string opponent_name4
        {
            get
            {
                return GetOppName(3);
            }
            set
            {
                SetOppName(3, value);
            }
        }
        /// <summary>
        /// opponent_id4: int (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public int? opponent_id4
        {
            get
            {
                return GetOppId(3);
            }
            set
            {
                SetOppId(3, value);
            }
        }
        /// <summary>
        /// opponent_id5: int (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public int? opponent_id5
        {
            get
            {
                // opponent_id5 is declared before opponent_name5 but still maps to slot 4.
                return GetOppId(4);
            }
            set
            {
                SetOppId(4, value);
            }
        }
        /// <summary>
        /// opponent_name5: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string opponent_name5
        {
            get
            {
                return GetOppName(4);
            }
            set
            {
                SetOppName(4, value);
            }
        }

        /// <summary>
        /// opponent_name6: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string opponent_name6
        {
            get
            {
                return GetOppName(5);
            }
            set
            {
                SetOppName(5, value);
            }
        }
        /// <summary>
        /// opponent_id6: int (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public int? opponent_id6
        {
            get
            {
                return GetOppId(5);
            }
            set
            {
                SetOppId(5, value);
            }
        }
        /// <summary>
        /// opponent_name7: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string opponent_name7
        {
            get
            {
                return GetOppName(6);
            }
            set
            {
                SetOppName(6, value);
            }
        }
        /// <summary>
        /// opponent_id7: int (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public int? opponent_id7
        {
            get
            {
                return GetOppId(6);
            }
            set
            {
                SetOppId(6, value);
            }
        }
        /// <summary>
        /// opponent_name8: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string opponent_name8
        {
            get
            {
                return GetOppName(7);
            }
            set
            {
                SetOppName(7, value);
            }
        }
        /// <summary>
        /// opponent_id8: int (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public int? opponent_id8
        {
            get
            {
                return GetOppId(7);
            }
            set
            {
                SetOppId(7, value);
            }
        }
        /// <summary>
        /// opponent_name9: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string opponent_name9
        {
            get
            {
                return GetOppName(8);
            }
            set
            {
                SetOppName(8, value);
            }
        }
        /// <summary>
        /// opponent_id9: int (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public int? opponent_id9
        {
            get
            {
                return GetOppId(8);
            }
            set
            {
                SetOppId(8, value);
            }
        }

        /// <summary>
        /// opponent_name10: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string opponent_name10
        {
            get
            {
                // opponent_name10 reads slot 9, the last of the ten slots the array starts with.
                return GetOppName(9);
            }
            set
            {
                SetOppName(9, value);
            }
        }
        /// <summary>
        /// opponent_id10: int (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public int? opponent_id10
        {
            get
            {
                return GetOppId(9);
            }
            set
            {
                SetOppId(9, value);
            }
        }
        /// <summary>
        /// winloss1: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string winloss1
        {
            get
            {
                // Slot 0; an empty result reads as an empty string.
                return GetOppWinLoss(0);
            }
            set
            {
                SetOppWinLoss(0, value);
            }
        }

        /// <summary>
        /// score1: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string score1
        {
            get
            {
                // Score text for slot 0, stored as a string, so values are not parsed or checked.
                return GetOppScore(0);
            }
            set
            {
                SetOppScore(0, value);
            }
        }


        /// <summary>
        /// winloss2: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string winloss2
        {
            get
            {
                return GetOppWinLoss(1);
            }
            set
            {
                SetOppWinLoss(1, value);
            }
        }
        /// <summary>
        /// score2: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string score2
        {
            get
            {
                return GetOppScore(1);
            }
            set
            {
                SetOppScore(1, value);
            }
        }
        /// <summary>
        /// winloss3: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string winloss3
        {
            get
            {
                return GetOppWinLoss(2);
            }
            set
            {
                SetOppWinLoss(2, value);
            }
        }
        /// <summary>
        /// score3: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string score3
        {
            get
            {
                return GetOppScore(2);
            }
            set
            {
                SetOppScore(2, value);
            }
        }
        /// <summary>
        /// winloss4: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string winloss4
        {
            get
            {
                return GetOppWinLoss(3);
            }
            set
            {
                SetOppWinLoss(3, value);
            }
        }
        /// <summary>
        /// score4: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string score4
        {
            get
            {
                return GetOppScore(3);
            }
            set
            {
                SetOppScore(3, value);
            }
        }
        /// <summary>
        /// score5: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string score5
        {
            get
            {
                return GetOppScore(4);
            }
            set
            {
                SetOppScore(4, value);
            }
        }
        /// <summary>
        /// winloss5: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string winloss5
        {
            get
            {
                return GetOppWinLoss(4);
            }
            set
            {
                SetOppWinLoss(4, value);
            }
        }

        /// <summary>
        /// winloss6: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string winloss6
        {
            get
            {
                return GetOppWinLoss(5);
            }
            set
            {
                SetOppWinLoss(5, value);
            }
        }
        /// <summary>
        /// score6: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string score6
        {
            get
            {
                return GetOppScore(5);
            }
            set
            {
                SetOppScore(5, value);
            }
        }
        /// <summary>
        /// winloss7: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string winloss7
        {
            get
            {
                return GetOppWinLoss(6);
            }
            set
            {
                SetOppWinLoss(6, value);
            }
        }
        /// <summary>
        /// score7: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string score7
        {
            get
            {
                return GetOppScore(6);
            }
            set
            {
                SetOppScore(6, value);
            }
        }
        /// <summary>
        /// winloss8: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string winloss8
        {
            get
            {
                return GetOppWinLoss(7);
            }
            set
            {
                SetOppWinLoss(7, value);
            }
        }
        /// <summary>
        /// score8: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string score8
        {
            get
            {
                return GetOppScore(7);
            }
            set
            {
                SetOppScore(7, value);
            }
        }
        /// <summary>
        /// winloss9: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string winloss9
        {
            get
            {
                return GetOppWinLoss(8);
            }
            set
            {
                SetOppWinLoss(8, value);
            }
        }
        /// <summary>
        /// score9: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string score9
        {
            get
            {
                return GetOppScore(8);
            }
            set
            {
                SetOppScore(8, value);
            }
        }

        /// <summary>
        /// winloss10: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string winloss10
        {
            get
            {
                return GetOppWinLoss(9);
            }
            set
            {
                SetOppWinLoss(9, value);
            }
        }
        /// <summary>
        /// score10: string (Property, no direct fill)
        /// </summary>
        [WebApiNotExposed]
        public string score10
        {
            get
            {
                return GetOppScore(9);
            }
            set
            {
                SetOppScore(9, value);
            }
        }

        /// <summary>
        /// ScheduleXml: string
        /// </summary>
        private string _scheduleXml = cNull.NullString;
        /// <summary>
        /// ScheduleXml: string
        /// </summary>
        [WebApiNotExposed]
        public string ScheduleXml
        {
            // Starts as cNull.NullString and holds the SCHEDULE XML only after BuildScheduleXml
            // has run during create or update.
            get { return this._scheduleXml; }
            set { this._scheduleXml = value; }
        }
        /// <summary>
        /// TransportationXml: string
        /// </summary>
        private string _transportationXml = cNull.NullString;
        /// <summary>
        /// TransportationXml: string
        /// </summary>
        [WebApiNotExposed]
        public string TransportationXml
        {
            // Replaced only when BuildTransportationXml finds a positive schedule id and
            // transportation rows for it; otherwise it keeps its earlier value.
            get { return this._transportationXml; }
            set { this._transportationXml = value; }
        }
        /// <summary>
        /// OfficialXml: string
        /// </summary>
        private string _officialXml = cNull.NullString;
        /// <summary>
        /// OfficialXml: string
        /// </summary>
        [WebApiNotExposed]
        public string OfficialXml
        {
            // Replaced only when BuildOfficialsXml finds a positive schedule id and an officials
            // table.
            get { return this._officialXml; }
            set { this._officialXml = value; }
        }
        /// <summary>
        /// WinLossXml: string
        /// </summary>
        private string _winLossXml = cNull.NullString;
        /// <summary>
        /// WinLossXml: string
        /// </summary>
        [WebApiNotExposed]
        public string WinLossXml
        {
            // Set by BuildScheduleXml to the RESULT XML of each opponent slot's score and winloss,
            // in the same pass that builds ScheduleXml.
            get { return this._winLossXml; }
            set { this._winLossXml = value; }
        }

        /// <summary>
        /// Variable to signal if we should display self game, based on scoreboard's setting.
        /// </summary>
        [ThreadStatic]
        private static bool _showSelf = false;
        /// <summary>
        /// AthleticScheduleGet Method: Gets an AthleticSchedule Item
        /// </summary>
        /// <param name="schoolId">School Id: int</param>
        /// <param name="loggedInUserId">LoggedIn User Id: int</param>
        /// <param name="teamId">Team Id: int</param>
        /// <param name="scheduleId">Schedule Id: int</param>
        /// <returns>AthleticSchedule</returns>
        public static AthleticSchedule AthleticScheduleGet(int schoolId, int loggedInUserId, int teamId, int scheduleId)
        {
            //Log Action
            cLogger.LogBLAction(schoolId, loggedInUserId, "AthleticScheduleGet", cEnum.ActionType.Select);
            // Full mode: the dataset holds the schedule row with winloss and score columns added
            // from the score rows, plus the team's publish_schedule column.
            DataSet dsSchedule = AthleticScheduleDataGet(schoolId, teamId, scheduleId, false);
            if (dsSchedule != null)
            {
                // Reads the first table's row through a reader over the dataset, so column names
                // are what map values onto the properties.
                AthleticSchedule _as = cCBO.FillType<AthleticSchedule>(dsSchedule.CreateDataReader());
                if (_as != null)
                {
                    // Team, school and schedule id are set from the arguments after filling, so
                    // they hold whatever the row carried for them.
                    AthleticTeam _team = new AthleticTeam();
                    _team.Id = teamId;
                    _as.school_id = schoolId;    
                    _as.AthleticTeam = _team;
                    _as.ScheduleId = scheduleId;
                    // The stored flag is the text Yes or No, so it is trimmed, lower-cased and
                    // compared to "yes"; a null column becomes false.
                    _as.ScrimmageInd = (cNull.CheckNull(dsSchedule.Tables[0].Rows[0]["scrimmage_ind"]).ToLower().Trim() == "yes");
                    // publish_schedule is the column AthleticScheduleDataGet copies in from the
                    // team's publish settings.
                    _as.PublishSchedule = cNull.CheckNullBoolean(dsSchedule.Tables[0].Rows[0]["publish_schedule"]);
                    // The row carries ten numbered groups of columns: opponent_idN, opponentN for
                    // the name, and winlossN and scoreN, which are added only for opponents that
                    // have a score row.
                    for (int _i = 1; _i <= 10; _i++)
                    {
                        // A group counts only when its opponent_idN text is non-empty, so a blank
                        // slot between two filled ones is skipped, not turned into an empty entry.
                        if (cNull.CheckNull(dsSchedule.Tables[0].Rows[0]["opponent_id" + _i]).Length > 0)
                        {
                            OpponentScore _os = new OpponentScore();
                            _os.Id = cNull.CheckNullInteger(dsSchedule.Tables[0].Rows[0]["opponent_id" + _i]);
                            _os.Name = cNull.CheckNull(dsSchedule.Tables[0].Rows[0]["opponent" + _i]);
                            _os.WinLoss = dsSchedule.Tables[0].Columns.Contains("winloss" + _i) ? cNull.CheckNull(dsSchedule.Tables[0].Rows[0]["winloss" + _i]) : "";
                            _os.Score = dsSchedule.Tables[0].Columns.Contains("score" + _i) ? cNull.CheckNull(dsSchedule.Tables[0].Rows[0]["score" + _i]) : "";
                            _as._opponents[_i - 1] = _os;
                        }
                    }
                }
                // May still be null when FillType produced no object from the dataset.
                return _as;
            }
            else
            {
                // AthleticScheduleDataGet returns null when the schedule row cannot be loaded, so
                // the caller gets null in that case.
                return null;
            }
        }

        /// <summary>
        /// ScoreBoardGet Method Gets a List of AthleticSchedules for Display on a Scoreboard
        /// </summary>
        /// <param name="schoolId">School Id: int</param>
        /// <param name="loggedInUserId">Logged In User Id: int</param>
        /// <param name="teamId">Team Id: int</param>
        /// <param name="startDate">Start Date: DateTime</param>
        /// <param name="endDate">End Date: DateTime</param>
        /// <param name="schoolYearLabel">School Year Label: string</param>
        /// <param name="includePractice">Include Practice Items?: bool</param>
        /// <param name="appInd">Is App: bool (determines whether to show private courses)</param>
        /// <returns>List of AthleticSchedule</returns>
        public static List<AthleticSchedule> ScoreBoardGet(int schoolId, int loggedInUserId,
                                            int teamId, DateTime startDate, DateTime endDate,
                                            string schoolYearLabel, bool includePractice, bool showSelf, bool appInd)
        {
            //Log Action
            cLogger.LogBLAction(schoolId, loggedInUserId, "ScoreBoardGet", cEnum.ActionType.Select);
            // dayCutOff goes to the provider as 1 only when the caller gave neither date; any
            // given date leaves it at 0.
            int dayCutOff = 0;
            if (cNull.IsNull(startDate) && cNull.IsNull(endDate))
            {
                dayCutOff = 1;
                // With no dates given, both ends become the current time and the provider gets
                // dayCutOff 1.
                startDate = System.DateTime.Now;
                endDate = System.DateTime.Now;
            }
            if (cNull.IsNull(startDate))
            {
                // With only a start date missing, the range opens at the smallest value SQL
                // Server's datetime type accepts, so the query has no lower bound.
                startDate = System.Data.SqlTypes.SqlDateTime.MinValue.Value;
            }
            if (cNull.IsNull(endDate))
            {
                // With only an end date missing, the range closes at the largest SQL Server
                // datetime, leaving no upper bound.
                endDate = System.Data.SqlTypes.SqlDateTime.MaxValue.Value;
            }
            // Set before filling so SetOppId sees it while rows are read; the field is per thread,
            // so the value stays in force on this thread until the next call changes it.
            _showSelf = showSelf;
            // teamId and schoolYearLabel are passed through to the provider as given;
            // includePractice is already a bool, so the conversion does not change it.
            IDataReader rd = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).ScoreBoardsGet(loggedInUserId, teamId, startDate, endDate, dayCutOff, schoolYearLabel, Convert.ToBoolean(includePractice), appInd);
            // The list is filled from the wrapping reader, not from the raw provider reader.
            IDataReader potentiallyCroppedReader = new ScoreboardPublishedFieldsEnforcer(rd);
            cList<AthleticSchedule> results = cCBO.FillList<AthleticSchedule>(potentiallyCroppedReader);
            foreach (AthleticSchedule result in results)
            {
                // school_id is stamped on each result because the save and delete paths cast it to
                // pick the database provider.
                result.school_id = schoolId;
            }
            // Only back-to-back repeats of a schedule id are removed, so the result depends on the
            // provider's row order.
            return filterDuplicateGames(results);
        }

        /// <summary>
        /// RecentScoresGet Method: Gets Recent Game Scores for a School
        /// </summary>
        /// <param name="schoolId">School Id: int</param>
        /// <param name="loggedInUserId">Logged In User Id: int</param>
        /// <param name="schoolYearLabel">School Year Label: string</param>
        /// <param name="startDate">date to start fetching result</param>
        /// <param name="endDate">end date to stop fetching results</param>
        /// <param name="numberOfDays">number of days to fetch score</param>        

        /// <param name="showScores">Show Score Option: int</param>
        /// (0-All, 1-All without Time, 2-Final 4 Periods, 3-Final All Periods)
        /// <returns>List of AthleticSchedule Objects</returns>
        public static List<AthleticSchedule> RecentScoresGet(int schoolId, int loggedInUserId, string schoolYearLabel,
            DateTime? startDate, DateTime? endDate, int? numberOfDays, int showScores)
        {
            //Log Action
            cLogger.LogBLAction(schoolId, loggedInUserId, "RecentScoresGet", cEnum.ActionType.Select);
            // No defaults are applied here; null dates or day counts go to the provider unchanged,
            // as does showScores.
            IDataReader rd = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).RecentScoresGet(schoolYearLabel, startDate, endDate, numberOfDays, showScores);

            // As in ScoreBoardGet, rows are filled through the wrapping reader before the school
            // id is stamped.
            IDataReader potentiallyCroppedReader = new ScoreboardPublishedFieldsEnforcer(rd);
            cList<AthleticSchedule> results = cCBO.FillList<AthleticSchedule>(potentiallyCroppedReader);
            foreach (AthleticSchedule result in results)
            {
                result.school_id = schoolId;
            }
            return results;
        }

        /// <summary>
        /// gets the next N top athletic events
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="numberOfRows">top N Rows</param>
        /// <returns></returns>
        public static List<AthleticSchedule> Alerts(int schoolId, int loggedInUserId, int? numberOfDays, int? showPractice, int? numberOfRows, string schoolYear, DateTime? startDate, DateTime? endDate)
        {
            //Log Action
            cLogger.LogBLAction(schoolId, loggedInUserId, "AthleticAlerts", cEnum.ActionType.Select);
            // All optional limits go to the provider unchanged, null included.
            IDataReader rd = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).AthleticAlerts(numberOfDays, showPractice, numberOfRows, schoolYear, startDate, endDate);
            IDataReader potentiallyCroppedReader = new ScoreboardPublishedFieldsEnforcer(rd);
            cList<AthleticSchedule> results = cCBO.FillList<AthleticSchedule>(potentiallyCroppedReader);
            foreach (AthleticSchedule result in results)
            {
                result.school_id = schoolId;
            }
            return results;
        }

        public static List<AthleticSchedule> Alerts(int schoolId, int loggedInUserId, int numberOfDays, int showPractice)
        {
            // Leaves the row count, school year and date range empty, so only the day count and
            // practice option narrow the query.
            return Alerts(schoolId, loggedInUserId, numberOfDays, showPractice, null, null, null, null);
        }

        /// <summary>
        /// Get the list of upcoming games
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="showPractice"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public static List<AthleticSchedule> UpcomingGamesGet(int schoolId, int loggedInUserId, int showPractice, DateTime startDate, DateTime endDate)
        {
            //Log Action
            cLogger.LogBLAction(schoolId, loggedInUserId, "UpcomingGamesGet", cEnum.ActionType.Select);
            // A missing start date becomes the current time.
            if (cNull.IsNull(startDate))
            {
                startDate = System.DateTime.Now;
            }
            if (cNull.IsNull(endDate))
            {
                // A missing end date becomes seven days after the current time, so with no dates
                // at all the window is now to one week ahead.
                endDate = System.DateTime.Now;
                endDate = endDate.AddDays(7); 
            }
            // Passes team 0, dayCutOff 0, no school year and appInd true; Convert.ToBoolean turns
            // any non-zero showPractice into true, so 2 means the same as 1.
            IDataReader rd = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).ScoreBoardsGet(loggedInUserId, 0, startDate, endDate, 0, null, Convert.ToBoolean(showPractice), true);

            // The same wrapping reader is used as in the scoreboard, recent score and alert
            // queries.
            IDataReader potentiallyCroppedReader = new ScoreboardPublishedFieldsEnforcer(rd);
            cList<AthleticSchedule> results = cCBO.FillList<AthleticSchedule>(potentiallyCroppedReader);

            foreach (AthleticSchedule result in results)
            {
                result.school_id = schoolId;
            }
            return results;
        }

        #region Data Operations

        /// <summary>
        /// AthleticScheduleDataGet Method: Get AthleticSchedule DataSet
        /// </summary>
        /// <param name="schoolId">School Id: int</param>
        /// <param name="teamId">Team Id: int</param>
        /// <param name="scheduleId">Schedule Id: int</param>
        /// <param name="publishSettingsOnly">Publish Settings Indicator: bool</param>
        /// <returns>DataSet</returns>
        private static DataSet AthleticScheduleDataGet(int schoolId, int teamId, int scheduleId, bool publishSettingsOnly)
        {
            // Stays null until the schedule row is loaded below.
            DataSet ds = null;
            if (!publishSettingsOnly)
            {
                // Score rows for the schedule, one for each opponent that has a result; the using
                // block disposes this reader.
                IDataReader rdScores = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).AthleticScheduleScoresGet(scheduleId);
                ds = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).AthleticScheduleItemGet(teamId, scheduleId);
                using (rdScores)
                {
                    // Each row names an opponent number, an opponent id, a winloss and a score.
                    while (rdScores.Read())
                    {
                        if (ds == null)
                            ds = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).AthleticScheduleItemGet(teamId, scheduleId);
                        // The score row is copied only when the schedule row's opponent_idN for
                        // that opponent number holds the same id. For example, opponent_num 2 with
                        // opponent_id 41 fills winloss2 and score2 only if opponent_id2 in the
                        // schedule row is 41.
                        if (cNull.CheckNullInteger(ds.Tables[0].Rows[0]["opponent_id" + cNull.CheckNull(((IDataRecord)rdScores)["opponent_num"])]) == cNull.CheckNullInteger(((IDataRecord)rdScores)["opponent_id"]))
                        {
                            // Each match adds its own pair of columns, so the reader is expected
                            // to give at most one score row per opponent number.
                            ds.Tables[0].Columns.Add("winloss" + cNull.CheckNull(((IDataRecord)rdScores)["opponent_num"]));
                            ds.Tables[0].Columns.Add("score" + cNull.CheckNull(((IDataRecord)rdScores)["opponent_num"]));
                            ds.Tables[0].Rows[0]["winloss" + cNull.CheckNull(((IDataRecord)rdScores)["opponent_num"])] = cNull.CheckNull(((IDataRecord)rdScores)["winloss"]);
                            ds.Tables[0].Rows[0]["score" + cNull.CheckNull(((IDataRecord)rdScores)["opponent_num"])] = cNull.CheckNull(((IDataRecord)rdScores)["score"]);
                        }

                    }
                }
                // No schedule row means no dataset, so the caller gets null here.
                if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return null;
                //Get Publish Settings
                rdScores = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).AthleticScheduleSettingsGet(teamId).CreateDataReader();
                using (rdScores)
                {
                    // Only the first settings row is read; when there is none, the
                    // publish_schedule column is not added at all.
                    if (rdScores.Read())
                    {
                        // The column is added untyped and then holds the raw settings value in row
                        // 0.
                        ds.Tables[0].Columns.Add("publish_schedule");
                        ds.Tables[0].Rows[0]["publish_schedule"] = ((IDataRecord)rdScores)["publish_schedule"];
                    }
                }
            }
            else
            {
                //Get Publish Setting Only
                ds = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).AthleticScheduleSettingsGet(teamId);
            }
            // In settings-only mode this is the provider's dataset as returned, with no schedule
            // row in it.
            return ds;
        }

        /// <summary>
        /// Sets Delete Method: Deletes the AthleticSchedule
        /// </summary>
        /// <param name="loggedInUserId">Logged In User Id: int</param>
        /// <returns>int: Unused</returns>
        protected override int DeleteObject(int loggedInUserId)
        {
            //Check for valid Relative Id field
            if (this.ScheduleId <= 0)
            {
                // A schedule id of 0 or less means the entry was never saved, so there is nothing
                // to delete.
                throw new cBLException("Schedule ID is Required for Delete: " + this.GetType().Name, ExceptionCode.requiredParameterMissing);
            }
            //Check for valid Team ID
            if (this.AthleticTeam.Id <= 0)
            {
                // The delete call needs the team as well as the schedule.
                throw new cBLException("Team ID is Required for Delete: " + this.GetType().Name, ExceptionCode.requiredParameterMissing);
            }
            //Log Action
            cLogger.LogBLAction((int)this.school_id, loggedInUserId, "AthleticScheduleDelete", cEnum.ActionType.Update);

            //Instantiate DAL and execute a delete operation
            ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider((int)this.school_id)).AthleticScheduleDelete(this.AthleticTeam.Id ?? 0, this.ScheduleId);

            // Always returns 0; the provider call's outcome is not read.
            return 0;
        }
        /// <summary>
        /// Create Object Method: Creates an AthleticSchedule Item
        /// </summary>
        /// <param name="loggedInUserId">Logged In User Id: int</param>
        /// <returns>ScheduleId: int</returns>
        protected override int CreateObject(int loggedInUserId)
        {
            //Log Action
            cLogger.LogBLAction((int)this.school_id, loggedInUserId, "AthleticSchedule.CreateObject", cEnum.ActionType.Update);
            // The team id is checked before anything is loaded or built, so a create without a
            // team fails without touching the database.
            if (cNull.CheckNullInteger(AthleticTeam.Id ?? 0) <= 0)
            {
                throw new cBLException("TeamId is Required for Create: " + this.GetType().Name, ExceptionCode.requiredParameterMissing);
            }
            // Settings-only mode with schedule id 0 loads just the team's publish settings; using
            // with a null dataset is allowed and skips disposal.
            using (var ds = AthleticScheduleDataGet((int)this.school_id, this.AthleticTeam.Id ?? 0, 0, true))
            {
                // When there are no settings, PublishSchedule keeps whatever the caller set.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) this.PublishSchedule = cNull.CheckNullBoolean(ds.Tables[0].Rows[0]["publish_schedule"]);
            }
            
            //Create XMLs
            this.BuildScheduleXml();
            this.BuildTransportationXml();
            this.BuildOfficialsXml();

            //Instantiate DAL and execute a create operation
            this.ScheduleId = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider((int)this.school_id)).AthleticScheduleSave(this, loggedInUserId);
            // Returns the id the provider handed back, which has just been stored in ScheduleId.
            return this.ScheduleId;
        }

        /// <summary>
        /// Update Method: Updates an AthleticSchedule Item
        /// </summary>
        /// <param name="loggedInUserId">Logged In User Id: int</param>
        /// <returns>Number of Rows Updated (success): int</returns>
        protected override int UpdateObject(int loggedInUserId)
        {
            //Log Action
            cLogger.LogBLAction((int)this.school_id, loggedInUserId, "AthleticSchedule.UpdateObject", cEnum.ActionType.Update);
            int _success = 0;
            // Throws when either the schedule id or the team id is 0 or less; both must be
            // positive for the update to go on.
            if (cNull.CheckNullInteger(this.ScheduleId) <= 0 || cNull.CheckNullInteger(this.AthleticTeam.Id) <= 0)
            {
                throw new cBLException("Schedule ID and TeamId are Required for Update: " + this.GetType().Name, ExceptionCode.requiredParameterMissing);
            }
            // The stored version is loaded so its opponents can be merged with the ones on this
            // object before the XML is built.
            AthleticSchedule _current = AthleticScheduleGet((int)this.school_id, loggedInUserId, this.AthleticTeam.Id ?? 0, this.ScheduleId);

            //Check for existing opponent records: if they exist and none are passed, 
            //keep the prior set
            this.Opponents = this.GetOpponentUpdates(_current.Opponents, this.Opponents);
            //Build XMLs
            this.BuildScheduleXml();
            // The XML builders must run after the opponent merge, because BuildScheduleXml reads
            // Opponents to write the opponent and result attributes.
            this.BuildTransportationXml();
            this.BuildOfficialsXml();
            //Instantiate DAL and execute an update operation
            _success = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider((int)this.school_id)).AthleticScheduleSave((IAthleticSchedule)this, loggedInUserId);
            // Returns the provider's save result as the update count.
            return _success;
        }

        /// <summary>
        /// AthleticScheduleGet Method: Get's a List of AthleticSchedule Items
        /// </summary>
        /// <param name="schoolId">School Id: int</param>
        /// <param name="teamId">Team Id: int</param>
        /// <param name="scheduleType">Schedule Type: int (Game, Practic, Etc)</param>
        /// <param name="dateSort">Date Sort Order: int</param>
        /// <param name="startDate">Filter Start Date: DateTime</param>
        /// <param name="endDate">Filter End Date: DateTime</param>
        /// <param name="userId">Logged In User Id: int</param>
        /// <param name="isLite">Lite Indicator: Excludes certain fields: bool</param>
        /// <returns>List: List<AthleticSchedule></returns>
        public static List<AthleticSchedule> AthleticScheduleGet(int schoolId, int teamId, int scheduleType, int dateSort, DateTime startDate, DateTime endDate, int userId, bool isLite)
        {
            // All filters go straight to the provider; nothing here logs, stamps the school id or
            // removes duplicates.
            cList<AthleticSchedule> _fillList = cCBO.FillList<AthleticSchedule>(((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).AthleticScheduleGet(teamId, scheduleType, dateSort, startDate, endDate, userId, isLite));
            return _fillList;
        }

        /// <summary>
        /// Passes the date change, notification and reschedule choices straight to the provider
        /// with no checks of its own.
        /// </summary>
        public static void AthleticScheduleDateChange(int schoolId, int scheduleId, DateTime newDate, bool sendNotification, bool reschedule, int loggedInUserId)
        {
            ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).AthleticScheduleDateChange(scheduleId, newDate, sendNotification, reschedule, loggedInUserId);
        }
        /// <summary>
        /// AthleticSchedulePublishSave: Updates the publish settings
        /// </summary>
        /// <param name="schoolId">School Id: int</param>
        /// <param name="sectionId">Section Id: int</param>
        /// <param name="publishGameSchedule">Publish Game Sceduled Ind: bool</param>
        /// <param name="sendGameNotif">Send Game Email Notif Ind: bool</param>
        /// <param name="publishPracticeSchedule">Publish Practice Schedule Ind: bool</param>
        /// <param name="sendPracticeNotif">Send Practice Notif Ind: bool</param>
        /// <param name="loggedInUserId">Logged In User Id: int</param>
        public static void AthleticSchedulePublishSave(int schoolId, int sectionId, bool publishGameSchedule, bool sendGameNotif, bool publishPracticeSchedule, bool sendPracticeNotif,int loggedInUserId)
        {
            ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).AthleticSchedulePublishSave(sectionId, publishGameSchedule, sendGameNotif, publishPracticeSchedule, sendPracticeNotif, loggedInUserId);
        }

        /// <summary>
        /// Gets the athletic schedule for display on the calendar
        /// </summary>
        /// <param name="schoolId">School Id: int</param>
        /// <param name="startDate">this is the start date for fetching the calendar. 
        /// Suppose a user has selected a weeklyView and now in the middle of navigation he wants to 
        /// navigate to the next month, so the calendar will fetch from now + temp days </param>
        /// <param name="scheduleDuration">number of days to fetch</param>
        /// <param name="userId">user id of logged in user</param>
        /// <param name="selectedSportLevels">list of sport levels</param>
        /// <param name="endDate">optional param</param>
        /// <returns>AthleticSchedule List</returns>
        public static List<AthleticSchedule> AthleticCalendarGet(int schoolId, DateTime startDate, int scheduleDuration, int userId, string selectedSportLevels, DateTime? endDate)
        {
            // An empty string means no sport level filter reaches the provider.
            string athleticOffering = string.Empty;
            // A null selectedSportLevels would throw here on Length, so callers pass an empty
            // string for no filter.
            if (selectedSportLevels.Length > 0)
            {
                // For example, "3,7" becomes an Offerings element holding two Offering elements
                // with offering_id 3 and 7.
                athleticOffering = BuildSportLevelXml(selectedSportLevels);
            }
            // endDate may be null; the provider gets it together with the duration in days.
            return cCBO.FillList<AthleticSchedule>(((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).AthleticCalendarGet(startDate, scheduleDuration, userId, athleticOffering, endDate));
        }
        #endregion

        #region Internal Operations
        /// <summary>
        /// GetOpponentUpdates: Gets Opponents and Relatives for Update
        /// </summary>
        /// <param name="existing">Existing List<OpponentScore></param>
        /// <param name="curr">Current List<OpponentScore></param>
        /// <returns>Resulting List<OpponentScore></returns>
        private List<OpponentScore> GetOpponentUpdates(List<OpponentScore> existing, List<OpponentScore> curr)
        {
            // Every filled opponent slot passed in must carry an id of at least 1, otherwise the
            // update fails here before any merge.
            if (curr != null && curr.Count > 0)
            {
                foreach (OpponentScore _o in curr)
                {
                    if (_o != null && cNull.CheckNullInteger(_o.Id) < 1)
                    {
                        throw new cBLException("ID is Required for AthleticOpponent: " + this.GetType().Name, ExceptionCode.requiredParameterMissing);
                    }
                }
            }
            if (existing != null && existing.Count > 0)
            {
                // An empty list is returned as the existing one itself, not a copy of it.
                if (curr == null || curr.Count == 0)
                {
                    curr = existing;
                    return curr;
                }
                else
                {
                    // List does not override Equals, so this compares references: it is true only
                    // when both names point to the same list object.
                    if (!curr.Equals(existing) && curr.Count < existing.Count)
                    {
                        for (int _i = 0; _i < existing.Count; _i++)
                        {
                            // Adds only the stored opponents at positions the new list does not
                            // reach. For example, stored [A, B, C] and new [X] give [X, B, C].
                            if (_i > (curr.Count - 1))
                            {
                                curr.Add(existing[_i]);
                            }
                        }
                        return curr;
                    }
                    else
                    {
                        // A new list at least as long as the stored one replaces it fully.
                        return curr;
                    }
                }
            }
            else
            {
                // With no stored opponents the new list is used as-is, even when it is empty.
                return curr;
            }
        }

        /// <summary>
        /// BuildScheduleXml Method: Builds Athletic Schedule Xml
        /// </summary>
        private void BuildScheduleXml()
        {
            // Two separate documents are built: SCHEDULE/ITEM for the entry's fields and opponent
            // ids, and RESULT/ITEM for each slot's score and winloss.
            XmlDocument _scheduleDoc = new XmlDocument();
            XmlElement _scheduleMain = _scheduleDoc.CreateElement("SCHEDULE");
            XmlElement _scheduleChild = _scheduleDoc.CreateElement("ITEM");

            XmlAttribute _attr = _scheduleDoc.CreateAttribute("title");
            // Every value goes in as an attribute of the single ITEM element, and the attribute
            // names match the column names used when reading.
            _attr.Value = cNull.CheckNull(this.Title);
            _scheduleChild.Attributes.Append(_attr);

            _attr = _scheduleDoc.CreateAttribute("gamedate");
            _attr.Value = cNull.CheckNull(this.Gamedate);
            _scheduleChild.Attributes.Append(_attr);

            _attr = _scheduleDoc.CreateAttribute("time");
            _attr.Value = cNull.CheckNull(this.Time);
            _scheduleChild.Attributes.Append(_attr);

            _attr = _scheduleDoc.CreateAttribute("rescheduled_ind");
            // The flags pass through cNull and then bool.ToString, so they are written as "True"
            // or "False".
            _attr.Value = cNull.CheckNullBoolean(cNull.GetNull(this.RescheduledInd)).ToString();
            _scheduleChild.Attributes.Append(_attr);

            _attr = _scheduleDoc.CreateAttribute("cancelled_ind");
            _attr.Value = cNull.CheckNullBoolean(cNull.GetNull(this.CancelledInd)).ToString();
            _scheduleChild.Attributes.Append(_attr);

            _attr = _scheduleDoc.CreateAttribute("publish_custom_ind");
            _attr.Value = cNull.CheckNullBoolean(cNull.GetNull(this.PublishCustomInd)).ToString();
            _scheduleChild.Attributes.Append(_attr);

            _attr = _scheduleDoc.CreateAttribute("homeaway");
            _attr.Value = cNull.CheckNull(this.HomeAway);
            _scheduleChild.Attributes.Append(_attr);

            // Venue and location are exclusive when saved. VenueId 4 with LocationId 9 writes
            // venue 4 and location 0; VenueId 0 with LocationId 9 writes venue 0 and location 9.
            if (cNull.CheckNullInteger(this.VenueId) > 0)
            {
                // Going through the property setter also marks the object dirty.
                this.LocationId = 0;
            }
            else if (cNull.CheckNullInteger(this.LocationId) > 0)
            {
                this.VenueId = 0;
            }
            _attr = _scheduleDoc.CreateAttribute("venue");
            // Both ids are written as integers in text form.
            _attr.Value = cNull.CheckNullInteger(this.VenueId).ToString();
            _scheduleChild.Attributes.Append(_attr);

            _attr = _scheduleDoc.CreateAttribute("location");
            _attr.Value = cNull.CheckNullInteger(this.LocationId).ToString();
            _scheduleChild.Attributes.Append(_attr);

            _attr = _scheduleDoc.CreateAttribute("departure_location");
            _attr.Value = cNull.CheckNull(this.DepartureLocation);
            _scheduleChild.Attributes.Append(_attr);

            //student dismissal time
            _attr = _scheduleDoc.CreateAttribute("student_dismissal_time");
            // Student dismissal, departure and pickup times are passed through as the text they
            // hold.
            _attr.Value = cNull.CheckNull(this.StudentDismissalTime);
            _scheduleChild.Attributes.Append(_attr);
           
            _attr = _scheduleDoc.CreateAttribute("departure_time");
            _attr.Value = cNull.CheckNull(this.DepartureTime);
            _scheduleChild.Attributes.Append(_attr);

            _attr = _scheduleDoc.CreateAttribute("pickuptime");
            _attr.Value = cNull.CheckNull(this.PickupTime);
            _scheduleChild.Attributes.Append(_attr);

            _attr = _scheduleDoc.CreateAttribute("uniform_color");
            _attr.Value = cNull.CheckNull(this.UniformColor);
            _scheduleChild.Attributes.Append(_attr);

            _attr = _scheduleDoc.CreateAttribute("attendance");
            // Attendance goes through cNull.CheckNullInteger before being turned into text.
            _attr.Value = cNull.CheckNullInteger(this.Attendance).ToString();
            _scheduleChild.Attributes.Append(_attr);

            _attr = _scheduleDoc.CreateAttribute("long_description");
            _attr.Value = cNull.CheckNull(this.Description);
            _scheduleChild.Attributes.Append(_attr);

            _attr = _scheduleDoc.CreateAttribute("league_ind");
            _attr.Value = cNull.CheckNullBoolean(cNull.GetNull(this.LeagueInd)).ToString();
            _scheduleChild.Attributes.Append(_attr);

            _attr = _scheduleDoc.CreateAttribute("scrimmage_ind");
            // Unlike the other flags, scrimmage is saved as "Yes" or "No", which matches the "yes"
            // test used when reading it back.
            if (cNull.CheckNullBoolean(cNull.GetNull(this.ScrimmageInd)))
            {
                _attr.Value = "Yes";
            }
            else
            {
                _attr.Value = "No";
            }
            _scheduleChild.Attributes.Append(_attr);

            _attr = _scheduleDoc.CreateAttribute("tournament_ind");
            _attr.Value = cNull.CheckNullBoolean(cNull.GetNull(this.TournamentInd)).ToString();
            _scheduleChild.Attributes.Append(_attr);

            _attr = _scheduleDoc.CreateAttribute("invitational_ind");
            _attr.Value = cNull.CheckNullBoolean(cNull.GetNull(this.InvitationalInd)).ToString();
            _scheduleChild.Attributes.Append(_attr);

            _attr = _scheduleDoc.CreateAttribute("playoff_ind");
            _attr.Value = cNull.CheckNullBoolean(cNull.GetNull(this.PlayoffInd)).ToString();
            _scheduleChild.Attributes.Append(_attr);

            _attr = _scheduleDoc.CreateAttribute("faculty_ind");
            _attr.Value = cNull.CheckNullBoolean(cNull.GetNull(this.FacultyInd)).ToString();
            _scheduleChild.Attributes.Append(_attr);

            _attr = _scheduleDoc.CreateAttribute("alumni_ind");
            _attr.Value = cNull.CheckNullBoolean(cNull.GetNull(this.AlumniInd)).ToString();
            _scheduleChild.Attributes.Append(_attr);

            _attr = _scheduleDoc.CreateAttribute("require_lunch");
            _attr.Value = cNull.CheckNullBoolean(cNull.GetNull(this.RequireLunch)).ToString();
            _scheduleChild.Attributes.Append(_attr);

            _attr = _scheduleDoc.CreateAttribute("require_dinner");
            _attr.Value = cNull.CheckNullBoolean(cNull.GetNull(this.RequireDinner)).ToString();
            _scheduleChild.Attributes.Append(_attr);

            XmlDocument _resultDoc = new XmlDocument();
            XmlElement _resultMain = _resultDoc.CreateElement("RESULT");
            XmlElement _resultChild = _resultDoc.CreateElement("ITEM");
            XmlAttribute _resultAttr;
            // A one-based counter, so the attribute suffixes match the numbered columns read by
            // AthleticScheduleGet.
            int _i = 1;
            //Build Opponent: OpponentScore Element/Attributes
            foreach (OpponentScore _o in this.Opponents)
            {
                // No more than ten opponents are written, even when a longer list was assigned
                // through Opponents.
                if (_i > 10)
                {
                    break;
                }
                // A filled slot writes its id into SCHEDULE and its score and winloss into RESULT
                // under the same number.
                if (_o != null)
                {
                    _attr = _scheduleDoc.CreateAttribute("opponent_id" + _i);
                    _attr.Value = cNull.CheckNullInteger(_o.Id).ToString();
                    _scheduleChild.Attributes.Append(_attr);

                    _resultAttr = _resultDoc.CreateAttribute("score" + _i);
                    _resultAttr.Value = cNull.CheckNull(_o.Score);
                    _resultChild.Attributes.Append(_resultAttr);

                    _resultAttr = _resultDoc.CreateAttribute("winloss" + _i);
                    _resultAttr.Value = cNull.CheckNull(_o.WinLoss);
                    _resultChild.Attributes.Append(_resultAttr);
                }
                else
                {
                    // An empty slot still writes empty attributes so later slots keep their
                    // numbers. For example, [A, null, B] gives opponent_id1 = A's id, opponent_id2
                    // empty and opponent_id3 = B's id.
                    _attr = _scheduleDoc.CreateAttribute("opponent_id" + _i);
                    _attr.Value = "";
                    _scheduleChild.Attributes.Append(_attr);

                    _resultAttr = _resultDoc.CreateAttribute("score" + _i);
                    _resultAttr.Value = "";
                    _resultChild.Attributes.Append(_resultAttr);

                    _resultAttr = _resultDoc.CreateAttribute("winloss" + _i);
                    _resultAttr.Value = "";
                    _resultChild.Attributes.Append(_resultAttr);
                }
                // The counter moves on for empty slots too.
                _i++;
            }
            _resultMain.AppendChild(_resultChild);
            _resultDoc.AppendChild(_resultMain);
            // The result XML replaces any earlier value each time this runs.
            this._winLossXml = _resultDoc.OuterXml;

            _scheduleMain.AppendChild(_scheduleChild);
            _scheduleDoc.AppendChild(_scheduleMain);
            // The schedule XML is taken only after the ITEM has been attached to SCHEDULE and
            // SCHEDULE to the document.
            this._scheduleXml = _scheduleDoc.OuterXml;
        }
        /// <summary>
        /// BuildTransportationXml Method: Updates Transportation if Exists
        /// </summary>
        private void BuildTransportationXml()
        {
            // Only an entry that already has a positive schedule id asks for transportation rows,
            // so on a first create the field keeps its earlier value.
            if (this.ScheduleId > 0 && !(this.AthleticTeam.Id <= 0))
            {
                using (DataSet _ds = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider((int)this.school_id)).AthleticTransportationGet(this.AthleticTeam.Id ?? 0, this.ScheduleId))
                {
                    // A null dataset or one with no tables also leaves the field unchanged.
                    if (_ds != null && _ds.Tables.Count > 0)
                    {
                        // Only the first table is turned into XML.
                        XmlDocument _xmlCurr = BuildTransportationXml(_ds.Tables[0]);
                        this._transportationXml = _xmlCurr.OuterXml;
                    }
                }
            }
        }
        /// <summary>
        /// BuildTransportationXml Method: Builds Transportation Xml if any
        /// </summary>
        /// <param name="transportationData">Athletic Transportation Rows (DataTable)</param>
        /// <returns>XmlDocument</returns>
        private static XmlDocument BuildTransportationXml(DataTable transportationData)
        {
            // With no rows the document stays empty, and its OuterXml is an empty string, which
            // then replaces the field.
            XmlDocument _xmlCurr = new XmlDocument();
            if (transportationData.Rows.Count > 0)
            {
                XmlElement _rootCurr = _xmlCurr.CreateElement("Root");
                XmlElement _dataCurr;
                XmlAttribute _attrCurr;
                // One Data element per row, carrying transportation_id, capacity, begin_use and
                // end_use as text.
                foreach (DataRow _dr in transportationData.Rows)
                {
                    _dataCurr = _xmlCurr.CreateElement("Data");

                    _attrCurr = _xmlCurr.CreateAttribute("transportation_id");
                    // Each value goes through cNull.CheckNull, so DBNull columns do not reach the
                    // XmlAttribute.
                    _attrCurr.Value = cNull.CheckNull(_dr["transportation_id"]);
                    _dataCurr.Attributes.Append(_attrCurr);

                    _attrCurr = _xmlCurr.CreateAttribute("capacity");
                    _attrCurr.Value = cNull.CheckNull(_dr["capacity"]);
                    _dataCurr.Attributes.Append(_attrCurr);

                    _attrCurr = _xmlCurr.CreateAttribute("begin_use");
                    _attrCurr.Value = cNull.CheckNull(_dr["begin_use"]);
                    _dataCurr.Attributes.Append(_attrCurr);

                    _attrCurr = _xmlCurr.CreateAttribute("end_use");
                    _attrCurr.Value = cNull.CheckNull(_dr["end_use"]);
                    _dataCurr.Attributes.Append(_attrCurr);

                    _rootCurr.AppendChild(_dataCurr);
                }
                // Root is attached only after all rows are added, and only when there was at least
                // one row.
                _xmlCurr.AppendChild(_rootCurr);
            }
            return _xmlCurr;
        }

        /// <summary>
        /// BuildOfficialsXml: Update Offical Xml if any
        /// </summary>
        private void BuildOfficialsXml()
        {
            // As with transportation, officials are read only for an entry with a positive
            // schedule id; the provider gets the schedule id alone.
            if (this.ScheduleId > 0 && !(this.AthleticTeam.Id <= 0))
            {
                using (DataSet _ds = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider((int)this.school_id)).AthleticOfficaialsGet(this.ScheduleId))
                {
                    if (_ds != null && _ds.Tables.Count > 0)
                    {
                        // Only the first table is used; an empty table makes the field an empty
                        // string.
                        XmlDocument _xmlCurr = BuildOfficialsXml(_ds.Tables[0]);
                        this._officialXml = _xmlCurr.OuterXml;
                    }
                }
            }
        }
        /// <summary>
        /// BuildOfficialsXml: Builds Official Xml if any
        /// </summary>
        /// <param name="officialsData">Athletic Official Rows (DataTable)</param>
        /// <returns>XmlDocument</returns>
        private static XmlDocument BuildOfficialsXml(DataTable officialsData)
        {
            // An empty table gives an empty document whose OuterXml is an empty string.
            XmlDocument _xmlCurr = new XmlDocument();
            if (officialsData.Rows.Count > 0)
            {
                XmlElement _rootCurr = _xmlCurr.CreateElement("Root");
                XmlElement _dataCurr;
                XmlAttribute _attrCurr;
                // One Data element per official row, carrying user_id, official_type_id, payamt
                // and sort_order as text.
                foreach (DataRow _dr in officialsData.Rows)
                {
                    _dataCurr = _xmlCurr.CreateElement("Data");

                    _attrCurr = _xmlCurr.CreateAttribute("user_id");
                    _attrCurr.Value = cNull.CheckNull(_dr["user_id"]);
                    _dataCurr.Attributes.Append(_attrCurr);

                    _attrCurr = _xmlCurr.CreateAttribute("official_type_id");
                    _attrCurr.Value = cNull.CheckNull(_dr["official_type_id"]);
                    _dataCurr.Attributes.Append(_attrCurr);

                    _attrCurr = _xmlCurr.CreateAttribute("payamt");
                    _attrCurr.Value = cNull.CheckNull(_dr["payamt"]);
                    _dataCurr.Attributes.Append(_attrCurr);

                    _attrCurr = _xmlCurr.CreateAttribute("sort_order");
                    _attrCurr.Value = cNull.CheckNull(_dr["sort_order"]);
                    _dataCurr.Attributes.Append(_attrCurr);

                    _rootCurr.AppendChild(_dataCurr);
                }
                // Root is added only when at least one row was written.
                _xmlCurr.AppendChild(_rootCurr);
            }
            return _xmlCurr;
        }

        /// <summary>
        /// BuildSportLevelXml Method: Builds Sport Level Xml
        /// </summary>
        /// <param name="selectedSportLevels">comma separated list of selected sport levels</param>
        /// <returns>XmlDocument</returns>
        private static string BuildSportLevelXml(string selectedSportLevels)
        {
            // Returns the XML as a string even though the summary above says XmlDocument.
            string _xmlCurr = string.Empty;
            StringBuilder _stringBuilder = new StringBuilder();
            XmlWriter xmlWriter = null;
            // OmitXmlDeclaration keeps the string to the Offerings element alone, with no xml
            // declaration in front.
            XmlWriterSettings _xmlWriterSettings = new XmlWriterSettings
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };
            xmlWriter = XmlWriter.Create(_stringBuilder, _xmlWriterSettings);
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("Offerings");

            // Split on commas without trimming, so "3, 7" gives the ids "3" and " 7", and "3,,7"
            // gives an Offering with an empty offering_id.
            string[] _varSportLevels = selectedSportLevels.Split(',');
            foreach (string levelId in _varSportLevels)
            {
                xmlWriter.WriteStartElement("Offering");
                xmlWriter.WriteAttributeString("offering_id", levelId.ToString());
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            // Closing the writer flushes its buffer into the StringBuilder; reading the builder
            // before this could miss the end tags.
            xmlWriter.Close();
            _xmlCurr = _stringBuilder.ToString();
            return _xmlCurr;
        }

        /// <summary>
        /// filterDuplicateGames Method: Drops consecutive items that repeat the previous schedule id
        /// </summary>
        /// <param name="games">Games: cList<AthleticSchedule></param>
        /// <returns>Filtered cList<AthleticSchedule></returns>
        private static cList<AthleticSchedule> filterDuplicateGames(cList<AthleticSchedule> games)
        {
            cList<AthleticSchedule> _filtered = new cList<AthleticSchedule>();
            // The starting -1 makes the first game kept unless its own id is -1.
            AthleticSchedule _previous = new AthleticSchedule();
            _previous.ScheduleId = -1;
            foreach (AthleticSchedule _game in games)
            {
                // For example, ids 5, 5, 7, 5 become 5, 7, 5: only a repeat right after the same
                // id is dropped.
                if (_game.ScheduleId != _previous.ScheduleId)
                {
                    _filtered.Add(_game);
                }
                // The stored id is updated for every game, kept or dropped, so each is compared
                // with the one just before it.
                _previous.ScheduleId = _game.ScheduleId;
            }
            return _filtered;
        }
        #endregion

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _gamedateDisplay;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _rescheduledNote;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _ShowDirections;

        /// <summary>
        /// ScrimmageIndstr _scrimmageIndstr
        /// </summary>
        private string _scrimmageIndstr;

        /// <summary>
        /// Carries the pair of ids that the single-schedule AthleticScheduleGet needs, passed as
        /// the object id to Factory.getById.
        /// </summary>
        public class AthleticScheduleId
        {
            public int TeamId
            {
                get;
                set;
            }

            public int ScheduleId
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Hackery from the past years to fit into the ObjectFactory convention.
        /// </summary>
        public class Factory : IBaseFactory<IBaseObj>
        {
            /// <summary>
            /// An int can hold only one id, but the lookup needs both team and schedule ids, so
            /// this overload always throws.
            /// </summary>
            IBaseObj IBaseFactory<IBaseObj>.getById(int SchoolId, int loggedInUserId, int objId, cEnum.eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                throw new NotSupportedException();
            }

            IBaseObj IBaseFactory<IBaseObj>.getById(int SchoolId, int loggedInUserId, object objId, cEnum.eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                // The as cast turns an object of any other type into null, so a wrongly typed id
                // also ends in ArgumentNullException.
                AthleticScheduleId athleticScheduleId = objId as AthleticScheduleId;
                if (athleticScheduleId == null) throw new ArgumentNullException("objId", "Invalid schedule id provided.");
                // Hands over to the static AthleticScheduleGet; the permission type and requested
                // properties are not used.
                return AthleticSchedule.AthleticScheduleGet(SchoolId, loggedInUserId, athleticScheduleId.TeamId, athleticScheduleId.ScheduleId);
            }
        }
    }
}
