/*
 * Defines a schedule or practice detail record that the data layer fills from a reader, with each
 * mapped column held in a field behind a property. The schedule column setters and the
 * AthleticTeam setter call MakeDirty before storing, so BaseObj is told of the change. The
 * address, XML and opponent setters do not. Up to ten opponents live in one array, reached both
 * through the Opponents list and through numbered per-slot properties that share private get/set
 * helpers. The two static list methods take the school's athletics provider, run a detail query by
 * schedule id and pass the reader to cCBO.FillList.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using quateBex.nBusObjInterfaces.nAthletics;
using System.Web.Services;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nAthletics
{

    /// <summary>
    /// The contract namespace is empty. KnownType lets the serializer accept an AthleticTeam
    /// instance where the AthleticTeam property is typed as the IAthleticTeam interface.
    /// </summary>
    [DataContract(Namespace = "")]
    [KnownType(typeof(AthleticTeam))]
    public class AthleticScheduleDetail : BaseObj
    {

        #region Basic renlerex Methods - Get, etc.

        /// <summary>
        /// Team sub-object, held through its interface; DALSubInfo on its property names
        /// AthleticTeam as the concrete type to build.
        /// </summary>
        private IAthleticTeam _athleticTeam;
        /// <summary>
        /// Nullable, so a missing publish flag stays distinct from false.
        /// </summary>
        private Nullable<bool> _publishSchedule;
        private string _title;
        /// <summary>
        /// Not nullable, so a record whose date was never set reads as DateTime.MinValue.
        /// </summary>
        private DateTime _gamedate;
        /// <summary>
        /// Start, end, departure, dismissal and pickup times are kept as strings and are not parsed
        /// or checked anywhere in this class.
        /// </summary>
        private string _time;
        private string _endtime;
        private string _homeAway;
        private Nullable<int> _venueId;
        private Nullable<int> _locationId;
        private string _location;
        private string _departureLocation;
        private string _studentDismissalTime;
        private string _departureTime;
        private string _pickupTime;
        private string _uniformColor;
        private Nullable<System.Int32> _attendance;
        private string _description;
        private bool _rescheduledInd;
        private bool _cancelledInd;
        private bool _publishCustomInd;
        private bool _leagueInd;
        private bool _scrimmageInd;
        private bool _tournamentInd;
        private bool _invitationalInd;
        private bool _playoffInd;
        private bool _facultyInd;
        private bool _alumniInd;
        private bool _requireLunch;
        private bool _requireDinner;
        private string _groupName;
        private int _teamId;
        /// <summary>
        /// String twin of _scrimmageInd; the properties for both map the same 'scrimmage_ind'
        /// column.
        /// </summary>
        private string _scrimmageIndstr;
        private string _directions;
        private string _mapUrl;
        private int _highlightId;
        private int _scheduleType;
        private int _associationId;
        /// <summary>
        /// Backs SectionId, which maps the 'pk' column; the schedule id is not kept here but in the
        /// base class's internal_id.
        /// </summary>
        private int _pk;

        #region Schedule columns
        [DataMember, DALColumn("pk")]
        public int SectionId
        {
            get
            {
                return _pk;
            }
            set
            {
                // MakeDirty runs before the store on every set in these schedule setters,
                // including a set that writes back the value already held.
                this.MakeDirty();
                _pk = value;
            }
        }

        [DataMember, DALColumn("association_id")]
        public int AssociationId
        {
            get
            {
                return _associationId;
            }
            set
            {
                this.MakeDirty();
                _associationId = value;
            }
        }

        /// <summary>
        /// No private field: the value lives in the nullable internal_id from the base class.
        /// </summary>
        [DataMember, DALColumn("schedule_id")] 
        public int ScheduleId
        {
            get
            {
                // An unset internal_id reads as 0, so a result of 0 does not tell "no id" apart
                // from an id of zero.
                return internal_id.HasValue ? internal_id.Value : 0;
            }
            set
            {
                this.MakeDirty();
                // Any assignment gives internal_id a value, 0 included; this property cannot
                // return it to null.
                internal_id = value;
            }
        }

        /// <summary>
        /// Mapped as a nested object of type AthleticTeam rather than a single column.
        /// </summary>
        [DataMember, DALSubInfo(typeof(AthleticTeam))]
        public IAthleticTeam AthleticTeam
        {
            get
            {
                return _athleticTeam;
            }
            set
            {
                this.MakeDirty();
                _athleticTeam = value;
            }
        }

        [DataMember, DALColumn("publish_schedule")] 
        public Nullable<bool> PublishSchedule
        {
            get
            {
                return _publishSchedule;
            }
            set
            {
                this.MakeDirty();
                _publishSchedule = value;
            }
        }

        [DataMember, DALColumn("title")] 
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                this.MakeDirty();
                _title = value;
            }
        }

        /// <summary>
        /// Two DALColumn attributes tie this property to both 'gamedate' and 'event_date_start'.
        /// How a reader holding one name, the other or both is bound is up to the code that reads
        /// these attributes.
        /// </summary>
        [DataMember, DALColumn("gamedate")] 
        [DALColumn("event_date_start")] 
        public DateTime Gamedate
        {
            get
            {
                return _gamedate;
            }
            set
            {
                this.MakeDirty();
                _gamedate = value;
            }
        }

        /// <summary>
        /// Like Gamedate, this property carries two column names, 'time' and 'start_time'.
        /// </summary>
        [DataMember, DALColumn("time")] 
        [DALColumn("start_time")] 
        public string Time
        {
            get
            {
                return _time;
            }
            set
            {
                this.MakeDirty();
                _time = value;
            }
        }

        /// <summary>
        /// Stored as given, with no check that it falls after Time or is in any time format.
        /// </summary>
        [DataMember, DALColumn("end_time")] 
        public string EndTime
        {
            get
            {
                return _endtime;
            }
            set
            {
                this.MakeDirty();
                
                _endtime = value;
            }
        }

        /// <summary>
        /// Indicates if the schedule has been rescheduled
        /// </summary>
        [DataMember, DALColumn("rescheduled_ind")] 
        public bool RescheduledInd
        {
            get
            {
                return _rescheduledInd;
            }
            set
            {
                this.MakeDirty();
                _rescheduledInd = value;
            }
        }

        /// <summary>
        /// Indicates is the schedule is cancelled
        /// </summary>
        [DataMember, DALColumn("cancelled_ind")] 
        public bool CancelledInd
        {
            get
            {
                return _cancelledInd;
            }
            set
            {
                this.MakeDirty();
                _cancelledInd = value;
            }
        }

        [DataMember, DALColumn("publish_custom_ind")] 
        public bool PublishCustomInd
        {
            get
            {
                return _publishCustomInd;
            }
            set
            {
                this.MakeDirty();
                _publishCustomInd = value;
            }
        }

        /// <summary>
        /// Free text; no set of allowed values is enforced here.
        /// </summary>
        [DataMember, DALColumn("homeaway")] 
        public string HomeAway
        {
            get
            {
                return _homeAway;
            }
            set
            {
                this.MakeDirty();
                _homeAway = value;
            }
        }

        /// <summary>
        /// Nullable ids keep an absent venue or location apart from an id of 0.
        /// </summary>
        [DataMember, DALColumn("venue_id")] 
        public Nullable<int> VenueId
        {
            get
            {
                return _venueId;
            }
            set
            {
                this.MakeDirty();
                _venueId = value;
            }
        }

        [DataMember, DALColumn("location_id")] 
        public Nullable<int> LocationId
        {
            get
            {
                return _locationId;
            }
            set
            {
                this.MakeDirty();
                _locationId = value;
            }
        }

        /// <summary>
        /// Lowercase, without DataMember and marked WebApiNotExposed. It maps the 'location' column
        /// but is left out of data-contract output.
        /// </summary>
        [DALColumn("location")]
        [WebApiNotExposed]
        public string location
        {
            get 
            {
                return _location;
            }
            set 
            {
                this.MakeDirty();
                _location = value;
            }
        }

        [DataMember, DALColumn("departure_location")] 
        public string DepartureLocation
        {
            get
            {
                return _departureLocation;
            }
            set
            {
                this.MakeDirty();
                _departureLocation = value;
            }
        }

        [DataMember, DALColumn("student_dismissal_time")] 
        public string StudentDismissalTime
        {
            get
            {
                return _studentDismissalTime;
            }
            set
            {
                this.MakeDirty();
                _studentDismissalTime = value;
            }
        }

        [DataMember, DALColumn("departure_time")] 
        public string DepartureTime
        {
            get
            {
                return _departureTime;
            }
            set
            {
                this.MakeDirty();
                _departureTime = value;
            }
        }

        [DataMember, DALColumn("pickuptime")] 
        public string PickupTime
        {
            get
            {
                return _pickupTime;
            }
            set
            {
                this.MakeDirty();
                _pickupTime = value;
            }
        }

        [DataMember, DALColumn("uniform_color")] 
        public string UniformColor
        {
            get
            {
                return _uniformColor;
            }
            set
            {
                this.MakeDirty();
                _uniformColor = value;
            }
        }

        /// <summary>
        /// Nullable, so an unknown attendance stays null instead of reading as 0.
        /// </summary>
        [DataMember, DALColumn("attendance")] 
        public Nullable<System.Int32> Attendance
        {
            get
            {
                return _attendance;
            }
            set
            {
                this.MakeDirty();
                _attendance = value;
            }
        }

        /// <summary>
        /// The property name differs from its 'long_description' column.
        /// </summary>
        [DataMember, DALColumn("long_description")] 
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                this.MakeDirty();
                _description = value;
            }
        }

        [DataMember, DALColumn("league_ind")] 
        public bool LeagueInd
        {
            get
            {
                return _leagueInd;
            }
            set
            {
                this.MakeDirty();
                _leagueInd = value;
            }
        }

        [DataMember, DALColumn("scrimmage_ind")] 
        public bool ScrimmageInd
        {
            get
            {
                return _scrimmageInd;
            }
            set
            {
                this.MakeDirty();
                _scrimmageInd = value;
            }
        }

        [DataMember, DALColumn("tournament_ind")] 
        public bool TournamentInd
        {
            get
            {
                return _tournamentInd;
            }
            set
            {
                this.MakeDirty();
                _tournamentInd = value;
            }
        }

        [DataMember, DALColumn("invitational_ind")] 
        public bool InvitationalInd
        {
            get
            {
                return _invitationalInd;
            }
            set
            {
                this.MakeDirty();
                _invitationalInd = value;
            }
        }

        [DataMember, DALColumn("playoff_ind")] 
        public bool PlayoffInd
        {
            get
            {
                return _playoffInd;
            }
            set
            {
                this.MakeDirty();
                _playoffInd = value;
            }
        }

        [DataMember, DALColumn("faculty_ind")] 
        public bool FacultyInd
        {
            get
            {
                return _facultyInd;
            }
            set
            {
                this.MakeDirty();
                _facultyInd = value;
            }
        }

        [DataMember, DALColumn("alumni_ind")] 
        public bool AlumniInd
        {
            get
            {
                return _alumniInd;
            }
            set
            {
                this.MakeDirty();
                _alumniInd = value;
            }
        }

        [DataMember, DALColumn("require_lunch")] 
        public bool RequireLunch
        {
            get
            {
                return _requireLunch;
            }
            set
            {
                this.MakeDirty();
                _requireLunch = value;
            }
        }

        [DataMember, DALColumn("require_dinner")] 
        public bool RequireDinner
        {
            get
            {
                return _requireDinner;
            }
            set
            {
                this.MakeDirty();
                _requireDinner = value;
            }
        }

        [DataMember, DALColumn("groupname")] 
        public string GroupName
        {
            get
            {
                return _groupName;
            }
            set
            {
                this.MakeDirty();
                _groupName = value;
            }
        }

        /// <summary>
        /// TeamId is filled from the bare 'id' column.
        /// </summary>
        [DataMember, DALColumn("id")] 
        public int TeamId
        {
            get
            {
                return _teamId;
            }
            set
            {
                this.MakeDirty();
                _teamId = value;
            }
        }

        [DataMember, DALColumn("directions")] 
        public string Directions
        {
            get
            {
                return _directions;
            }
            set
            {
                this.MakeDirty();
                _directions = value;
            }
        }

        [DataMember, DALColumn("map_url")] 
        public string MapUrl
        {
            get
            {
                return _mapUrl;
            }
            set
            {
                this.MakeDirty();
                _mapUrl = value;
            }
        }

        /// <summary>
        /// HighlightId is filled from the 'news_id' column.
        /// </summary>
        [DataMember, DALColumn("news_id")] 
        public int HighlightId
        {
            get
            {
                return _highlightId;
            }
            set
            {
                this.MakeDirty();
                _highlightId = value;
            }
        }

        /// <summary>
        /// Shares the 'scrimmage_ind' mapping with ScrimmageInd and keeps the same column as a
        /// string next to the bool.
        /// </summary>
        [DataMember, DALColumn("scrimmage_ind")]
        public string ScrimmageIndstr
        {
            get
            {
                return _scrimmageIndstr;
            }
            set
            {
                this.MakeDirty();
                _scrimmageIndstr = value;
            }
        }

        [DataMember, DALColumn("schedule_type")] 
        public int ScheduleType
        {
            get
            {
                return _scheduleType;
            }
            set
            {
                this.MakeDirty();
                _scheduleType = value;
            }
        }
        #endregion
        #region Address stuff
        
        /// <summary>
        /// Address of the event location. Unlike the schedule columns, the setters in this region
        /// store the value without calling MakeDirty.
        /// </summary>
        private string _locLineOne;
        
        private string _locLineTwo;
        
        private string _locLineThree;
        
        private string _locCity;
        
        private string _locState;
        
        private string _locZip;
        
        /// <summary>
        /// The six columns 'line_one' through 'zip' are kept as they arrive, with no trimming,
        /// joining or formatting.
        /// </summary>
        [DataMember, DALColumn("line_one")] 
        public string LocLineOne
        {
            get
            {
                return this._locLineOne;
            }
            set
            {
                this._locLineOne = value;
            }
        }
        
        [DataMember, DALColumn("line_two")] 
        public string LocLineTwo
        {
            get
            {
                return this._locLineTwo;
            }
            set
            {
                this._locLineTwo = value;
            }
        }
        
        [DataMember, DALColumn("line_three")] 
        public string LocLineThree
        {
            get
            {
                return this._locLineThree;
            }
            set
            {
                this._locLineThree = value;
            }
        }
        
        [DataMember, DALColumn("city")] 
        public string LocCity
        {
            get
            {
                return this._locCity;
            }
            set
            {
                this._locCity = value;
            }
        }
        
        /// <summary>
        /// Holds the 'state_short' column.
        /// </summary>
        [DataMember, DALColumn("state_short")] 
        public string LocState
        {
            get
            {
                return this._locState;
            }
            set
            {
                this._locState = value;
            }
        }
        
        [DataMember, DALColumn("zip")] 
        public string LocZip
        {
            get
            {
                return this._locZip;
            }
            set
            {
                this._locZip = value;
            }
        }
        #endregion

        #endregion

        #region Opponent related column stuff

        /// <summary>
        /// List view of the opponent slots. This is the only opponent member with DataMember; the
        /// numbered opponent, winloss and score properties below lack it and are marked
        /// WebApiNotExposed.
        /// </summary>
        [DataMember]
        public List<OpponentScore> Opponents
        {
            // Each get builds a new list of at least ten items, with null in empty slots. Adding,
            // removing or replacing items in that list leaves the array unchanged. The
            // OpponentScore objects themselves are the same instances the array holds.
            get { return _opponents.ToList(); }
            set
            {
                // A null list makes ToArray throw ArgumentNullException. A list longer than ten is
                // kept whole, but the numbered properties only reach slots 0 to 9.
                _opponents = value.ToArray();
                // Padding keeps indexes 0 to 9 valid for the helpers. For example, a list of 3
                // becomes an array of 10 whose last 7 slots are null.
                if (_opponents.Length < 10)
                {
                    Array.Resize(ref _opponents, 10);
                }
            }
        }

        /// <summary>
        /// One slot per opponent; a null slot means no opponent at that position. The helpers below
        /// index straight into it.
        /// </summary>
        private OpponentScore[] _opponents = new OpponentScore[10];

        /// <summary>
        /// An empty slot reads as an empty string, not null, so this getter cannot tell a missing
        /// opponent from a blank name.
        /// </summary>
        private string GetOppName(int index) 
        {
            if (_opponents[index] == null)
            {
                return "";
            }
            else
            {
                return _opponents[index].Name;
            }
        }

        private void SetOppName(int index, string value)
        {
            // A null or empty name clears the whole slot, dropping any id, win/loss or score
            // already there. Setting opponent_id1 = 7 and then opponent_name1 = "" leaves slot 0
            // null, and opponent_id1 reads null. In the reverse order, the clear happens first and
            // the id 7 is kept in a new slot.
            if (string.IsNullOrEmpty(value))
            {
                _opponents[index] = null;
            }
            else
            {
                // The slot is created on first write, so name and id may arrive in either order.
                if (_opponents[index] == null)
                {
                    _opponents[index] = new OpponentScore();
                }
                _opponents[index].Name = value;
            }
        }

        /// <summary>
        /// Null for an empty slot; otherwise whatever Id the slot's OpponentScore holds.
        /// </summary>
        private int? GetOppId(int index)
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

        private void SetOppId(int index, int? value)
        {
            // A null id also clears the whole slot, as an empty name does in SetOppName. A null
            // opponent_idN therefore wipes a name, win/loss or score set earlier for that slot.
            if (value == null)
            {
                _opponents[index] = null;
            }
            else
            {
                if (_opponents[index] == null)
                {
                    _opponents[index] = new OpponentScore();
                }
                _opponents[index].Id = value.Value;
            }
        }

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

        private void SetOppWinLoss(int index, string value)
        {
            // Unlike name and id, a win/loss value never clears a slot. An empty value on an empty
            // slot is ignored. On an occupied slot the value is stored as given, null or empty
            // included. A non-empty value creates the slot if needed.
            if (string.IsNullOrEmpty(value) && _opponents[index] == null)
            {
            }
            else
            {
                if (_opponents[index] == null)
                {
                    _opponents[index] = new OpponentScore();
                }
                _opponents[index].WinLoss = value;
            }
        }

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

        private void SetOppScore(int index, string value)
        {
            // Same rule as SetOppWinLoss: an empty score neither creates nor removes a slot, and a
            // non-empty one creates the slot when it is missing.
            if (string.IsNullOrEmpty(value) && _opponents[index] == null)
            {
            }
            else
            {
                if (_opponents[index] == null)
                {
                    _opponents[index] = new OpponentScore();
                }
                _opponents[index].Score = value;
            }
        }


        /// <summary>
        /// Each opponent_nameN reaches array slot N-1 through the shared helpers. Because none of
        /// these numbered properties is a DataMember, data-contract output carries opponents only
        /// through the Opponents list.
        /// </summary>
        [WebApiNotExposed]
        public string opponent_name1
        {
            get
            {
                return GetOppName(0);
            }
            set
            {
                SetOppName(0, value);
            }
        }

        /// <summary>
        /// opponent_idN shares slot N-1 with opponent_nameN, so a null written here after the name
        /// erases that name.
        /// </summary>
        [WebApiNotExposed]
        public int? opponent_id1
        {
            get
            {
                return GetOppId(0);
            }
            set
            {
                SetOppId(0, value);
            }
        }


        [WebApiNotExposed]
        public string opponent_name2
        {
            get
            {
                return GetOppName(1);
            }
            set
            {
                SetOppName(1, value);
            }
        }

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
        /// Declared before opponent_name5, but order of declaration does not affect slots: both use
        /// index 4.
        /// </summary>
        [WebApiNotExposed]
        public int? opponent_id5
        {
            get
            {
                return GetOppId(4);
            }
            set
            {
                SetOppId(4, value);
            }
        }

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

        [WebApiNotExposed]
        public string opponent_name10
        {
            get
            {
                return GetOppName(9);
            }
            set
            {
                SetOppName(9, value);
            }
        }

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
        /// winlossN and scoreN write into the same slot N-1 as the name and id. A later empty name
        /// or null id for that slot discards them, so they survive only if the clearing writes come
        /// first.
        /// </summary>
        [WebApiNotExposed]
        public string winloss1
        {
            get
            {
                return GetOppWinLoss(0);
            }
            set
            {
                SetOppWinLoss(0, value);
            }
        }

        [WebApiNotExposed]
        public string score1
        {
            get
            {
                return GetOppScore(0);
            }
            set
            {
                SetOppScore(0, value);
            }
        }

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
        /// Declared before winloss5; both still target slot 4.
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
        /// Slot 9 is the highest index any numbered property reaches.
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

        #endregion

        #region Fetching logic

        #region Ugly Schedule Xml Junk
        // these strings hold the Transportation items, Official items and Win/Loss items
        private string _scheduleXml = cNull.NullString;
        
        /// <summary>
        /// Raw XML text held as assigned and not parsed here. It starts as cNull.NullString, and
        /// its setter does not call MakeDirty.
        /// </summary>
        [WebApiNotExposed]
        public string ScheduleXml 
        {
            get 
            {
                return _scheduleXml;
            }
            set 
            {
                _scheduleXml = value;
            }
        }

        /// <summary>
        /// Same pattern as _scheduleXml: it starts as cNull.NullString and is returned exactly as
        /// last set.
        /// </summary>
        private string _transportationXml = cNull.NullString;

        [WebApiNotExposed]
        public string TransportationXml
        {
            get
            {
                return _transportationXml;
            }
            set
            {
                _transportationXml = value;
            }
        }

        /// <summary>
        /// Same pattern as _scheduleXml for the officials text.
        /// </summary>
        private string _officialXml = cNull.NullString;
        [WebApiNotExposed]
        public string OfficialXml
        {
            get
            {
                return _officialXml;
            }
            set
            {
                _officialXml = value;
            }
        }

        /// <summary>
        /// Same pattern as _scheduleXml for the win/loss text.
        /// </summary>
        private string _winLossXml = cNull.NullString;
        [WebApiNotExposed]
        public string WinLossXml
        {
            get
            {
                return _winLossXml;
            }
            set
            {
                _winLossXml = value;
            }
		}
        #endregion


        /// <summary>
        /// get the schedule detail list
        /// </summary>
        public static List<AthleticScheduleDetail> AthleticScheduleDetailList(int schoolId, int scheduleId)
        {
            // The explicit cast throws InvalidCastException if this school's provider does not
            // implement IDbDataProviderForAthletics, and then no query runs.
            IDataReader dr = ( ( IDbDataProviderForAthletics ) DbProviderFactory.GetDbProvider( schoolId ) ).ScheduleDetailGet( scheduleId );
            // cCBO.FillList turns the reader's rows into a typed cList, which is returned as the
            // method's List result.
            cList<AthleticScheduleDetail> dTabs = cCBO.FillList<AthleticScheduleDetail>(dr);
            return dTabs;
        }

        /// <summary>
        /// get the practice detail list
        /// </summary>
		public static List<AthleticScheduleDetail> AthleticPracticeDetailList(int schoolId, int scheduleId)
		{
            // Same flow as AthleticScheduleDetailList, but PracticeDetailGet supplies the reader,
            // so practice rows fill the same type.
            IDataReader dr = ( (IDbDataProviderForAthletics) DbProviderFactory.GetDbProvider(schoolId)).PracticeDetailGet(scheduleId);
            cList<AthleticScheduleDetail> dTabs = cCBO.FillList<AthleticScheduleDetail>(dr);
            return dTabs; 
        }
		#endregion
	}
}
