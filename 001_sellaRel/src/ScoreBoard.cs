/*
 * Holds one athletic schedule entry with up to ten opponent results, loads lists of these entries
 * through the athletics data provider, and writes the results back as XML. The two static loaders
 * get a data reader from the provider and wrap it in ScoreboardPublishedFieldsEnforcer, so fields
 * flagged as private are withheld. They fill ScoreBoard objects from it with cCBO.FillList and
 * stamp each object with the school id. All opponent data lives in one array of OpponentItem
 * slots, and the numbered opponent properties and opponentList read and write that same array, so
 * the views always agree. resultsSave needs school_id, which both loaders set, and builds its
 * payload from the filled slots with getResultsXml.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlTypes;
using System.Runtime.Serialization;
using System.Text;
using quateBex;
using quateBex.nDalInterfaces;
using System.Xml;
using sellaRel.nBlExceptions;
using sellaRel.nObsolete;

namespace sellaRel
{
    namespace nAthletics
    {
        [Serializable]
        [DataContract]
        public class ScoreBoard : BaseObj
        {
            public ScoreBoard()
            {

            }

            /// <summary>
            /// Labels that game_info_display returns. Only sCancelled and sScrimmage pass through
            /// LanguageResources.GetString; the other three are returned exactly as written here.
            /// </summary>
            private const string sScrimmage = "Scrimmage";
            private const string sRescheduled = "Rescheduled";
            private const string sCancelled = "Canceled";
            private const string sPlayoff = "Playoff";
            private const string sTournament = "Tournament";
            private const string sInvitational = "Invitational";
      
            private string _team_name;
            private Int32 _team_id;
            Int32 _schedule_type;
            private DateTime _game_date;
            private string _start_time;
            private string _end_time;
            private string _title;
            private Int32? _news_id;
            private string _location;
            private Int32? _location_id;
            private string _directions;
            private string _map_url;
            private string _homeaway;
            private Boolean _cancelled_ind;
            private Boolean _rescheduled_ind;
            private string _departure_location;
            private string _student_dismissal_time;
            private string _departure_time;
            private string _pickuptime;
            private string _uniform_color;
            private Int32? _attendance;
            private Boolean _league_ind;
            private Boolean _scrimmage_ind;
            private Boolean _tournament_ind;
            private Boolean _invitational_ind;
            private Boolean _playoff_ind;
            private Boolean _faculty_ind;
            private Boolean _alumni_ind;
            private Boolean _require_lunch;
            private Boolean _require_dinner;
            private string _long_description;
            /// <summary>
            /// Backing store for every opponent view. It starts with ten null slots, one per
            /// opponent_nameN/opponent_idN/winlossN/scoreN group, and a null slot means no
            /// opponent. Only the opponentList setter can replace it with a longer array. Slots
            /// past index 9 are reachable only through opponentList.
            /// </summary>
            private OpponentItem[] _opponents = new OpponentItem[10];

            /// <summary>
            /// Wraps the provider's reader before cCBO.FillList reads it, so both loaders apply the
            /// same field filter while filling objects.
            /// </summary>
            public class ScoreboardPublishedFieldsEnforcer : PublishedFieldsDataReader
            {
                public ScoreboardPublishedFieldsEnforcer(IDataReader dataReader) : base(dataReader) { }
                protected override Boolean IsFieldAllowed(String name)
                {
                    // While the base flag _drIsReallyOpen is false, every field is allowed and the
                    // privacy check is skipped.
                    if (!_drIsReallyOpen)
                        return true;
                    // Passes the field name, together with the column names primary_key and
                    // publish_group_to_user, to the base helper. A field the helper reports as
                    // private is withheld from the fill.
                    if (CheckFieldIsPrivate(name, "primary_key", "publish_group_to_user"))
                        return false;
                    return true;
                }
                protected override Boolean isRecordAllowed()
                {
                    // Every row is kept; filtering happens only at field level.
                    return true;
                }
            }

            [DataMember]
            [DALColumn("team_name", DALColumn.Primary.PRIMARY), DALColumn("groupname")]
            public string team_name
            {
                get { return _team_name; }
                set { _team_name = value; }
            }

            [DataMember]
            [DALColumn("team_id", DALColumn.Primary.PRIMARY), DALColumn("primary_key"), DALColumn("athletic_team_id")]
            public Int32 team_id
            {
                get { return _team_id; }
                set { _team_id = value; }
            }

            /// <summary>
            /// schedule_id has no field of its own. It reads and writes internal_id from BaseObj,
            /// and a null internal_id reads as 0, which resultsSave then sends as the schedule id.
            /// </summary>
            [DataMember]
            public Int32 schedule_id
            {
                get { return internal_id ?? 0; }
                set { internal_id = value; }
            }
           
            [DataMember]
            public Int32 schedule_type
            {
                get { return _schedule_type; }
                set { _schedule_type = value; }
            }

            /// <summary>
            /// Mapped by DALColumn to event_date_start rather than to a column named game_date.
            /// </summary>
            [DALColumn("event_date_start")]
            [DataMember]
            public DateTime game_date
            {
                get { return _game_date; }
                set { _game_date = value; }
            }

            [DataMember]
            public string start_time
            {
                get { return _start_time; }
                set { _start_time = value; }
            }

            [DataMember]
            public string end_time
            {
                get { return _end_time; }
                set { _end_time = value; }
            }

            [DataMember]
            public string title
            {
                get { return _title; }
                set { _title = value; }
            }

            [DataMember]
            [DBNotExposed]
            public string game_info_display
            {
                get
                {
                    // The first true flag wins, in this order: rescheduled, cancelled, scrimmage,
                    // playoff, tournament, invitational. For example, a game flagged both
                    // rescheduled and cancelled shows "Rescheduled". With no flag set, the result
                    // is an empty string.
                    if (rescheduled_ind) return sRescheduled;
                    else if (cancelled_ind) return LanguageResources.GetString(sCancelled.ToString());
                    else if (scrimmage_ind) return LanguageResources.GetString(sScrimmage.ToString());
                    else if (playoff_ind) return sPlayoff;
                    else if (tournament_ind) return sTournament;
                    else if (invitational_ind) return sInvitational;
                    else return "";
                }
                set
                {
                    // Any assignment throws cBLDataAccessException; the value is derived only from
                    // the flags above.
                    throw new cBLDataAccessException("game_info_display is a read-only property");
                }
            }

            [DataMember] [DBNotExposed]
            public string time_display
            {
                get
                {
                    // Start "3:00 PM" with end "5:00 PM" gives "3:00 PM - 5:00 PM". A start with
                    // no end gives "3:00 PM". An empty start gives "TBA" even when an end time is
                    // present.
                    if (!String.IsNullOrEmpty(start_time) && !String.IsNullOrEmpty(end_time))
                        return start_time + " - " + end_time;
                    else
                        if (String.IsNullOrEmpty(start_time)) return "TBA";
                    return start_time;
                }
                set
                {
                    // Any assignment throws cBLDataAccessException; the text is derived from
                    // start_time and end_time.
                    throw new cBLDataAccessException("time_display is a read-only property");
                }
            }

            [DataMember]
            public Int32? news_id
            {
                get { return _news_id;  }
                set { _news_id = value; }
            }

            [DataMember]
            public string location
            {
                get { return _location; }
                set { _location = value; }
            }

            [DataMember]
            public Int32? location_id
            {
                get { return _location_id; }
                set { _location_id = value; }
            }

            [DataMember]
            public string directions
            {
                get { return _directions; }
                set { _directions = value; }
            }

            [DataMember]
            public string map_url
            {
                get { return _map_url; }
                set { _map_url = value; }
            }

            [DataMember] [DBNotExposed]
            public cList<OpponentItem> opponentList
            {
                get
                {
                    // Builds a new list on each call, holding the non-null slots in array order,
                    // so gaps close up: filled slots 0 and 2 give a two-item list. Adding to or
                    // removing from the returned list leaves the array untouched. The items are
                    // the same OpponentItem objects, though, so editing one changes the stored
                    // opponent.
                    cList<OpponentItem> rv = new cList<OpponentItem>();
                    foreach (OpponentItem oppItem in _opponents)
                    {
                        if (oppItem != null) rv.Add(oppItem);
                    }
                    return rv;
                }
                set 
                {
                    // The array grows only when more than ten items arrive and is never shrunk. A
                    // 12-item list makes a 12-slot array. A later 3-item list then fills slots 0
                    // to 2 and nulls slots 3 to 11.
                    if (value.Count > 10) _opponents = new OpponentItem[value.Count];
                    for (int i = 0; i <= _opponents.Length-1; i++)
                    {
                        if (i < value.Count) _opponents[i] = value[i];
                        else _opponents[i] = null;
                    }
                }
            }

            /// <summary>
            /// An empty slot reads as an empty string, not null.
            /// </summary>
            private string GetOppName(int index)
            {
                if (_opponents[index] == null) return "";
                else return _opponents[index].Name;
            }

            private void SetOppName(int index, string value)
            {
                // An empty or null name clears the whole slot, dropping its id, win/loss and score
                // too. SetOppId does the same on a null id, so when a row's values are applied one
                // by one, a later clearing setter discards results stored before it.
                if (string.IsNullOrEmpty(value)) _opponents[index] = null;
                else
                {
                    // A non-empty name on an empty slot creates the OpponentItem first, so a name
                    // can start a new opponent on its own.
                    if (_opponents[index] == null) _opponents[index] = new OpponentItem();
                    _opponents[index].Name = value;
                }
            }

            private Int32? GetOppId(int index)
            {
                // An empty slot reads as null here, not 0.
                if (_opponents[index] == null) return null;
                else return _opponents[index].Id;
            }

            private void SetOppId(int index, Int32? value)
            {
                // A null id clears the whole slot, just as an empty name does in SetOppName.
                if (value == null) _opponents[index] = null;
                else
                {
                    if (_opponents[index] == null) _opponents[index] = new OpponentItem();
                    // The cast is reached only for a non-null value.
                    _opponents[index].Id = (Int32)value;
                }
            }

            private string GetOppWinLoss(int index)
            {
                if (_opponents[index] == null) return "";
                else return _opponents[index].WinLoss;
            }

            private void SetOppWinLoss(int index, string value)
            {
                // A blank result never creates an opponent: an empty value on an empty slot is
                // ignored. On an existing slot, though, the value is stored as given, so a blank
                // can overwrite an earlier win/loss.
                if (string.IsNullOrEmpty(value) && _opponents[index] == null) return;
                else
                {
                    if (_opponents[index] == null) _opponents[index] = new OpponentItem();
                    _opponents[index].WinLoss = value;
                }
            }

            private string GetOppScore(int index)
            {
                if (_opponents[index] == null) return "";
                else return _opponents[index].Score;
            }

            private void SetOppScore(int index, string value)
            {
                // Follows the same rule as SetOppWinLoss: a blank score on an empty slot is
                // ignored, but a blank on an existing opponent overwrites its score.
                if (string.IsNullOrEmpty(value) && _opponents[index] == null) return;
                else
                {
                    if (_opponents[index] == null) _opponents[index] = new OpponentItem();
                    _opponents[index].Score = value;
                }
            }

            /// <summary>
            /// Each numbered property maps to slot N-1, so opponent_name1 through opponent_name10
            /// cover indexes 0 to 9 and share a slot with opponent_idN, winlossN and scoreN.
            /// </summary>
            [DataMember]
            [WebApiNotExposed]
            public string opponent_name1
            {
                get{return GetOppName(0);}
                set{SetOppName(0, value);}
            }

            [DataMember]
            [WebApiNotExposed]
            public Int32? opponent_id1
            {
                get { return GetOppId(0); }
                set { SetOppId(0, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string opponent_name2
            {
                get { return GetOppName(1); }
                set { SetOppName(1, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public Int32? opponent_id2
            {
                get { return GetOppId(1); }
                set { SetOppId(1, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string opponent_name3
            {
                get { return GetOppName(2); }
                set { SetOppName(2, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public Int32? opponent_id3
            {
                get { return GetOppId(2); }
                set { SetOppId(2, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string opponent_name4
            {
                get { return GetOppName(3); }
                set { SetOppName(3, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public Int32? opponent_id4
            {
                get { return GetOppId(3); }
                set { SetOppId(3, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string opponent_name5
            {
                get { return GetOppName(4); }
                set { SetOppName(4, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public Int32? opponent_id5
            {
                get { return GetOppId(4); }
                set { SetOppId(4, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string opponent_name6
            {
                get { return GetOppName(5); }
                set { SetOppName(5, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public Int32? opponent_id6
            {
                get { return GetOppId(5); }
                set { SetOppId(5, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string opponent_name7
            {
                get { return GetOppName(6); }
                set { SetOppName(6, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public Int32? opponent_id7
            {
                get { return GetOppId(6); }
                set { SetOppId(6, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string opponent_name8
            {
                get { return GetOppName(7); }
                set { SetOppName(7, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public Int32? opponent_id8
            {
                get { return GetOppId(7); }
                set { SetOppId(7, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string opponent_name9
            {
                get { return GetOppName(8); }
                set { SetOppName(8, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public Int32? opponent_id9
            {
                get { return GetOppId(8); }
                set { SetOppId(8, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string opponent_name10
            {
                get { return GetOppName(9); }
                set { SetOppName(9, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public Int32? opponent_id10
            {
                get { return GetOppId(9); }
                set { SetOppId(9, value); }
            }

            /// <summary>
            /// winloss1 and score1 read and write slot 0. They return an empty string for a missing
            /// opponent and never create one from a blank value.
            /// </summary>
            [DataMember]
            [WebApiNotExposed]
            public string winloss1
            {
                get { return GetOppWinLoss(0); }
                set { SetOppWinLoss(0, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string score1
            {
                get { return GetOppScore(0); }
                set { SetOppScore(0, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string winloss2
            {
                get { return GetOppWinLoss(1); }
                set { SetOppWinLoss(1, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string score2
            {
                get { return GetOppScore(1); }
                set { SetOppScore(1, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string winloss3
            {
                get { return GetOppWinLoss(2); }
                set { SetOppWinLoss(2, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string score3
            {
                get { return GetOppScore(2); }
                set { SetOppScore(2, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string winloss4
            {
                get { return GetOppWinLoss(3); }
                set { SetOppWinLoss(3, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string score4
            {
                get { return GetOppScore(3); }
                set { SetOppScore(3, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string winloss5
            {
                get { return GetOppWinLoss(4); }
                set { SetOppWinLoss(4, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string score5
            {
                get { return GetOppScore(4); }
                set { SetOppScore(4, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string winloss6
            {
                get { return GetOppWinLoss(5); }
                set { SetOppWinLoss(5, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string score6
            {
                get { return GetOppScore(5); }
                set { SetOppScore(5, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string winloss7
            {
                get { return GetOppWinLoss(6); }
                set { SetOppWinLoss(6, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string score7
            {
                get { return GetOppScore(6); }
                set { SetOppScore(6, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string winloss8
            {
                get { return GetOppWinLoss(7); }
                set { SetOppWinLoss(7, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string score8
            {
                get { return GetOppScore(7); }
                set { SetOppScore(7, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string winloss9
            {
                get { return GetOppWinLoss(8); }
                set { SetOppWinLoss(8, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string score9
            {
                get { return GetOppScore(8); }
                set { SetOppScore(8, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string winloss10
            {
                get { return GetOppWinLoss(9); }
                set { SetOppWinLoss(9, value); }
            }

            [DataMember]
            [WebApiNotExposed]
            public string score10
            {
                get { return GetOppScore(9); }
                set { SetOppScore(9, value); }
            }

            [DataMember]
            public string homeaway
            {
                get { return _homeaway; }
                set { _homeaway = value; }
            }

            [DataMember]
            public Boolean cancelled_ind
            {
                get { return _cancelled_ind; }
                set { _cancelled_ind = value; }
            }

            [DataMember]
            public Boolean rescheduled_ind
            {
                get { return _rescheduled_ind; }
                set { _rescheduled_ind = value; }
            }

            [DataMember]
            public string departure_location
            {
                get { return _departure_location; }
                set { _departure_location = value; }
            }

            [DataMember]
            public string student_dismissal_time
            {
                get { return _student_dismissal_time; }
                set { _student_dismissal_time = value; }
            }

            [DataMember]
            public string departure_time
            {
                get { return _departure_time; }
                set { _departure_time = value; }
            }

            [DataMember]
            public string pickuptime
            {
                get { return _pickuptime; }
                set { _pickuptime = value; }
            }

            [DataMember]
            public string uniform_color
            {
                get { return _uniform_color; }
                set { _uniform_color = value; }
            }

            [DataMember]
            public Int32? attendance
            {
                get { return _attendance; }
                set { _attendance = value; }
            }

            [DataMember]
            public Boolean league_ind
            {
                get { return _league_ind; }
                set { _league_ind = value; }
            }

            /// <summary>
            /// Text form of the same _scrimmage_ind flag that scrimmage_ind exposes: true reads as
            /// "Yes", false as "No". The setter compares with "yes" ignoring case, so "YES" sets
            /// true, while "No", "Y", an empty string or null set false.
            /// </summary>
            [DataMember]
            [WebApiNotExposed]
            [DALColumn("scrimmage_ind")]
            public string scrimmage_internal
            {
                get { if (_scrimmage_ind) return "Yes"; return "No"; }
                set { _scrimmage_ind = (String.Compare(value, "yes", StringComparison.OrdinalIgnoreCase) == 0);  }
            }

            /// <summary>
            /// Shares _scrimmage_ind with scrimmage_internal, so writing either property changes
            /// both.
            /// </summary>
            [DataMember]
            [DBNotExposed]
            [DALColumn("NOT scrimmage_ind")]
            public Boolean scrimmage_ind
            {
                get { return _scrimmage_ind; }
                set { _scrimmage_ind = value; }
            }


            [DataMember]
            public Boolean tournament_ind
            {
                get { return _tournament_ind; }
                set { _tournament_ind = value; }
            }

            [DataMember]
            public Boolean invitational_ind
            {
                get { return _invitational_ind; }
                set { _invitational_ind = value; }
            }

            [DataMember]
            public Boolean playoff_ind
            {
                get { return _playoff_ind; }
                set { _playoff_ind = value; }
            }

            [DataMember]
            public Boolean faculty_ind
            {
                get { return _faculty_ind; }
                set { _faculty_ind = value; }
            }

            [DataMember]
            public Boolean alumni_ind
            {
                get { return _alumni_ind; }
                set { _alumni_ind = value; }
            }

            [DataMember]
            [WebApiNotExposed]
            public Boolean require_lunch
            {
                get { return _require_lunch; }
                set { _require_lunch = value; }
            }

            [DataMember]
            [WebApiNotExposed]
            public Boolean require_dinner
            {
                get { return _require_dinner; }
                set { _require_dinner = value; }
            }

            [DataMember]
            public string long_description
            {
                get { return _long_description; }
                set { _long_description = value; }
            }

            /// <summary>
            /// Passed to AthleticResultsSave along with the results; nothing in this class sets it.
            /// </summary>
            [DataMember]
            public Boolean SendNotification { get; set; }

            /// <summary>
            /// Loads the games that loggedInUserId may see for one team between the two dates, with
            /// fields filtered through ScoreboardPublishedFieldsEnforcer.
            /// </summary>
            public static List<ScoreBoard> ScoreBoardGet(Int32 schoolId, Int32 loggedInUserId, Int32 teamId, DateTime startDate, DateTime endDate, string schoolYearLabel, Boolean appInd)
            {
                Int32 showAllUpcoming = 0;
                // When both dates are null, the provider is asked for all upcoming games:
                // showAllUpcoming becomes 1 and both dates are set to now. Because they now hold
                // values, the two null checks below leave them alone.
                if (cNull.IsNull(startDate) && cNull.IsNull(endDate))
                {
                    showAllUpcoming = 1;
                    // this is called to initially populate the team calendar grids
                    startDate = DateTime.Now;
                    endDate = DateTime.Now;
                }

                // A single missing bound becomes the widest value SqlDateTime accepts. Passing
                // only a start date therefore means everything from that day on, and passing only
                // an end date means everything up to it.
                if (cNull.IsNull(startDate)) startDate = SqlDateTime.MinValue.Value;
                if (cNull.IsNull(endDate)) endDate = SqlDateTime.MaxValue.Value;

                IDbDataProviderForAthletics provider = (IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId);
                using (IDataReader DR0 = provider.ScoreBoardsGet(loggedInUserId, teamId, startDate, endDate, showAllUpcoming, schoolYearLabel, false, appInd))
                {
                    using (ScoreboardPublishedFieldsEnforcer dr = new ScoreboardPublishedFieldsEnforcer(DR0))
                    {
                        // FillList reads every row into the list before both using blocks dispose
                        // the readers, so the returned objects hold no open reader.
                        var rv = cCBO.FillList<ScoreBoard>(dr);
                        // add the school id to each object
                        foreach (var sb in rv) sb.school_id = schoolId;
                        return rv;
                    }
                }
            }

            /// <summary>
            /// Loads the public games for a set of sports. The sport ids are sent to the provider
            /// as a single XML string rather than as a list.
            /// </summary>
            public static List<ScoreBoard> ScoreBoardPublicGet(Int32 schoolId, Int32 loggedInUserId, List<Int32> sportList, DateTime startDate, DateTime endDate)
            {
                // For sportList [3, 7] the string is <d><s>3</s><s>7</s></d>, and an empty list
                // gives <d></d>. Integers need no escaping, so plain appends are enough. A null
                // sportList throws NullReferenceException in the loop.
                StringBuilder sbSL = new StringBuilder();
                sbSL.Append("<d>");
                foreach (Int32 x in sportList)
                {
                    sbSL.Append("<s>");
                    sbSL.Append(x.ToString());
                    sbSL.Append("</s>");
                }
                sbSL.Append("</d>");

                IDbDataProviderForAthletics provider = (IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId);
                using (IDataReader DR0 = provider.ScoreBoardsSportsPublicGet(loggedInUserId, sbSL.ToString(), startDate, endDate, false))
                {
                    using (ScoreboardPublishedFieldsEnforcer dr = new ScoreboardPublishedFieldsEnforcer(DR0))
                    {
                        var rv = cCBO.FillList<ScoreBoard>(dr);
                        // Stamping school_id here lets resultsSave find the right provider for
                        // these objects too.
                        foreach (var sb in rv)
                            sb.school_id = schoolId;
                        return rv;
                    }
                }
            }

            /// <summary>
            /// Sends this entry's results in one provider call. school_id must have a value, as
            /// both loaders ensure, and last_modify_user_id is cast to int. With no opponents,
            /// getResultsXml returns an empty string, and that empty string is what gets sent.
            /// </summary>
            public void resultsSave()
            {
                IDbDataProviderForAthletics provider = (IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(this.school_id.Value);
                provider.AthleticResultsSave(this.schedule_id, getResultsXml(), (int)this.last_modify_user_id, this.SendNotification, this.schedule_type);
            }

            /// <summary>
            /// Returns an empty string when no slot is filled. Otherwise it returns one Results
            /// element with a Result child per opponent, taken in opponentList order.
            /// </summary>
            protected string getResultsXml()
            {
                string rv = string.Empty;

                // assemble the xml to save the results row
                if (this.opponentList != null && this.opponentList.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    XmlWriterSettings settings = new XmlWriterSettings();
                    // With CheckCharacters set, the writer rejects characters that XML does not
                    // allow, and control passes to the catch below.
                    settings.CheckCharacters = true;
                    settings.CloseOutput = true;
                    // No XML declaration is written even though WriteStartDocument is called, so
                    // the string starts directly at <Results>.
                    settings.OmitXmlDeclaration = true;

                    using (XmlWriter writer = XmlWriter.Create(sb, settings))
                    {
                        try
                        {
                            writer.WriteStartDocument();
                            // Two opponents give, for example, <Results><Result sort_order="1"
                            // opponent_id="12" result="W" score="3" /><Result sort_order="2"
                            // score="1" /></Results>. The second opponent here has a negative Id
                            // and no win/loss.
                            writer.WriteStartElement("Results");

                            int counter = 0;
                            foreach (OpponentItem oppItem in this.opponentList)
                            {
                                // sort_order is 1-based and follows the compacted opponentList, so
                                // gaps between slots are not kept: opponents in slots 0 and 3 get
                                // sort_order 1 and 2.
                                counter += 1;
                                writer.WriteStartElement("Result");
                                writer.WriteAttributeString("sort_order", counter.ToString());

                                // An opponent with a negative Id is written without opponent_id.
                                // The result and score_vs attributes are likewise left out when
                                // empty, but score is always written.
                                if (oppItem.Id >= 0)
                                    writer.WriteAttributeString("opponent_id", oppItem.Id.ToString());

                                if (!string.IsNullOrEmpty(oppItem.WinLoss))
                                    writer.WriteAttributeString("result", oppItem.WinLoss);

                                writer.WriteAttributeString("score", oppItem.Score);

                                if (!string.IsNullOrEmpty(oppItem.ScoreVersus))
                                    writer.WriteAttributeString("score_vs", oppItem.ScoreVersus);

                                writer.WriteEndElement();
                            }

                            writer.WriteEndElement();
                            writer.WriteEndDocument();
                            // Closing flushes the writer into sb, so sb must be read only after
                            // this call.
                            writer.Close();

                            // If any write above throws, this assignment is skipped and the
                            // exception passes on to the caller, so resultsSave sends nothing.
                            rv = sb.ToString();
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }
                }

                return rv;
            }
        }
    }
}
