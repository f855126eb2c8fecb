/*
 * Maps one scheduled game or practice row to an object whose tracked setters mark it dirty, and
 * wraps the data provider calls that read, save and delete such rows. Reads go through static
 * methods that fill single objects or lists from provider readers. Most list reads pass the rows
 * through ScoreboardPublishedFieldsEnforcer first. The single-item read stitches score and
 * publish-setting columns onto the item row before filling. Opponents live in a fixed ten-slot
 * array reached through numbered properties and the Opponents list. Create and update must rebuild
 * the schedule, win/loss, transportation and officials XML strings before handing the object to
 * the provider save. A static flag set by ScoreBoardGet changes how a null opponent id is applied
 * on every instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using System.Xml;
using System.Security;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis ;
using System.Data.SqlTypes;


using quateBex ;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces ;
using quateBex.nBusObjInterfaces.nGroups ;
using quateBex.nBusObjInterfaces.nAthletics;


using clEnum.cEnum ;

using sellaRel.nBlExceptions  ;
using sellaRel.nGroups;
using System.Web.Services;

namespace sellaRel.nAthletics
{
    /// <summary>
    /// 
    ///  Definitions:
    ///  ------------
    ///  
    ///  scrimmage = practice: One can argue that these are the same.
    /// 
    ///  Business Rules:
    ///  ---------------
    ///  
    ///  None, AFAIK
    /// 
    ///  Database Objects:
    ///  -----------------
    ///  
    ///  Table(s):  ga_schedules 
    ///  Sproc(s):  naa1_recent_scores (get top 5 scores of played game)
    ///             naa1_scoreboards (get all upcoming and played games.)
    /// 
    /// </summary>
    [DataContract(Namespace = "")]
    [KnownType(typeof(AthleticTeam))]
	public class AthleticSchedule : BaseObj, IAthleticSchedule
    {
        /// <summary>
        /// Composite key that the Factory's object-typed getById expects. Both parts are needed
        /// because the single-item read is keyed by team and schedule together.
        /// </summary>
        public class AthleticScheduleId
        {
            public int TeamId { get; set; }
            public int ScheduleId { get; set; }
        }

        // internal pvars that are used in this class
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _gamedateDisplay;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _rescheduledNote;

        /// <summary>
        /// Per thread, so each request keeps whatever its last ScoreBoardGet call stored. While it
        /// is true, SetOppId leaves a slot in place when given a null id instead of clearing it.
        /// </summary>
        [ThreadStatic]
        static private bool _showSelf;

        // pvars that are defined by DALObjInterfaces
        private IAthleticTeam _athleticTeam ;
        private bool? _publishSchedule ;
        private string _title ;
        private DateTime _gamedate ;
        private string _time;
        private string _endtime ;
        private string _homeAway ;
        private int? _venueId ;
        private int? _addressId ;
        private int? _locationId;
        private string _location ;
        private string _departureLocation ;
        private string _studentDismissalTime ;
        private string _departureTime ;
        private string _pickupTime ;
        private string _uniformColor ;
        private int? _attendance ;
        private string _description ;
        private bool _rescheduledInd ;
        private bool _cancelledInd ;
        private bool _publishCustomInd ;
        private bool _leagueInd ;
        private bool _scrimmageInd ;
        private bool _tournamentInd ;
        private bool _invitationalInd ;
        private bool _playoffInd;
        private bool _facultyInd ;
        private bool _alumniInd ;
        private bool _practiceInd;
        private bool _requireLunch;
        private bool _requireDinner;
        private string _groupName ;
        private int _teamId ;
        private string _scrimmageIndstr ;
        private string _directions;
        private string _mapUrl;
        private int _highlightId ;
        private int _scheduleType;

        private DateTime _rescheduledDate;

        // pvars that are NOT defined by DALObjInterfaces
        private OpponentScore[] _opponents = new OpponentScore[10] ;
        /// <summary>
        /// These XML strings start as cNull.NullString and change only through the Build methods or
        /// their setters. ScheduleXml and WinLossXml are rebuilt on every create and update.
        /// Transportation and officials XML change only when the schedule and team ids pass the
        /// checks in their builders.
        /// </summary>
        private string _scheduleXml = cNull.NullString ;
        private string _transportationXml = cNull.NullString;
        private string _officialXml = cNull.NullString;
        private string _winLossXml = cNull.NullString;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _ShowDirections;

        [DALColumn("schedule_id")]
        [DataMember]
        public int ScheduleId
        {
            // The id is kept in BaseObj's internal_id, so an object with no id reads as 0. The
            // delete check and the transportation and officials builders treat 0 as not saved yet.
            get { return internal_id ?? 0; }
            set
            {
                MakeDirty();
                internal_id = value;
            }
        }

        /// <summary>
        /// Delete, create, update and the XML builders all read AthleticTeam.Id, so this must be
        /// set before any of them runs. AthleticScheduleGet sets it to a new team holding only the
        /// requested id.
        /// </summary>
        [DataMember]
        [DALSubInfo(typeof(AthleticTeam))]
        public IAthleticTeam AthleticTeam
        {
            get { return _athleticTeam; }
            set
            {
                MakeDirty();
                _athleticTeam = value;
            }
        }

        /// <summary>
        /// Nullable. CreateObject overwrites it from the team's stored settings whenever they load,
        /// and AthleticScheduleGet sets it from the stitched publish_schedule column, so a caller's
        /// value does not survive either path.
        /// </summary>
        [DALColumn("publish_schedule")]
        [DataMember]
        public bool? PublishSchedule
        {
            get { return _publishSchedule; }
            set
            {
                MakeDirty();
                _publishSchedule = value;
            }
        }

        [DALColumn("title")]
        [DataMember]
        public string Title
        {
            get { return _title; }
            set
            {
                MakeDirty();
                _title = value;
            }
        }

        /// <summary>
        /// Carries three DALColumn names for the same date, so result sets that name the date
        /// column differently can all fill this one property.
        /// </summary>
        [DALColumn("schedule_date")]
        [DALColumn("event_date_start")]
        [DataMember]
        [DALColumn("gamedate")]
        public DateTime Gamedate
        {
            get { return _gamedate; }
            set
            {
                MakeDirty();
                _gamedate = value;
            }
        }

        [DataMember(Name = "GameDateDisplay")]
        public string GameDateDisplay
        {
            get
            {
                // DateTime.MinValue stands for no date and gives an empty string. Otherwise the
                // text is the English DayOfWeek name, a comma and space, then the current
                // culture's short date, for example "Friday, " followed by that short date. The
                // getter also overwrites the backing field, so a value given to the setter is
                // replaced on the next read.
                if (_gamedate == DateTime.MinValue)
                {
                    return "";
                }
                else
                {
                    return _gamedateDisplay=string.Concat(_gamedate.DayOfWeek, ", ", _gamedate.ToShortDateString());
                }
                
            }
            set { _gamedateDisplay = value; }
        }

        /// <summary>
        /// start_time also maps to the TimeSpan StartTime further down, and end_time to both
        /// EndTime and EndTimeSpan. The string and TimeSpan forms of each time are separate
        /// properties.
        /// </summary>
        [DALColumn("time")]
        [DALColumn("start_time")]
        [DataMember]
        public string Time
        {
            get {return _time;}
            set
            {
                MakeDirty();
                _time = value;
            }
        }

        /// <summary>
        /// An auto-property without MakeDirty, so setting it alone does not mark the object
        /// changed. The same holds for the auto-properties from SectionId onward.
        /// </summary>
        [DALColumn("display_time")]
        [DataMember]
        public string DisplayTime
        {
            get;
            set;
        }

        [DALColumn("end_time")]
        [DataMember]
        public string EndTime
        {
            get { return _endtime; }
            set
            {
                MakeDirty();
                _endtime = value;
            }
        }

        [DALColumn("rescheduled_ind")]
        [DataMember]
        public bool RescheduledInd
        {
            get { return _rescheduledInd; }
            set
            {
                MakeDirty();
                _rescheduledInd = value;
            }
        }

        [DALColumn("cancelled_ind")]
        [DataMember]
        public bool CancelledInd
        {
            get { return _cancelledInd; }
            set
            {
                MakeDirty();
                _cancelledInd = value;
            }
        }


        [DALColumn("publish_custom_ind")]
        [DataMember]
        public bool PublishCustomInd
        {
            get { return _publishCustomInd; }
            set
            {
                MakeDirty();
                _publishCustomInd = value;
            }
        }

        [DALColumn("practice_ind")]
        [DataMember]
        public bool PracticeInd
        {
            get { return _practiceInd; }
            set
            {
                MakeDirty();
                _practiceInd = value;
            }
        }

        [DALColumn("homeaway")]
        [DataMember]
        public string HomeAway
        {
            get { return _homeAway; }
            set
            {
                MakeDirty();
                _homeAway = value;
            }
        }

        /// <summary>
        /// BuildScheduleXml keeps only one of VenueId and LocationId, with a positive venue taking
        /// precedence.
        /// </summary>
        [DALColumn("venue_id")]
        [DataMember]
        public int? VenueId
        {
            get { return _venueId; }
            set
            {
                MakeDirty();
                _venueId = value;
            }
        }

        [DALColumn("location_id")]
        [DataMember]
        public int? LocationId
        {
            get { return _locationId; }
            set
            {
                MakeDirty();
                _locationId = value;
            }
        }


        [DALColumn("address_id")]
        [DataMember]
        public int? AddressId
        {
            get { return _addressId; }
            set
            {
                MakeDirty();
                _addressId = value;
            }
        }


        /// <summary>
        /// Lower-case name kept as it stands. Two column names feed it, and WebApiNotExposed hides
        /// it from the web API.
        /// </summary>
        [WebApiNotExposed]
        [DALColumn("ath_location")]
        [DALColumn("location")]        
        [DataMember]
        public string location
        {
            get { return _location; }
            set
            {
                MakeDirty();
                _location = value;
            }
        }

        [DALColumn("departure_location")]
        [DataMember]
        public string DepartureLocation
        {
            get { return _departureLocation; }
            set
            {
                MakeDirty();
                _departureLocation = value;
            }
        }

        [DALColumn("student_dismissal_time")]
        [DataMember]
        public string StudentDismissalTime
        {
            get { return _studentDismissalTime; }
            set
            {
                MakeDirty();
                _studentDismissalTime = value;
            }
        }

        [DALColumn("departure_time")]
        [DataMember]
        public string DepartureTime
        {
            get { return _departureTime; }
            set
            {
                MakeDirty();
                _departureTime = value;
            }
        }

        [DALColumn("pickuptime")]
        [DataMember]
        public string PickupTime
        {
            get { return _pickupTime; }
            set
            {
                MakeDirty();
                _pickupTime = value;
            }
        }

        [DALColumn("uniform_color")]
        [DataMember]
        public string UniformColor
        {
            get { return _uniformColor; }
            set
            {
                MakeDirty();
                _uniformColor = value;
            }
        }

        [DALColumn("attendance")]
        [DataMember]
        public int? Attendance
        {
            get { return _attendance; }
            set
            {
                MakeDirty();
                _attendance = value;
            }
        }

        [DALColumn("long_description")]
        [DataMember]
        public string Description
        {
            get { return _description; }
            set
            {
                MakeDirty();
                _description = value;
            }
        }

        [DALColumn("league_ind")]
        [DataMember]
        public bool LeagueInd
        {
            get { return _leagueInd; }
            set
            {
                MakeDirty();
                _leagueInd = value;
            }
        }

        [DALColumn("scrimmage_ind")]
        [DataMember]
        public bool ScrimmageInd
        {
            get { return _scrimmageInd; }
            set
            {
                MakeDirty();
                _scrimmageInd = value;
            }
        }

        [DALColumn("tournament_ind")]
        [DataMember]
        public bool TournamentInd
        {
            get { return _tournamentInd; }
            set
            {
                MakeDirty();
                _tournamentInd = value;
            }
        }

        [DALColumn("invitational_ind")]
        [DataMember]
        public bool InvitationalInd
        {
            get { return _invitationalInd; }
            set
            {
                MakeDirty();
                _invitationalInd = value;
            }
        }

        [DALColumn("playoff_ind")]
        [DataMember]
        public bool PlayoffInd
        {
            get { return _playoffInd; }
            set
            {
                MakeDirty();
                _playoffInd = value;
            }
        }

        [DALColumn("faculty_ind")]
        [DataMember]
        public bool FacultyInd
        {
            get { return _facultyInd; }
            set
            {
                MakeDirty();
                _facultyInd = value;
            }
        }

        [DALColumn("alumni_ind")]
        [DataMember]
        public bool AlumniInd
        {
            get { return _alumniInd; }
            set
            {
                MakeDirty();
                _alumniInd = value;
            }
        }

        [DALColumn("require_lunch")]
        [DataMember]
        public bool RequireLunch
        {
            get { return _requireLunch; }
            set
            {
                MakeDirty();
                _requireLunch = value;
            }
        }

        [DALColumn("require_dinner")]
        [DataMember]
        public bool RequireDinner
        {
            get { return _requireDinner; }
            set
            {
                MakeDirty();
                _requireDinner = value;
            }
        }


        [DALColumn("groupname")]
        [DataMember]
        public string GroupName
        {
            get { return _groupName; }
            set
            {
                MakeDirty();
                _groupName = value;
            }
        }

        /// <summary>
        /// Filled from the id column and kept apart from AthleticTeam.Id. Save, delete and the XML
        /// builders read AthleticTeam.Id, not this value.
        /// </summary>
        [DALColumn("id")]
        [DataMember]
        public int TeamId
        {
            get { return _teamId; }
            set
            {
                MakeDirty();
                _teamId = value;
            }
        }

        [DALColumn("directions")]
        [DataMember]
        public string Directions
        {
            get { return _directions; }

            set
            {
                MakeDirty();
                _directions = value;
            }
        }

        [DALColumn("map_url")]
        [DataMember]
        public string MapUrl
        {
            get { return _mapUrl; }

            set
            {
                MakeDirty();
                _mapUrl = value;
            }
        }


        [DALColumn("news_id")]
        [DataMember]
        public int HighlightId
        {
            get { return _highlightId; }
            set
            {
                MakeDirty();
                _highlightId = value;
            }
        }


        /// <summary>
        /// Shares the scrimmage_ind column with ScrimmageInd but holds it as text. Only a
        /// case-insensitive "yes" changes the flag, and only to true. Any other text leaves
        /// ScrimmageInd as it was, so this setter never clears a flag that is already set.
        /// </summary>
        [DALColumn("scrimmage_ind")]
        [DataMember]
        public string ScrimmageIndstr
        {
            get
            {
                return _scrimmageIndstr;
            }
            set
            {
                MakeDirty();
                _scrimmageIndstr = value;

                if (_scrimmageIndstr.ToLower() == "yes")
                {
                    _scrimmageInd = true;
                }
                
            }
        }

        [DALColumn("schedule_type")]
        [DataMember]
        public int ScheduleType
        {
            get
            {
                return _scheduleType;
            }
            set
            {
                MakeDirty();
                _scheduleType = value;

            }
        }

        /// <summary>
        /// Two column names feed the section id. Like the other auto-properties below, it does not
        /// call MakeDirty.
        /// </summary>
        [DALColumn("section_id")]
        [DALColumn("lead_section_id")]
        [DataMember]
        public int SectionId
        {
            get;
            set;
        }


        [DataMember]
        [DALColumn("room_name")]
        public string RoomName
        {
            get;
            set;
        }

        [DALColumn("building_name")]
        [DataMember]
        public string BuildingName
        {
            get;
            set;
        }

        [DALColumn("opponent_names")]
        [DataMember]
        public string OpponentNames
        {
            get;
            set;
        }

        [DataMember]
        [DALColumn("schedule_type_text")]
        public string ScheduleTypeText
        {
            get;
            set;
        }


        [DataMember]
        [DALColumn("start_time")]
        public TimeSpan StartTime
        {
            get;
            set;
        }


        [DataMember]
        [DALColumn("end_time")]
        public TimeSpan EndTimeSpan
        {
            get;
            set;
        }

        /// <summary>
        /// Each read of the getter builds a new list from the ten-slot array. It therefore has ten
        /// entries, null where a slot is empty, and changes made to the returned list do not reach
        /// the array. Only assigning the property replaces the array. The array keeps at least ten
        /// slots, so the numbered opponent properties always find theirs; a null list leaves every
        /// slot empty.
        /// </summary>
        [DataMember]
        public List<OpponentScore> Opponents
        {
            get { return _opponents.ToList(); }
            set
            {
                _opponents = new OpponentScore[Math.Max(10, value == null ? 0 : value.Count)];
                if (value != null) { value.CopyTo(_opponents); }
            }
        }


        /// <summary>
        /// Filled from the reschedule_note column as a date. RescheduledNote turns it into display
        /// text.
        /// </summary>
        [DataMember]
        [DALColumn("reschedule_note")]
        public DateTime RescheduledDate
        {
            get { return _rescheduledDate; }
            set
            {
                MakeDirty();
                _rescheduledDate = value;
            }
        }

        [DataMember]
        public string RescheduledNote
        {
            get
            {
                // MinValue means no new date and gives an empty string. Otherwise the format gives
                // the abbreviated day name, the abbreviated month and the day number without a
                // leading zero, separated by spaces. As with GameDateDisplay, the getter
                // overwrites any value given to the setter.
                if (_rescheduledDate == DateTime.MinValue)
                {
                    return "";
                }
                else
                {
                    return _rescheduledNote = _rescheduledDate.ToString("ddd MMM d");
                }
                
            }
            set { _rescheduledNote = value; }
        }

        [DataMember]
        [DALColumn("show_details")]
        public bool ShowDetails
        {
            get;
            set;
        }


        [DALColumn("room_id")]
        [DataMember]
        public int RoomId 
        {
            get;
            set;
        }


        [DataMember]
        [DALColumn("transportation_id")]
        public int TransportationId
        {
            get;
            set;
        }


        [DataMember]
        [DALColumn("course_title")]
        public string TeamName
        {
            get;
            set;
        }


        [DataMember]
        [DALColumn("can_edit")]
        public bool CanEdit
        {
            get;
            set;
        }


        [DataMember]
        [DALColumn("meet_ind")]
        public int MeetInd
        {
            get;
            set;
        }

        [DataMember]
        [DALColumn("show_versus")]
        public int ShowVersus
        {
            get;
            set;
        }


        [DataMember]
        public bool ShowDirections
        {
            get
            {
                // && binds tighter than ||, so this reads as (LocationId set and either Directions
                // text or an AddressId) or RoomId above 0. Example: LocationId 5, empty
                // Directions, no AddressId and RoomId 0 gives false. The same values with RoomId 3
                // give true, whatever LocationId holds.
                if (LocationId.HasValue && ((!String.IsNullOrEmpty(Directions) || AddressId.HasValue)) || RoomId > 0)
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
                _ShowDirections = value;
            }
        }

        #region getters/setters for opponent-specific properties
        //  I delegate getters and setters to _opponents.
        // set values or not, dependiing
        string GetOppName(int index)
        {
            // Slot index 0 through 9 backs the numbered opponent properties 1 through 10. An empty
            // slot reads as an empty string here, as null from GetOppId, and as an empty string
            // for win/loss and score.
            if (_opponents[index] == null)
            {
                return "";
            }
            else
            {
                return _opponents[index].Name;
            }

        }
        void SetOppName(int index, string value)
        {
            // An empty or null name clears the whole slot, so the opponent's id, win/loss and
            // score go with it. A non-empty name creates the slot on first use.
            if (String.IsNullOrEmpty(value))
            {
                _opponents[index] = null;
            }
            else
            {
                if (_opponents[index] == null)
                {
                    _opponents[index] = new OpponentScore();
                }
                _opponents[index].Name = value;
            }
        }

        int? GetOppId(int index)
        {
            if (_opponents[index] == null)
            {
                return null;
            }
            else
            {
                return _opponents[index].Id;
            }

        }
        void SetOppId(int index, int? value)
        {
            // A null id clears the slot, and with it the name and score, unless the static
            // _showSelf flag is on. In that case the slot and its values stay as they were.
            if (value == null)
            {
                if (!_showSelf)
                {
                    _opponents[index] = null;
                }
            }
            else
            {
                // A non-null id creates the slot if needed, so an id can exist in a slot without a
                // name.
                if (_opponents[index] == null)
                {
                    _opponents[index] = new OpponentScore();
                }
                _opponents[index].Id = (int)value;
            }
        }

        string GetOppWinLoss(int index)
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
        void SetOppWinLoss(int index, string value)
        {
            // Empty text on an empty slot is ignored so that blank fields do not create opponents.
            // Empty text on an existing slot is stored as it is and does not remove the slot.
            if(String.IsNullOrEmpty(value) && _opponents[index] == null)
            {
                // do nothing, esp do NOT instantiate opponent object
                return;
            }

            if (_opponents[index] == null)
            {
                _opponents[index] = new OpponentScore();
            }
            _opponents[index].WinLoss = value;
        }

        string GetOppScore(int index)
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
        /// A score of "0" is non-empty text, so it creates or updates the slot like any other
        /// score. Only null or empty text is skipped, and only when the slot is empty.
        /// </summary>
        void SetOppScore(int index, string value)
        {
            // score can have a 0, so take account of that.
            if (String.IsNullOrEmpty(value) && _opponents[index] == null)
            {
                // do nothing, esp do NOT instantiate opponent object
                return;
            }
            if (_opponents[index] == null)
            {
                _opponents[index] = new OpponentScore();
            }
            _opponents[index].Score = value;
        }
        #endregion

        #region public properties NOT defined by DALObjInterfaces

        // ODD BALL: these would be legitimate properties if we were saving to the web.config,
        // db or somewhere else that we get a lot of. Instead hardcoded names makes these look
        // lik convenience methods but it is not.


        [WebApiNotExposed]
        public string opponent_name1 {
            // Each numbered property n reads and writes slot n minus 1, so opponent_name1,
            // opponent_id1, winloss1 and score1 all act on slot 0.
            get { return GetOppName(0);}
            set { SetOppName(0, value); }
        }
        [WebApiNotExposed]
        public int? opponent_id1 {
            get { return GetOppId(0); }
            set { SetOppId(0, value);}
        }
        [WebApiNotExposed]
        public string opponent_name2 {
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
            set { SetOppName(3, value); }
        }
        [WebApiNotExposed]
        public int? opponent_id4 {
            get { return GetOppId(3); }
            set { SetOppId(3, value); }
        }
        [WebApiNotExposed]
        public int? opponent_id5
        {
            get { return GetOppId(4); }
            set { SetOppId(4, value); }
        }
        [WebApiNotExposed]
        public string opponent_name5
        {
            get { return GetOppName(4); }
            set { SetOppName(4, value); }
        }
        [WebApiNotExposed]
        public string opponent_name6
        {
            get { return GetOppName(5); }
            set { SetOppName(5, value); }
        }
        [WebApiNotExposed]
        public int? opponent_id6
        {
            get { return GetOppId(5); }
            set { SetOppId(5, value); }
        }
        [WebApiNotExposed]
        public string opponent_name7
        {
            get { return GetOppName(6); }
            set { SetOppName(6, value); }
        }
        [WebApiNotExposed]
        public int? opponent_id7
        {
            get { return GetOppId(6); }
            set { SetOppId(6, value); }
        }
        [WebApiNotExposed]
        public string opponent_name8
        {
            get { return GetOppName(7); }
            set { SetOppName(7, value); }
        }
        [WebApiNotExposed]
        public int? opponent_id8
        {
            get { return GetOppId(7); }
            set { SetOppId(7, value); }
        }
        [WebApiNotExposed]
        public string opponent_name9
        {
            get { return GetOppName(8); }
            set { SetOppName(8, value); }
        }
        [WebApiNotExposed]
        public int? opponent_id9
        {
            get { return GetOppId(8); }
            set { SetOppId(8, value); }
        }
        [WebApiNotExposed]
        public string opponent_name10
        {
            get { return GetOppName(9); }
            set { SetOppName(9, value); }
        }
        [WebApiNotExposed]
        public int? opponent_id10
        {
            get { return GetOppId(9); }
            set { SetOppId(9, value); }
        }

        // get values for these which are additions to the DAL; they come from Score's opponents

        [WebApiNotExposed]
        public string winloss1
        {
            // Win/loss and score use the same slots as names and ids. Setting score3 on an empty
            // slot creates slot 2 with no name or id, and a later empty opponent_name3 clears it
            // again.
            get { return GetOppWinLoss(0); }
            set { SetOppWinLoss(0, value); }
        }
        [WebApiNotExposed]
        public string score1
        {
            get { return GetOppScore(0); }
            set { SetOppScore(0, value); }
        }

        [WebApiNotExposed]
        public string winloss2
        {
            get { return GetOppWinLoss(1); }
            set { SetOppWinLoss(1, value); }
        }
        [WebApiNotExposed]
        public string score2
        {
            get { return GetOppScore(1); }
            set { SetOppScore(1, value); }
        }
        [WebApiNotExposed]
        public string winloss3
        {
            get { return GetOppWinLoss(2); }
            set { SetOppWinLoss(2, value); }
        }
        [WebApiNotExposed]
        public string score3
        {
            get { return GetOppScore(2); }
            set { SetOppScore(2, value); }
        }
        [WebApiNotExposed]
        public string winloss4
        {
            get { return GetOppWinLoss(3); }
            set { SetOppWinLoss(3, value); }
        }
        [WebApiNotExposed]
        public string score4
        {
            get { return GetOppScore(3); }
            set { SetOppScore(3, value); }
        }

        [WebApiNotExposed]
        public string score5
        {
            get { return GetOppScore(4); }
            set { SetOppScore(4, value); }
        }

        [WebApiNotExposed]
        public string winloss5
        {
            get { return GetOppWinLoss(4); }
            set { SetOppWinLoss(4, value); }
        }

        [WebApiNotExposed]
        public string winloss6
        {
            get { return GetOppWinLoss(5); }
            set { SetOppWinLoss(5, value); }
        }
        [WebApiNotExposed]
        public string score6
        {
            get { return GetOppScore(5); }
            set { SetOppScore(5, value); }
        }

        [WebApiNotExposed]
        public string winloss7
        {
            get { return GetOppWinLoss(6); }
            set { SetOppWinLoss(6, value); }
        }
        [WebApiNotExposed]
        public string score7
        {
            get { return GetOppScore(6); }
            set { SetOppScore(6, value); }
        }
        [WebApiNotExposed]
        public string winloss8
        {
            get { return GetOppWinLoss(7); }
            set { SetOppWinLoss(7, value); }
        }
        [WebApiNotExposed]
        public string score8
        {
            get { return GetOppScore(7); }
            set { SetOppScore(7, value); }
        }

        [WebApiNotExposed]
        public string winloss9
        {
            get { return GetOppWinLoss(8); }
            set { SetOppWinLoss(8, value); }
        }
        [WebApiNotExposed]
        public string score9
        {
            get { return GetOppScore(8); }
            set { SetOppScore(8, value); }
        }

        [WebApiNotExposed]
        public string winloss10
        {
            get { return GetOppWinLoss(9); }
            set { SetOppWinLoss(9, value); }
        }
        [WebApiNotExposed]
        public string score10
        {
            get { return GetOppScore(9); }
            set { SetOppScore(9, value); }
        }

        /// <summary>
        /// Setting this directly lasts only until the next create or update, since BuildScheduleXml
        /// always replaces it.
        /// </summary>
        [WebApiNotExposed]
        public string ScheduleXml
        {
            get { return _scheduleXml ; }
            set { _scheduleXml = value; }
        }

        [WebApiNotExposed]
        public string TransportationXml
        {
            get { return _transportationXml; }
            set { _transportationXml = value; }
        }

        [WebApiNotExposed]
        public string OfficialXml
        {
            get { return _officialXml; }
            set { _officialXml = value; }
        }

        [WebApiNotExposed]
        public string WinLossXml
        {
            get { return _winLossXml; }
            set { _winLossXml = value; }
        }



        #endregion

        #region Public static business methods

        static public AthleticSchedule AthleticScheduleGet(int schoolId, int loggedInUserId, int teamId, int scheduleId) 
        {
            // Returns null when AthleticScheduleDataGet gives no DataSet, that is when the item
            // row cannot be loaded.
            DataSet ds = AthleticScheduleDataGet(schoolId, teamId, scheduleId, false) ;
            if (ds == null)
            {
                return null;
            }
            else
            {
                // CreateDataReader reads the stitched DataSet, so the winloss, score and
                // publish_schedule columns added to it are read like any other column.
                AthleticSchedule result = cCBO.FillType<AthleticSchedule>(ds.CreateDataReader());
                if (result != null)
                {
                    // The filled object does not know its team or school from the row alone, so
                    // both are set from the arguments. The schedule id is set even if the row
                    // carried one.
                    AthleticTeam athleticTeam = new AthleticTeam() { Id = teamId };
                    result.school_id = schoolId;
                    result.AthleticTeam = athleticTeam;

                    result.ScheduleId = scheduleId;
                    // scrimmage_ind arrives as text, so the flag is true only for "yes" after
                    // lowering and trimming, and false for anything else.
                    result.ScrimmageInd = cNull.CheckNull(ds.Tables[0].Rows[0]["scrimmage_ind"]).ToLower().Trim() == "yes";
                    result.PublishSchedule = cNull.CheckNullBoolean(ds.Tables[0].Rows[0]["publish_schedule"]);
                    

                    //  fill Opponents with data if it not null.
                    // account for Score usb-entity.
                    //  ASSUME that the IIdentity.Id is always non-null.

                    // see naa1_schedule_item for source.
                    for (int i = 1; i <= 10; i++)
                    {
                        // Opponent columns are numbered 1 through 10. A slot counts only when its
                        // opponent_id text is non-empty, and then an OpponentScore is built from
                        // that number's id, name, win/loss and score columns.
                        if (cNull.CheckNull(ds.Tables[0].Rows[0]["opponent_id" + i]).Length > 0)
                        {
                            OpponentScore oppObj = new OpponentScore()
                            {
                                Id = cNull.CheckNullInteger(ds.Tables[0].Rows[0]["opponent_id" + i]),
                                Name = cNull.CheckNull(ds.Tables[0].Rows[0]["opponent" + i]),
                                WinLoss = ds.Tables[0].Columns.Contains("winloss" + i) ? cNull.CheckNull(ds.Tables[0].Rows[0]["winloss" + i]) : "",
                                Score = ds.Tables[0].Columns.Contains("score" + i) ? cNull.CheckNull(ds.Tables[0].Rows[0]["score" + i]) : ""
                            };
                            result._opponents[i - 1] = oppObj;
                        }

                    }

                }

                return result;
            }


        }


        static public List<AthleticSchedule> ScoreBoardGet(int schoolId, int loggedInUserId, int teamId, DateTime startDate, DateTime endDate, string schoolYearLabel, Boolean includePractice, Boolean showSelf, Boolean appInd)
        {

            int  dateSort = 0 ;

            // When both dates are missing, dateSort becomes 1 and both ends of the window are the
            // current moment. Example: with no dates the call sends dateSort 1, start now and end
            // now. With only an end date, it sends dateSort 0 and a start of SqlDateTime.MinValue.
            if (cNull.IsNull(startDate) && cNull.IsNull(endDate))
            {
                dateSort = 1;
                startDate = System.DateTime.Now;
                endDate = System.DateTime.Now;
            }

            // A single missing bound becomes the SQL datetime extreme. The range is then open on
            // that side without going past what the database datetime type can hold.
            if (cNull.IsNull(startDate))
            {
                startDate = SqlDateTime.MinValue.Value;
            }

            if (cNull.IsNull(endDate))
            {
                endDate = SqlDateTime.MaxValue.Value;
            }

            // Stored in the per-thread static field. Any later SetOppId call on this thread sees
            // this caller's value until the next ScoreBoardGet changes it.
            _showSelf = showSelf;

            using (IDataReader idr = DbProviderFactory.GetDbProvider(schoolId).ScoreBoardsGet(loggedInUserId, teamId, startDate, endDate, dateSort, schoolYearLabel, Convert.ToBoolean(includePractice),appInd))
            {
                // The list is filled from ScoreboardPublishedFieldsEnforcer wrapped around the
                // provider reader, not from the provider reader directly. The nested using blocks
                // dispose both.
                using (IDataReader enforcePublishedDataFlushing = new ScoreboardPublishedFieldsEnforcer(idr))
                {
                    cList<AthleticSchedule> result = cCBO.FillList<AthleticSchedule>(enforcePublishedDataFlushing);

                    foreach (AthleticSchedule _item in result)
                    {
                        // school_id is not part of the rows, so it is stamped onto each item.
                        // Later delete, save and builder calls need it to pick the school's
                        // provider.
                        _item.school_id = schoolId;
                    }
                    // Only consecutive rows with the same ScheduleId are collapsed, so the
                    // provider's row order decides which duplicates go.
                    return filterDuplicateGames(result);
                }
            }
        }

        static public List<AthleticSchedule> RecentScoresGet(int schoolId, int loggedInUserId,
                string schoolYearLabel, DateTime? startDate, DateTime? endDate, int? numberOfDays, int showScores)
        {

            // Dates, day count and showScores go to the provider as given. Unlike ScoreBoardGet,
            // no defaults are filled in and no duplicate filtering is done.
            using (IDataReader idr = DbProviderFactory.GetDbProvider(schoolId).RecentScoresGet(schoolYearLabel, startDate, endDate, numberOfDays,showScores))
            {
                using (IDataReader enforcePublishedDataFlushing = new ScoreboardPublishedFieldsEnforcer(idr))
                {
                    cList<AthleticSchedule> result = cCBO.FillList<AthleticSchedule>(enforcePublishedDataFlushing);

                    foreach (AthleticSchedule _item in result)
                    {
                        _item.school_id = schoolId;
                    }
                    return result;
                }
            }

        }


        static public List<AthleticSchedule> Alerts(int schoolId, int loggedInUserId, int? numberOfDays, int? showPractice, int? numberOfRows, string schoolYear, DateTime? startDate, DateTime? endDate)
        {
            // Every filter is nullable and passed through unchanged. School id is stamped on each
            // item as in the other list reads.
            using (IDataReader idr = DbProviderFactory.GetDbProvider(schoolId).AthleticAlerts(numberOfDays, showPractice, numberOfRows, schoolYear, startDate, endDate))
            {
                using (IDataReader enforcePublishedDataFlushing = new ScoreboardPublishedFieldsEnforcer(idr))
                {
                    cList<AthleticSchedule> result = cCBO.FillList<AthleticSchedule>(enforcePublishedDataFlushing);

                    foreach (AthleticSchedule _item in result)
                    {
                        _item.school_id = schoolId;
                    }
                    return result;
                }
            }
        }

        static public List<AthleticSchedule> Alerts(int schoolId, int loggedInUserId, int numberOfDays, int showPractice)
        {
            // The int arguments convert to the nullable parameters. Row count, school year and
            // both dates go as null.
            return Alerts(schoolId, loggedInUserId, numberOfDays, showPractice, null, null, null,null);
        }


        static public List<AthleticSchedule> UpcomingGamesGet(int schoolId, int loggedInUserId, int showPractice, DateTime startDate, DateTime endDate)
        {
            // A missing start becomes now and a missing end becomes seven days from now, so with
            // no dates the window covers the coming week.
            if (cNull.IsNull(startDate))
            {
                startDate = System.DateTime.Now;
            }

            if (cNull.IsNull(endDate))
            {
                endDate = System.DateTime.Now;
                endDate = endDate.AddDays(7);
            }

            // Reuses the scoreboard query with team 0, dateSort 0, no school year and appInd true.
            // showPractice goes through Convert.ToBoolean, so any non-zero value is sent as true.
            // Unlike ScoreBoardGet, duplicates are not filtered and _showSelf is left unchanged.
            using (IDataReader idr = DbProviderFactory.GetDbProvider(schoolId).ScoreBoardsGet(loggedInUserId, 0, startDate, endDate, 0, null, Convert.ToBoolean(showPractice), true))
            {
                using (IDataReader enforcePublishedDataFlushing = new ScoreboardPublishedFieldsEnforcer(idr))
                {
                    cList<AthleticSchedule> result = cCBO.FillList<AthleticSchedule>(enforcePublishedDataFlushing);

                    foreach (AthleticSchedule _item in result)
                    {
                        _item.school_id = schoolId;
                    }
                    return result;
                }
            }
        }


        static DataSet AthleticScheduleDataGet(int schoolId, int teamId, int scheduleId, bool publishSettingsOnly)
        {
            // In settings-only mode the result is just the team's settings DataSet. Otherwise the
            // item DataSet is loaded after the scores query, and the method returns null when it
            // holds no item row.
            DataSet ds = null;

            if (!publishSettingsOnly)
            {

                // This SP can find more than 1 scheduled event.  This SUCKS and is poorly coded, but I am here to do a job.

                // for some reason naa1_schedule_item does not get the scores, it might be limitiation of SP sql.
                // I tried to fix in SSMS, but did not succeed, so I created this new SP just to get the scores.
                using (IDataReader idrScores = DbProviderFactory.GetDbProvider(schoolId).AthleticScheduleScoresGet(scheduleId))
                {
                    // get the base after already getting the score for the event, which avoids overwriting the sql query score.
                    ds = DbProviderFactory.GetDbProvider(schoolId).AthleticScheduleItemGet(teamId, scheduleId);
                    while (idrScores.Read())
                    {

                        // Each score row carries an opponent_num n. Its winloss and score are
                        // copied into new columns winlossn and scoren only when the item row's
                        // opponent_idn holds the same opponent id. Example: a row with
                        // opponent_num 2 and opponent_id 41 fills winloss2 and score2 when
                        // opponent_id2 is 41, and is skipped otherwise. Columns.Add throws for a
                        // name already in the table, so each opponent_num can match only once.
                        if (cNull.CheckNullInteger(ds.Tables[0].Rows[0]["opponent_id" + cNull.CheckNull(idrScores["opponent_num"])]) == cNull.CheckNullInteger(idrScores["opponent_id"]))
                        {
                            ds.Tables[0].Columns.Add("winloss" + cNull.CheckNull(idrScores["opponent_num"]));
                            ds.Tables[0].Columns.Add("score" + cNull.CheckNull(idrScores["opponent_num"]));
                            ds.Tables[0].Rows[0]["winloss" + cNull.CheckNull(idrScores["opponent_num"])] = cNull.CheckNull(idrScores["winloss"]);
                            ds.Tables[0].Rows[0]["score" + cNull.CheckNull(idrScores["opponent_num"])] = cNull.CheckNull(idrScores["score"]);
                        }
                    }
                }

                if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                    return null;

                // Add publishSchedule column.
                using (IDataReader ids = DbProviderFactory.GetDbProvider(schoolId).AthleticScheduleSettingsGet(teamId).CreateDataReader())
                {
                    // Only the first settings row is used, and its publish_schedule value is
                    // copied onto the single item row as a new column.
                    if (ids.Read())
                    {
                        ds.Tables[0].Columns.Add("publish_schedule");
                        ds.Tables[0].Rows[0]["publish_schedule"] = ids["publish_schedule"];

                    }
                }
            }
            else
            {
                // CreateObject uses this mode, since a new item has no schedule id to load.
                // Callers read publish_schedule from the first row of the first table.
                ds = DbProviderFactory.GetDbProvider(schoolId).AthleticScheduleSettingsGet(teamId);
            }

            return ds;
        }

        


        #endregion

        #region BaseObj implementations

        protected override int DeleteObject(int loggedInUserId)
        {
            // Both ids are checked before the provider call. The method returns 0 whatever the
            // provider does.
            if (ScheduleId <= 0)
            {
                throw new cBLException("Schedule ID is Required for Delete: " + this.GetType().Name
                    , ExceptionCode.InsufficientInformationForOperation);
            }
            if (AthleticTeam.Id <= 0)
            {
                throw new cBLException("Team ID is Required for Delete: " + this.GetType().Name
                    , ExceptionCode.InsufficientInformationForOperation);
            }

            // school_id must hold a value here, because the cast to int picks the provider for
            // that school.
            DbProviderFactory.GetDbProvider((int)school_id).AthleticScheduleDelete(AthleticTeam.Id ?? 0, ScheduleId);

            return 0;
        }




        protected override int CreateObject(int loggedInUserId)
        {
            // check all the required data is here
            if (cNull.CheckNullInteger(AthleticTeam.Id ?? 0) <= 0)
            {
                throw new cBLException("TeamId is Required for Create: " + this.GetType().Name
                    , ExceptionCode.InsufficientInformationForOperation);
            }
            // Runs in settings-only mode with schedule id 0. When settings come back,
            // PublishSchedule is replaced by the team's stored value, so a caller's setting is not
            // kept.
            using (DataSet ds = AthleticScheduleDataGet((int)school_id, AthleticTeam.Id ?? 0, 0, true))
            {
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    PublishSchedule = cNull.CheckNullBoolean(ds.Tables[0].Rows[0]["publish_schedule"]);
                }
            }

            // The builders run before the provider save, which receives this object. On create,
            // ScheduleId is still 0, so the transportation and officials builders leave their
            // strings unchanged. Only ScheduleXml and WinLossXml are fresh.
            BuildScheduleXml();
            BuildTransportationXml();
            BuildOfficialsXml();

            // The provider's return value becomes the new ScheduleId through the setter, which
            // also marks the object dirty.
            ScheduleId = (int)DbProviderFactory.GetDbProvider((int)school_id).AthleticScheduleSave(this, loggedInUserId);

            return ScheduleId;
        }



        protected override int UpdateObject(int loggedInUserId)
        {
            // The exception is raised when either id is non-positive; both are needed for the
            // update.
            if (cNull.CheckNullInteger(ScheduleId) <= 0 || cNull.CheckNullInteger(AthleticTeam.Id) <= 0)
            {
                throw new cBLException("Schedule ID and TeamId are Required for Update: " + this.GetType().Name
                    , ExceptionCode.InsufficientInformationForOperation);
            }

            // The stored item is reloaded so GetOpponentUpdates can keep stored opponents the
            // caller did not resend. The merged list replaces the whole slot array before the XML
            // is built.
            AthleticSchedule _existing = AthleticScheduleGet((int)school_id, loggedInUserId, AthleticTeam.Id ?? 0, ScheduleId);
            Opponents = GetOpponentUpdates(_existing != null ? _existing.Opponents : null, Opponents);
            BuildScheduleXml();
            BuildTransportationXml();
            BuildOfficialsXml();
            
            // Unlike create, the provider's return value is returned without being stored in
            // ScheduleId.
            int _retValue = (int)DbProviderFactory.GetDbProvider((int)school_id).AthleticScheduleSave(this, loggedInUserId);

            return _retValue;
        }



        #endregion

        #region Public static methods that will be turned into instance business methods and be
        // included in an BLL Collection class.

        static public List<AthleticSchedule> AthleticScheduleGet(int schoolId, int teamId, int scheduleType, int dateSort,
                                DateTime startDate, DateTime endDate, int userId, bool isLite)
        {
            // All filters go straight to the provider. Unlike the other list reads, school_id is
            // not stamped on these items and no reader wrapper is used.
            return cCBO.FillList<AthleticSchedule>(DbProviderFactory.GetDbProvider(schoolId).AthleticScheduleGet(teamId, scheduleType, dateSort, startDate, endDate, userId, isLite));
        }



        static public void AthleticScheduleDateChange(int schoolId, int scheduleId, DateTime newDate, Boolean sendNotification,
            Boolean reschedule, int loggedInUserId)
        {
            // Date, notification and reschedule flags go to the provider in one call. No object is
            // loaded or marked dirty.
            DbProviderFactory.GetDbProvider(schoolId).AthleticScheduleDateChange(scheduleId, newDate, sendNotification, reschedule, loggedInUserId);
        }


        /// <summary>
        /// publish_team does not need to be set via programming, SP handles is correctly. It is there for reading purposes.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="sectionId"></param>
        /// <param name="publishGameSchedule"></param>
        /// <param name="sendGameNotif"></param>
        /// <param name="publishPracticeSchedule"></param>
        /// <param name="sendPracticeNotif"></param>
        /// <param name="loggedInUserId"></param>
        static public void AthleticSchedulePublishSave(int schoolId, int sectionId, Boolean publishGameSchedule,
            Boolean sendGameNotif, Boolean publishPracticeSchedule, Boolean sendPracticeNotif, int loggedInUserId)
        {
            // A single provider call with the section id and the game and practice publish and
            // notify flags. Nothing is read back.
            DbProviderFactory.GetDbProvider(schoolId).AthleticSchedulePublishSave(sectionId, publishGameSchedule, sendGameNotif, publishPracticeSchedule, sendPracticeNotif, loggedInUserId);
        }

        // naa1_calendar_get
        static public List<AthleticSchedule> AthleticCalendarGet(int schoolId, DateTime startDate, int scheduleDuration, int userId,
                                                            string selectedSportLevels, DateTime? endDate)
        {
            // Sport levels arrive as a comma-separated id string. An empty string sends
            // String.Empty instead of XML.
            string sportLevelIdXml = String.Empty;
            if (selectedSportLevels.Length > 0)
            {
                sportLevelIdXml = BuildSportLevelXml(selectedSportLevels);
            }

            return cCBO.FillList<AthleticSchedule>(DbProviderFactory.GetDbProvider(schoolId).AthleticCalendarGet(startDate, scheduleDuration, userId, sportLevelIdXml, endDate));
        }






        #endregion

        #region Convenience (Helper) methods to assist coding ASP.NET page

        // It is worthwile to note that the existing code had this functionality right in the page code.
        List<OpponentScore> GetOpponentUpdates(List<OpponentScore> existing, List<OpponentScore> curr)
        {
            // Every opponent the caller sends must have an id of at least 1, or the whole update
            // fails before anything is built or saved.
            if (curr != null)
                if (curr.Count > 0)
                {
                    foreach (OpponentScore obj in curr)
                    {
                        if (obj != null && cNull.CheckNullInteger(obj.Id) < 1)
                        {
                            throw new cBLException("ID is Required for AthleticOpponent: " + this.GetType().Name
                                , ExceptionCode.InsufficientInformationForOperation);
                        }
                    }
                }

            if (existing != null)
                if (existing.Count > 0)
                {

                    // A caller that sends no opponents keeps the stored ones, so this path cannot
                    // clear every opponent.
                    if (curr == null || curr.Count == 0) // was not null, but is now, curr == null alreay considers curr == null since && is a short circuit
                    {
                        curr = existing;
                    }
                    else

                        if (curr.Equals(existing) == false) // new value
                        {
                            // List Equals compares references, so this branch runs whenever the
                            // two lists are different objects. A shorter list is padded from
                            // existing by position: existing [A, B, C] with curr [X] becomes [X,
                            // B, C]. A list as long as or longer than existing is returned as
                            // sent.
                            if (curr.Count < existing.Count) // new values, but less values than existing
                            {
                                // copy leftover existing to new opponents list
                                for (int i = 0; i < existing.Count; i++)
                                {
                                    if (i > curr.Count - 1)
                                    {
                                        curr.Add(existing[i]);
                                    }
                                }
                            }

                        }
                }

            return curr;
        }

        void BuildScheduleXml()
        {
            // Builds a SCHEDULE element holding one ITEM whose attributes carry the event fields,
            // plus a separate RESULT document for scores and win/loss. The first goes to
            // _scheduleXml and the second to _winLossXml. Flags are written with bool.ToString,
            // giving True or False.
            XmlDocument _xmlDoc = new XmlDocument();

            XmlElement _schedule = _xmlDoc.CreateElement("SCHEDULE");

            XmlElement _item = _xmlDoc.CreateElement("ITEM");
            XmlAttribute _xmlAtt = _xmlDoc.CreateAttribute("title");
            _xmlAtt.Value = cNull.CheckNull(Title);
            _item.Attributes.Append(_xmlAtt);

            _xmlAtt = _xmlDoc.CreateAttribute("gamedate");
            _xmlAtt.Value = cNull.CheckNull(Gamedate);
            _item.Attributes.Append(_xmlAtt);

            _xmlAtt = _xmlDoc.CreateAttribute("time");
            _xmlAtt.Value = cNull.CheckNull(Time);
            _item.Attributes.Append(_xmlAtt);

            _xmlAtt = _xmlDoc.CreateAttribute("rescheduled_ind");
            _xmlAtt.Value = cNull.CheckNullBoolean(cNull.GetNull(RescheduledInd)).ToString();
            _item.Attributes.Append(_xmlAtt);

            _xmlAtt = _xmlDoc.CreateAttribute("cancelled_ind");
            _xmlAtt.Value = cNull.CheckNullBoolean(cNull.GetNull(CancelledInd)).ToString();
            _item.Attributes.Append(_xmlAtt);

            _xmlAtt = _xmlDoc.CreateAttribute("publish_custom_ind");
            _xmlAtt.Value = cNull.CheckNullBoolean(cNull.GetNull(PublishCustomInd)).ToString();
            _item.Attributes.Append(_xmlAtt);

            _xmlAtt = _xmlDoc.CreateAttribute("homeaway");
            _xmlAtt.Value = cNull.CheckNull(HomeAway);
            _item.Attributes.Append(_xmlAtt);

            // It is not clear that giving a positive value for LocationId and VenueId will
            // cause problems in the SP, so do it here since we have the logic in place.


            if (VenueId > 0) { LocationId = 0; }
            // A positive venue takes precedence: VenueId 3 with LocationId 9 sets LocationId to 0
            // and writes venue 3 and location 0. The assignments go through the setters, so the
            // object itself changes and is marked dirty. A null id compares false and is left as
            // it is.
            if (LocationId > 0) { VenueId = 0; }

            _xmlAtt = _xmlDoc.CreateAttribute("venue");
            _xmlAtt.Value = cNull.CheckNullInteger(VenueId).ToString();
            _item.Attributes.Append(_xmlAtt);

            _xmlAtt = _xmlDoc.CreateAttribute("location");
            _xmlAtt.Value = cNull.CheckNullInteger(LocationId).ToString();
            _item.Attributes.Append(_xmlAtt);

            _xmlAtt = _xmlDoc.CreateAttribute("departure_location");
            _xmlAtt.Value = cNull.CheckNull(DepartureLocation);
            _item.Attributes.Append(_xmlAtt);

            _xmlAtt = _xmlDoc.CreateAttribute("student_dismissal_time");
            _xmlAtt.Value = cNull.CheckNull(StudentDismissalTime);
            _item.Attributes.Append(_xmlAtt);


            _xmlAtt = _xmlDoc.CreateAttribute("departure_time");
            _xmlAtt.Value = cNull.CheckNull(DepartureTime);
            _item.Attributes.Append(_xmlAtt);

            _xmlAtt = _xmlDoc.CreateAttribute("pickuptime");
            _xmlAtt.Value = cNull.CheckNull(PickupTime);
            _item.Attributes.Append(_xmlAtt);

            _xmlAtt = _xmlDoc.CreateAttribute("uniform_color");
            _xmlAtt.Value = cNull.CheckNull(UniformColor);
            _item.Attributes.Append(_xmlAtt);

            _xmlAtt = _xmlDoc.CreateAttribute("attendance");
            _xmlAtt.Value = cNull.CheckNullInteger(Attendance).ToString();
            _item.Attributes.Append(_xmlAtt);
            _xmlAtt = _xmlDoc.CreateAttribute("long_description");
            _xmlAtt.Value = cNull.CheckNull(Description);
            _item.Attributes.Append(_xmlAtt);

            _xmlAtt = _xmlDoc.CreateAttribute("league_ind");
            _xmlAtt.Value = cNull.CheckNullBoolean(cNull.GetNull(LeagueInd)).ToString();
            _item.Attributes.Append(_xmlAtt);

            // preserving how it was done an ASP.NET page.

            _xmlAtt = _xmlDoc.CreateAttribute("scrimmage_ind");
            // Unlike the other flags, scrimmage_ind is written as Yes or No. AthleticScheduleGet
            // and ScrimmageIndstr read it back in that text form.
            if (cNull.CheckNullBoolean(cNull.GetNull(ScrimmageInd)))
            {
                _xmlAtt.Value = "Yes";
            }
            else
            {
                _xmlAtt.Value = "No";
            }

            _item.Attributes.Append(_xmlAtt);

            _xmlAtt = _xmlDoc.CreateAttribute("tournament_ind");
            _xmlAtt.Value = cNull.CheckNullBoolean(cNull.GetNull(TournamentInd)).ToString();
            _item.Attributes.Append(_xmlAtt);

            _xmlAtt = _xmlDoc.CreateAttribute("invitational_ind");
            _xmlAtt.Value = cNull.CheckNullBoolean(cNull.GetNull(InvitationalInd)).ToString();
            _item.Attributes.Append(_xmlAtt);

            _xmlAtt = _xmlDoc.CreateAttribute("playoff_ind");
            _xmlAtt.Value = cNull.CheckNullBoolean(cNull.GetNull(PlayoffInd)).ToString();
            _item.Attributes.Append(_xmlAtt);

            _xmlAtt = _xmlDoc.CreateAttribute("faculty_ind");
            _xmlAtt.Value = cNull.CheckNullBoolean(cNull.GetNull(FacultyInd)).ToString();
            _item.Attributes.Append(_xmlAtt);

            _xmlAtt = _xmlDoc.CreateAttribute("alumni_ind");
            _xmlAtt.Value = cNull.CheckNullBoolean(cNull.GetNull(AlumniInd)).ToString();
            _item.Attributes.Append(_xmlAtt);

            _xmlAtt = _xmlDoc.CreateAttribute("require_lunch");
            _xmlAtt.Value = cNull.CheckNullBoolean(cNull.GetNull(RequireLunch)).ToString();
            _item.Attributes.Append(_xmlAtt);

            _xmlAtt = _xmlDoc.CreateAttribute("require_dinner");
            _xmlAtt.Value = cNull.CheckNullBoolean(cNull.GetNull(RequireDinner)).ToString();
            _item.Attributes.Append(_xmlAtt);
            //Opponents

            XmlDocument _OpponentResult = new XmlDocument();
            XmlElement _result2 = _OpponentResult.CreateElement("RESULT");
            XmlElement _itemResult2 = _OpponentResult.CreateElement("ITEM");
            XmlAttribute _xmlAttrib;
            // i is the 1-based opponent number. At most ten opponents are written, and any later
            // entries are ignored.
            int i = 1;

            foreach (OpponentScore _item2 in Opponents)
            {
                if (i > 10)
                    break;

                // Items may be null
                if (_item2 != null)
                {
                    // Each opponent writes opponent_idN on the schedule ITEM and scoreN and
                    // winlossN on the RESULT ITEM, so the two documents line up by number.
                    _xmlAtt = _xmlDoc.CreateAttribute("opponent_id" + i);
                    _xmlAtt.Value = cNull.CheckNullInteger(_item2.Id).ToString();
                    _item.Attributes.Append(_xmlAtt);

                    _xmlAttrib = _OpponentResult.CreateAttribute("score" + i);
                    _xmlAttrib.Value = cNull.CheckNull(_item2.Score);
                    _itemResult2.Attributes.Append(_xmlAttrib);

                    _xmlAttrib = _OpponentResult.CreateAttribute("winloss" + i);
                    _xmlAttrib.Value = cNull.CheckNull(_item2.WinLoss);
                    _itemResult2.Attributes.Append(_xmlAttrib);
                }
                else
                {
                    // An empty slot still writes empty attributes, which keeps later opponents at
                    // their own numbers. Slots filled at 1 and 3 give opponent_id1, an empty
                    // opponent_id2 and opponent_id3.
                    _xmlAtt = _xmlDoc.CreateAttribute("opponent_id" + i);
                    _xmlAtt.Value = "";
                    _item.Attributes.Append(_xmlAtt);

                    _xmlAttrib = _OpponentResult.CreateAttribute("score" + i);
                    _xmlAttrib.Value = "";
                    _itemResult2.Attributes.Append(_xmlAttrib);

                    _xmlAttrib = _OpponentResult.CreateAttribute("winloss" + i);
                    _xmlAttrib.Value = "";
                    _itemResult2.Attributes.Append(_xmlAttrib);
                }

                i++;
            }

            _result2.AppendChild(_itemResult2);
            _OpponentResult.AppendChild(_result2);

            // The win/loss string is produced in this same pass, so it is always refreshed
            // together with the schedule XML.
            _winLossXml = _OpponentResult.OuterXml;

            _schedule.AppendChild(_item);

            _xmlDoc.AppendChild(_schedule);
            _scheduleXml = _xmlDoc.OuterXml;

        }


        void BuildTransportationXml()
        {
            // Runs only for a saved item with a team Id not at or below zero. A null team Id also
            // passes, because a lifted comparison with null is false. When no DataSet or table
            // comes back, the previous _transportationXml is kept.
            if (ScheduleId > 0 && !(AthleticTeam.Id <= 0))
            {
                using (DataSet ds = DbProviderFactory.GetDbProvider((int)school_id).AthleticTransportationGet(AthleticTeam.Id ?? 0, (int)ScheduleId))
                {
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        XmlDocument _xmlTransportation = BuildTransportationXml(ds.Tables[0]);
                        _transportationXml = _xmlTransportation.OuterXml;
                        
                    }
                }

            }
        }

        static XmlDocument BuildTransportationXml(DataTable transportationData)
        {
            XmlDocument _xmlTransportation = new XmlDocument();

            // An empty table yields a document with no root element, whose OuterXml is an empty
            // string. Otherwise each row becomes a Data element under Root with its four columns
            // copied as text.
            if (transportationData.Rows.Count > 0)
            {
                XmlElement _root = _xmlTransportation.CreateElement("Root");

                foreach (DataRow dr in transportationData.Rows)
                {
                    XmlElement _data = _xmlTransportation.CreateElement("Data");

                    XmlAttribute _xmlAcc = _xmlTransportation.CreateAttribute("transportation_id");
                    _xmlAcc.Value = cNull.CheckNull(dr["transportation_id"]);
                    _data.Attributes.Append(_xmlAcc);

                    _xmlAcc = _xmlTransportation.CreateAttribute("capacity");
                    _xmlAcc.Value = cNull.CheckNull(dr["capacity"]);
                    _data.Attributes.Append(_xmlAcc);

                    _xmlAcc = _xmlTransportation.CreateAttribute("begin_use");
                    _xmlAcc.Value = cNull.CheckNull(dr["begin_use"]);
                    _data.Attributes.Append(_xmlAcc);

                    _xmlAcc = _xmlTransportation.CreateAttribute("end_use");
                    _xmlAcc.Value = cNull.CheckNull(dr["end_use"]);
                    _data.Attributes.Append(_xmlAcc);

                    _root.AppendChild(_data);
                }
                _xmlTransportation.AppendChild(_root);
            }


            return _xmlTransportation;

        }

        void BuildOfficialsXml()
        {
            // Uses the same gate as the transportation builder, although the provider call needs
            // only the schedule id. The previous _officialXml is kept when nothing comes back.
            if (ScheduleId > 0 && !(AthleticTeam.Id <= 0))
            {
                using (DataSet ds = DbProviderFactory.GetDbProvider((int)school_id).AthleticOfficaialsGet(Convert.ToInt32(ScheduleId)))
                {
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        XmlDocument _xmlOfficials = BuildOfficialsXml(ds.Tables[0]);
                        _officialXml = _xmlOfficials.OuterXml;

                    }
                }

            }


        }


        static XmlDocument BuildOfficialsXml(DataTable officialsData)
        {
            XmlDocument _xmlOfficials = new XmlDocument();

            // Same shape as the transportation XML: one Data element per row under Root, or an
            // empty document when there are no rows.
            if (officialsData.Rows.Count > 0)
            {
                XmlElement _root = _xmlOfficials.CreateElement("Root");

                foreach (DataRow dr in officialsData.Rows)
                {
                    XmlElement _data = _xmlOfficials.CreateElement("Data");

                    XmlAttribute _xmlAcc = _xmlOfficials.CreateAttribute("user_id");
                    _xmlAcc.Value = cNull.CheckNull(dr["user_id"]);
                    _data.Attributes.Append(_xmlAcc);

                    _xmlAcc = _xmlOfficials.CreateAttribute("official_type_id");
                    _xmlAcc.Value = cNull.CheckNull(dr["official_type_id"]);
                    _data.Attributes.Append(_xmlAcc);

                    _xmlAcc = _xmlOfficials.CreateAttribute("payamt");
                    _xmlAcc.Value = cNull.CheckNull(dr["payamt"]);
                    _data.Attributes.Append(_xmlAcc);

                    _xmlAcc = _xmlOfficials.CreateAttribute("sort_order");
                    _xmlAcc.Value = cNull.CheckNull(dr["sort_order"]);
                    _data.Attributes.Append(_xmlAcc);

                    _root.AppendChild(_data);
                }
                _xmlOfficials.AppendChild(_root);
            }


            return _xmlOfficials;

        }

        static string BuildSportLevelXml(string selectedSportLevels)
        {
            StringBuilder sb = new StringBuilder();

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            // Leaving out the declaration keeps the string to the Offerings element alone.
            settings.OmitXmlDeclaration = true;
            using (XmlWriter w = XmlWriter.Create(sb, settings))
            {
                w.WriteStartDocument();
                w.WriteStartElement("Offerings");

                // Ids are split on commas without trimming or dropping blanks. "12,15" gives two
                // Offering elements with offering_id 12 and 15. "12, 15" gives " 15" for the
                // second, and a trailing comma adds an Offering with an empty id.
                string[] sportLevels = selectedSportLevels.Split(new char[] { ',' });
                foreach (string sportLevel in sportLevels)
                {
                    w.WriteStartElement("Offering");
                    w.WriteAttributeString("offering_id", sportLevel.ToString());
                    w.WriteEndElement();
                }

                w.WriteEndElement();
                w.WriteEndDocument();

                w.Close();
            }

            return sb.ToString();
        }

        #endregion


        #region privates

        static cList<AthleticSchedule> filterDuplicateGames(cList<AthleticSchedule> games)
        {
            // Compares each item only with the one before it, using a scratch object seeded with
            // -1 as the previous id. Ids 7, 7, 8, 7 come out as 7, 8, 7, so duplicates that are
            // not adjacent remain. A first item whose id is -1 is dropped.
            cList<AthleticSchedule> result = new cList<AthleticSchedule>();

            AthleticSchedule _schedule = new AthleticSchedule();
            _schedule.ScheduleId = -1;

            foreach (AthleticSchedule item in games)
            {
                if (item.ScheduleId != _schedule.ScheduleId) result.Add(item);
                _schedule.ScheduleId = item.ScheduleId;
            }
            return result;
        }
        #endregion


        static AthleticSchedule()
        {
        }


        public class Factory : IBaseFactory<IBaseObj>
        {
            #region IBaseFactory<IBaseObj> Members


            IBaseObj IBaseFactory<IBaseObj>.getById(int SchoolId, int loggedInUserId, int objId, eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                // Always throws, so callers must use the object overload with an
                // AthleticScheduleId.
                throw new NotSupportedException();
            }

            IBaseObj IBaseFactory<IBaseObj>.getById(int SchoolId, int loggedInUserId, object objId, eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                // Any objId that is not an AthleticScheduleId, including one of the wrong type,
                // ends in ArgumentNullException. A valid key goes through the single-item read, so
                // it can still return null.
                var key = objId as AthleticScheduleId;
                if (key == null) throw new ArgumentNullException(nameof(objId), "Invalid schedule id provided.");
                return AthleticScheduleGet(SchoolId, loggedInUserId, key.TeamId, key.ScheduleId);

            }


            #endregion
        }
    }
}
