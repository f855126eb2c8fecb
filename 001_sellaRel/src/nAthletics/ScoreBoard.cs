/*
 * Holds one scheduled athletic event for a team, read from the data layer and exposed as flat
 * properties. The two static getters run a provider query, wrap the returned reader in
 * ScoreboardPublishedFieldsEnforcer so that columns it judges private can be withheld, fill
 * ScoreBoard objects from the wrapped reader and stamp each object with the school id. Opponent
 * results are kept in one array of OpponentItem slots. Callers reach it either as a compacted list
 * or through numbered per-slot properties for name, id, win/loss and score. resultsSave turns the
 * filled slots into a Results XML string and passes it, with the schedule id and type, to the
 * provider.
 */
#region Using


using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Data;
using sellaRel.nBlExceptions;
using sellaRel.nObsolete;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;


#endregion Using

namespace sellaRel.nAthletics
{
    #region Description
    /// <summary>
    ///  Business Object containing scoreboard information.
    /// </summary>
    #endregion Description
    [Serializable()]
    public class ScoreBoard : BaseObj
	{
        #region Class Constants

        /// <summary>
        /// Labels used by game_info_display. The scrimmage and cancelled values are passed to
        /// LanguageResources.GetString as lookup keys; the other four are returned unchanged.
        /// </summary>
        private const string sScrimmage = "Scrimmage";
        private const string sRescheduled = "Rescheduled";
        private const string sCancelled = "Canceled";
        private const string sPlayoff = "Playoff";
        private const string sTournament = "Tournament";
        private const string sInvitational = "Invitational";

        #endregion Class Constants

        #region Class Data
        /// <summary>
        /// Backing fields for the properties below. Most are plain get/set pairs with no checks, so
        /// null strings and unset nullable ints pass straight through.
        /// </summary>
        private string _team_name;
        private int _team_id;
        private int _schedule_type;
        private DateTime _game_date;
        private string _start_time;
        private string _end_time;
        private string _title;
        private int? _news_id;
        private string _location;
        private int? _location_id;
        private string _directions;
        private string _map_url;
        /// <summary>
        /// Ten opponent slots, one for each numbered opponent_nameN / opponent_idN / winlossN /
        /// scoreN group; index 0 backs the "1" properties. A null slot means no opponent at that
        /// position. The opponentList setter can replace the array with a longer one.
        /// </summary>
        private OpponentItem[] _opponents = {null, null, null, null, null, null, null, null, null, null};
        private string _homeaway;
        private bool _cancelled_ind;
        private bool _rescheduled_ind;
        private string _departure_location;
        private string _student_dismissal_time;
        private string _departure_time;
        private string _pickuptime;
        private string _uniform_color;
        private int? _attendance;
        private bool _league_ind;
        private bool _scrimmage_ind;
        private bool _tournament_ind;
        private bool _invitational_ind;
        private bool _playoff_ind;
        private bool _faculty_ind;
        private bool _alumni_ind;
        private bool _require_lunch;
        private bool _require_dinner;
        private string _long_description;
        #endregion Class Data

        #region Constructor(s)


        /// <summary>
        /// Default constructor for Scoreboard.
        /// </summary>
        public ScoreBoard()
		{

		}

		#endregion Constructor(s)



        #region Class Property(ies)

		/// <summary>
		/// Filled from either a "groupname" or a "team_name" column, whichever the reader supplies.
		/// </summary>
		[DALColumn("groupname")]
		[DALColumn("team_name", DALColumn.Primary.True)]
		public string team_name
		{
			get { return _team_name; }
			set { _team_name = value; }
		}

		/// <summary>
		/// Can be filled from any of three column names. "primary_key" is also one of the names
		/// ScoreboardPublishedFieldsEnforcer passes when it decides whether to hide a field.
		/// </summary>
		[DALColumn("primary_key")]
		[DALColumn("team_id", DALColumn.Primary.True)]
		[DALColumn("athletic_team_id")]
		public int team_id
		{
			get { return _team_id; }
			set { _team_id = value; }
		}

        /// <summary>
        /// Exposes the base object's nullable internal_id as a plain int, reading 0 when it has no
        /// value. resultsSave sends this value as the schedule key.
        /// </summary>
        public int schedule_id
        {
            get { return internal_id.HasValue ? internal_id.Value : 0; }
            set { internal_id = value; }
        }

        public int schedule_type
        {
            get { return _schedule_type; }
            set { _schedule_type = value; }
        }

		[DALColumn("event_date_start")]
		public DateTime game_date
        {
            get { return _game_date; }
            set { _game_date = value; }
        }

        public string start_time
        {
            get { return _start_time; }
            set { _start_time = value; }
        }

        public string end_time
        {
            get { return _end_time; }
            set { _end_time = value; }
        }

        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// Derived label with a fixed precedence: rescheduled, then cancelled, scrimmage, playoff,
        /// tournament, invitational. For example, an event flagged both cancelled and playoff
        /// yields the localized "Canceled" text, not "Playoff". No flag set gives an empty string.
        /// </summary>
        [DBNotExposed()]
        public string game_info_display
        {
            get
            {
                if (rescheduled_ind)
                {
                    return sRescheduled;
                }
                else if (cancelled_ind)
                {
                    return LanguageResources.GetString(sCancelled);
                }
                else if (scrimmage_ind)
                {
                    return LanguageResources.GetString(sScrimmage);
                }
                else if (playoff_ind)
                {
                    return sPlayoff;
                }
                else if (tournament_ind)
                {
                    return sTournament;
                }
                else if (invitational_ind)
                {
                    return sInvitational;
                }
                else
                {
                    return "";
                }
            }
            // Assigning throws, so a filler or serializer that writes every property must skip
            // this one.
            set
            {
                throw new cBLDataAccessException("game_info_display is a read-only property");
            }
        }

        /// <summary>
        /// Builds the displayed time from start_time and end_time. Both set gives "3:00 - 5:00".
        /// Only start set gives "3:00". An empty start gives "TBA", even when end_time has a value.
        /// </summary>
        [DBNotExposed()]
        public string time_display
        {
            get
            {
                if (!string.IsNullOrEmpty(start_time) && !string.IsNullOrEmpty(end_time))
                {
                    return start_time + " - " + end_time;
                }
                else if (string.IsNullOrEmpty(start_time))
                {
                    return "TBA";
                }
                return start_time;
            }
            // Read-only in effect: any assignment throws cBLDataAccessException.
            set{
                throw new cBLDataAccessException("time_display is a read-only property");
            }
        }

        public int? news_id
        {
            get { return _news_id; }
            set { _news_id = value; }
        }

        public string location
        {
            get { return _location; }
            set { _location = value; }
        }

        public int? location_id
        {
            get { return _location_id; }
            set { _location_id = value; }
        }

        public string directions
        {
            get { return _directions; }
            set { _directions = value; }
        }

        public string map_url
        {
            get { return _map_url; }
            set { _map_url = value; }
        }

        #region Opponents

        /// <summary>
        /// Each read builds a new list from the non-null slots in array order, so list positions
        /// close up around gaps. For example, slots 0 and 2 filled give a two-item list. Changing
        /// the returned list does not change the slots.
        /// </summary>
        [DBNotExposed()]
        public cList<OpponentItem> opponentList
        {
            get
            {
                cList<OpponentItem> lst = new cList<OpponentItem>();

                foreach (OpponentItem item in _opponents)
                {
                    if (item != null)
                    {
                        lst.Add(item);
                    }
                }
                return lst;
            }
            // value must not be null. More than ten items replaces the array with one exactly that
            // long. Otherwise the current array is kept, items are copied from index 0 and the
            // remaining slots are nulled. For example, after setting 12 items and then 3, the
            // array stays at 12 with slots 3 to 11 null. Only slots 0 to 9 have numbered
            // properties.
            set
            {
                if (value.Count > 10)
                {
                    _opponents = new OpponentItem[value.Count];
                }
                for (int i = 0; i <= _opponents.Length - 1; i++)
                {
                    if (i < value.Count)
                    {
                        _opponents[i] = value[i];
                    }
                    else
                    {
                        _opponents[i] = null;
                    }
                }
            }
        }
        
        /// <summary>
        /// Reads treat an empty slot as an empty name, so the numbered name properties never return
        /// null for a missing opponent.
        /// </summary>
        private string GetOppName(int index)
        {
            if (_opponents[index] == null)
            {
                return "";
            }
            return _opponents[index].Name;
        }

        /// <summary>
        /// An empty or null name clears the whole slot, also discarding its id, win/loss and score.
        /// Otherwise a slot is created when needed and only its Name is changed.
        /// </summary>
        private void SetOppName(int index, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                _opponents[index] = null;
            }
            else
            {
                if (_opponents[index] == null)
                {
                    _opponents[index] = new OpponentItem();
                }
                _opponents[index].Name = value;
            }
        }

        /// <summary>
        /// An empty slot reads as a null id.
        /// </summary>
        private int? GetOppId(int index)
        {
            if (_opponents[index] == null)
            {
                return default(int?);
            }
            return _opponents[index].Id;
        }

        /// <summary>
        /// A null id also clears the whole slot. If the filler assigns opponent_nameN or
        /// opponent_idN after winlossN or scoreN and that name or id is empty, the result values
        /// already stored in the slot are lost.
        /// </summary>
        private void SetOppId(int index, int? value)
        {
            if (!value.HasValue)
            {
                _opponents[index] = null;
            }
            else
            {
                if (_opponents[index] == null)
                {
                    _opponents[index] = new OpponentItem();
                }
                _opponents[index].Id = value.Value;
            }
        }

        /// <summary>
        /// Empty slot reads as an empty string, as with the name getter.
        /// </summary>
        private string GetOppWinLoss(int index)
        {
            if (_opponents[index] == null)
            {
                return "";
            }
            return _opponents[index].WinLoss;
        }

        /// <summary>
        /// An empty value never creates a slot. If a slot already exists, the value, even empty, is
        /// stored in it. A non-empty value creates the slot when needed, so a result can exist with
        /// no name or id.
        /// </summary>
        private void SetOppWinLoss(int index, string value)
        {
            if (string.IsNullOrEmpty(value) && _opponents[index] == null)
            {
                return;
            }
            else
            {
                if (_opponents[index] == null)
                {
                    _opponents[index] = new OpponentItem();
                }
                _opponents[index].WinLoss = value;
            }
        }

        /// <summary>
        /// Same empty-slot behaviour as GetOppWinLoss, for the score text.
        /// </summary>
        private string GetOppScore(int index)
        {
            if (_opponents[index] == null)
            {
                return "";
            }
            return _opponents[index].Score;
        }

        /// <summary>
        /// Follows the same rule as SetOppWinLoss: an empty score is ignored only when the slot
        /// does not exist yet.
        /// </summary>
        private void SetOppScore(int index, string value)
        {
            if (string.IsNullOrEmpty(value) && _opponents[index] == null)
            {
                return;
            }
            else
            {
                if (_opponents[index] == null)
                {
                    _opponents[index] = new OpponentItem();
                }
                _opponents[index].Score = value;
            }
        }

        /// <summary>
        /// From here to the end of the region, each numbered property forwards to the slot helpers
        /// with index N-1. All of them carry WebApiNotExposed; the web API sees opponents through
        /// opponentList instead.
        /// </summary>
        [WebApiNotExposed]
        public string opponent_name1
        {
            get{ return GetOppName(0);}
            set{ SetOppName(0, value);}
        }
        [WebApiNotExposed]
        public int? opponent_id1{
            get{ return GetOppId(0);}
            set{ SetOppId(0, value);}
        }
        [WebApiNotExposed]
        public string opponent_name2{
            get{ return GetOppName(1);}
            set{ SetOppName(1, value);}
        }
        [WebApiNotExposed]
        public int? opponent_id2{
            get{ return GetOppId(1);}
            set{ SetOppId(1, value);}
        }
        [WebApiNotExposed]
        public string opponent_name3
        {
            get { return GetOppName(2); }
            set { SetOppName(2, value); }
        }
        [WebApiNotExposed]
        public int? opponent_id3
        {
            get { return GetOppId(2); }
            set { SetOppId(2, value); }
        }
        [WebApiNotExposed]
        public string opponent_name4
        {
            get { return GetOppName(3); }
            set { SetOppName(3, value); }
        }
        [WebApiNotExposed]
        public int? opponent_id4
        {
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
        [WebApiNotExposed]
        public string winloss1
        {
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
        public string score4 {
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
        public string winloss7 {
            get { return GetOppWinLoss(6); }
            set { SetOppWinLoss(6, value); }
        }
        [WebApiNotExposed]
        public string score7 {
            get { return GetOppScore(6); }
            set { SetOppScore(6, value); }
        }
        [WebApiNotExposed]
        public string winloss8 {
            get { return GetOppWinLoss(7); }
            set { SetOppWinLoss(7, value); }
        }
        [WebApiNotExposed]
        public string score8 {
            get { return GetOppScore(7); }
            set { SetOppScore(7, value); }
        }
        [WebApiNotExposed]
        public string winloss9 {
            get { return GetOppWinLoss(8); }
            set { SetOppWinLoss(8, value); }
        }
        [WebApiNotExposed]
        public string score9 {
            get { return GetOppScore(8); }
            set { SetOppScore(8, value); }
        }
        [WebApiNotExposed]
        public string winloss10 {
            get { return GetOppWinLoss(9); }
            set { SetOppWinLoss(9, value); }
        }
        [WebApiNotExposed]
        public string score10
        {
            get { return GetOppScore(9); }
            set { SetOppScore(9, value); }
        }

        #endregion Opponents

        public string homeaway {
            get { return _homeaway; }
            set { _homeaway = value; }
        }

        public bool cancelled_ind {
            get { return _cancelled_ind; }
            set { _cancelled_ind = value; }
        }

        public bool rescheduled_ind {
            get { return _rescheduled_ind; }
            set { _rescheduled_ind = value; }
        }

        public string departure_location {
            get { return _departure_location; }
            set { _departure_location = value; }
        }

        public string student_dismissal_time {
            get { return _student_dismissal_time; }
            set{ _student_dismissal_time = value; }
        }

        public string departure_time {
            get { return _departure_time; }
            set{ _departure_time = value; }
        }

        public string pickuptime {
            get { return _pickuptime; }
            set { _pickuptime = value; }
        }

        public string uniform_color {
            get { return _uniform_color; }
            set { _uniform_color = value; }
        }

        public int? attendance {
            get { return _attendance; }
            set { _attendance = value; }
        }

        public bool league_ind {
            get { return _league_ind; }
            set { _league_ind = value; }
        }

		/// <summary>
		/// Maps the "scrimmage_ind" column as text. Reading gives "Yes" or "No". Writing sets the
		/// flag only for a case-insensitive "yes"; any other text, including null, clears it.
		/// </summary>
		[DALColumn("scrimmage_ind")]
        [WebApiNotExposed()]
        public string scrimmage_internal
        {
            get
            {
                if (this._scrimmage_ind){
                    return "Yes";
                }
                else {
                    return "No";
                }
            }
            set{
                this._scrimmage_ind = Convert.ToBoolean(String.Compare(value, "yes", StringComparison.OrdinalIgnoreCase) == 0);
            }
        }

        /// <summary>
        /// Shares _scrimmage_ind with scrimmage_internal, so setting either property changes what
        /// the other returns.
        /// </summary>
        [DALColumn("NOT scrimmage_ind")]
        [DBNotExposed()]
        public bool scrimmage_ind {
            get { return _scrimmage_ind; }
            set { _scrimmage_ind = value; }
        }

        public bool tournament_ind {
            get { return _tournament_ind; }
            set { _tournament_ind = value; }
        }

        public bool invitational_ind {
            get { return _invitational_ind; }
            set { _invitational_ind = value; }
        }

        public bool playoff_ind {
            get { return _playoff_ind; }
            set { _playoff_ind = value; }
        }

        public bool faculty_ind {
            get { return _faculty_ind; }
            set { _faculty_ind = value; }
        }

        public bool alumni_ind {
            get { return _alumni_ind; }
            set { _alumni_ind = value; }
        }

        [WebApiNotExposed()]
        public bool require_lunch {
            get { return _require_lunch; }
            set { _require_lunch = value; }
        }

        [WebApiNotExposed()]
        public bool require_dinner {
            get { return _require_dinner; }
            set { _require_dinner = value; }
        }

        public string long_description {
            get { return _long_description; }
            set { _long_description = value; }
        }

        /// <summary>
        /// Passed to the provider by resultsSave along with the results.
        /// </summary>
        public bool SendNotification { get; set; }

        #endregion Class Property(ies)

		#region Main Methods

        /// <summary>
        /// Logs the read, then chooses the date window. When both dates are null in the cNull
        /// sense, allSchedules is sent as 1 and both dates become the current time. Otherwise a
        /// missing start widens to SqlDateTime.MinValue (1753-01-01) and a missing end to
        /// SqlDateTime.MaxValue, so the query is open-ended on that side.
        /// </summary>
        public static List<ScoreBoard> ScoreBoardGet(int schoolId, int loggedInUserId, int teamId, DateTime startDate, 
            DateTime endDate, string schoolYearLabel, bool appInd)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "ScoreBoardGet", cEnum.ActionType.Read);

            int allSchedules = 0;

            if (cNull.IsNull(startDate) && cNull.IsNull(endDate))
            {
                allSchedules = 1;
                // Replacing both null dates here also means the two single-date checks below find
                // values and leave them unchanged.
                startDate = DateTime.Now;
                endDate = DateTime.Now;
            }

            if (cNull.IsNull(startDate))
            {
                startDate = System.Data.SqlTypes.SqlDateTime.MinValue.Value;
            }

            if (cNull.IsNull(endDate))
            {
                endDate = System.Data.SqlTypes.SqlDateTime.MaxValue.Value;
            }

            
            IDataReader dr1 = DbProviderFactory.GetDbProvider(schoolId).ScoreBoardsGet(loggedInUserId, teamId, startDate, endDate, allSchedules, schoolYearLabel, false, appInd);
            // Wrapping the reader lets the enforcer withhold private fields before cCBO.FillList
            // maps the columns onto properties.
            IDataReader dr2 = new ScoreboardPublishedFieldsEnforcer(dr1);
            cList<ScoreBoard> list = cCBO.FillList<ScoreBoard>(dr2);
            foreach (ScoreBoard scoreBoard in list)
            {
                // The school id comes from the argument, so resultsSave, which reads
                // school_id.Value, has it on every returned object.
                scoreBoard.school_id = schoolId;
            }

            return list;
        }

        /// <summary>
        /// Like ScoreBoardGet, but selects by a list of sport ids and sends the dates unchanged,
        /// with no null handling. The ids are sent as an XML string.
        /// </summary>
        public static List<ScoreBoard> ScoreBoardPublicGet(int schoolId, int loggedInUserId, List<int>sportList, DateTime startDate, DateTime endDate)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "ScoreBoardPublicGet", cEnum.ActionType.Read);

            StringBuilder sportXml = new StringBuilder();
            // For sportList [3, 7] this builds "<d><s>3</s><s>7</s></d>". An empty list gives
            // "<d></d>".
            sportXml.Append("<d>");
            foreach (int id in sportList)
            {
                sportXml.Append("<s>");
                sportXml.Append(id.ToString());
                sportXml.Append("</s>");
            }
            sportXml.Append("</d>");


            IDataReader dr1 = DbProviderFactory.GetDbProvider(schoolId).ScoreBoardsSportsPublicGet(loggedInUserId, sportXml.ToString(), startDate, endDate, false);
            IDataReader dr2 = new ScoreboardPublishedFieldsEnforcer(dr1);
            cList<ScoreBoard> list = cCBO.FillList<ScoreBoard>(dr2);
            foreach (ScoreBoard scoreBoard in list)
            {
                scoreBoard.school_id = schoolId;
            }

            return list;
        }

        /// <summary>
        /// school_id and last_modify_user_id must both have values before this call. schedule_id
        /// reads 0 when internal_id is unset. The XML from getResultsXml is empty when there are no
        /// opponents.
        /// </summary>
        public void resultsSave()
        {
            DbProviderFactory.GetDbProvider(school_id.Value).AthleticResultsSave(schedule_id, getResultsXml(), last_modify_user_id.Value, SendNotification, schedule_type);
        }
        #endregion Main Methods

		#region Private Methods

        /// <summary>
        /// Serializes the filled opponent slots into a Results element. It returns an empty string
        /// when there are none. Example output: &lt;Results&gt;&lt;Result sort_order="1"
        /// opponent_id="5" result="W" score="3" /&gt;&lt;/Results&gt;. No XML declaration is
        /// written.
        /// </summary>
        protected string getResultsXml()
        {
            string xml = string.Empty;

            if (opponentList != null && opponentList.Count > 0)
            {
                StringBuilder xmlDoc = new StringBuilder();

                XmlWriter writer = null;
                XmlWriterSettings settings = new XmlWriterSettings();
                // With CheckCharacters on, a name, score or result holding characters not allowed
                // in XML makes the writer throw instead of writing bad output.
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;
                writer = XmlWriter.Create(xmlDoc, settings);
                try
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Results");

                    // sort_order counts from 1 in compacted list order, not by slot index.
                    // Opponents in slots 0 and 2 get sort orders 1 and 2.
                    int sortOrder = 0;
                    foreach (OpponentItem oItem in opponentList)
                    {
                        sortOrder++;
                        writer.WriteStartElement("Result");
                        writer.WriteAttributeString("sort_order", sortOrder.ToString());
                        // opponent_id, result and score_vs are written only when present. score is
                        // always written.
                        if (oItem.Id >= 0)
                        {
                            writer.WriteAttributeString("opponent_id", oItem.Id.ToString());
                        }
                        if (!string.IsNullOrEmpty(oItem.WinLoss))
                        {
                            writer.WriteAttributeString("result", oItem.WinLoss);
                        }
                        writer.WriteAttributeString("score", oItem.Score);
                        if (!string.IsNullOrEmpty(oItem.ScoreVersus))
                        {
                            writer.WriteAttributeString("score_vs", oItem.ScoreVersus);
                        }
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    // Closing flushes the writer into the StringBuilder. Without it, the ToString
                    // call below could miss buffered output.
                    writer.Close();
                    xml = xmlDoc.ToString();
                }
                catch (Exception)
                {
                    throw;
                }
            }
            return xml;
        }

		#endregion Private Methods

        /// <summary>
        /// Reader wrapper used by both static getters. It decides per field whether a value is
        /// exposed. It never drops whole rows.
        /// </summary>
        public class ScoreboardPublishedFieldsEnforcer : PublishedFieldsDataReader
        {
            public ScoreboardPublishedFieldsEnforcer(IDataReader dataReader)
                : base(dataReader)
            {
            }

            protected override bool IsFieldAllowed(string name)
            {
                // Until the underlying reader is reported open, every field is allowed.
                if (!_drIsReallyOpen)
                    return true;

                // CheckFieldIsPrivate is given the field name together with "primary_key" and
                // "publish_group_to_user". When it reports the field private, the field is
                // withheld.
                if (CheckFieldIsPrivate(name, "primary_key", "publish_group_to_user"))
                    return false;

                return true;
            }

            /// <summary>
            /// Always true, so every row from the query is kept.
            /// </summary>
            protected override bool isRecordAllowed()
            {
                return true;
            }
        }
    }
}
