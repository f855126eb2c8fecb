/*
 * Models one athletic schedule entry, a game or a practice, as a change-tracked business object
 * whose properties are tied to database columns through DALColumn attributes and to a data
 * contract through DataMember. Each setter backed by a private field calls MakeDirty before
 * storing, so the object records that it has pending changes. Up to ten opponents live in one
 * fixed array; the numbered opponent_name, opponent_id, winloss and score properties read and
 * write it by slot, and Opponents exposes it as a list. Two static loaders ask the school's
 * athletics data provider for a reader and turn its rows into entries through cCBO.FillList. A
 * reader subclass filters columns for scoreboard output, and AthleticSeason is a plain id and name
 * pair.
 */
using quateBex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.Linq;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces.nAthletics;

namespace sellaRel.nAthletics
{
    /// <summary>
    /// The fields that are NOT enforced here are those that are accepted, but IGNORED, by the Scoreboard.
    /// This ScoreboardPublishedFieldsEnforcer prevents the fields from being returned at all if requested.
    /// </summary>
    public class ScoreboardPublishedFieldsEnforcer : PublishedFieldsDataReader
    {
        /// <summary>
        /// Hands the reader straight to the base class; this type keeps no state of its own and
        /// only overrides the two filter methods below.
        /// </summary>
        public ScoreboardPublishedFieldsEnforcer(IDataReader dataReader)
            : base(dataReader)
        {
        }


        /// <summary>
        /// Decides, one column name at a time, whether a field may be returned. Only names that
        /// CheckFieldIsPrivate matches against primary_key or publish_group_to_user are refused.
        /// Every other name is allowed, including fields the scoreboard accepts but ignores.
        /// </summary>
        protected override bool IsFieldAllowed(string name)
        {
            // While the base flag _drIsReallyOpen is false, no name is checked and every field
            // passes. Whatever the underlying reader reports then reaches the caller as it is,
            // instead of being hidden behind a refused field.
            if (!_drIsReallyOpen) { return true; }   // pass through errors (such as an invalid query containing all *)

            // check for fields that are NOT IGNORED - (M) - no *
            if (CheckFieldIsPrivate(name, "primary_key", "publish_group_to_user" )) { return false; }
            
            return true;
        }

        /// <summary>
        /// Every record is kept, so this reader filters by column only and never by row.
        /// </summary>
        protected override bool isRecordAllowed()
        {
            return true;
        }
    }

    /// <summary>
    /// KnownType lets the data contract serializer handle an AthleticTeam instance in the
    /// AthleticTeam property, which is declared with the interface type IAthleticTeam.
    /// </summary>
    [DataContract(Namespace = "")]
    [KnownType(typeof(AthleticTeam))]
    public class AthleticScheduleDetail : BaseObj           // "ASD"
    {
        #region private

        /// <summary>
        /// Team sub-object for this entry. The property's DALSubInfo attribute names AthleticTeam
        /// as its concrete type.
        /// </summary>
        private IAthleticTeam _athleticTeam;

        /// <summary>
        /// Kept separately from _teamId, although TeamId is documented as a copy of the same
        /// association key. Setting one does not change the other.
        /// </summary>
        private int _associationId;             // is the pk to ath_lst_association

        /// <summary>
        /// Nullable, so there are three states: null means no choice was stored, while true and
        /// false are explicit choices.
        /// </summary>
        private bool? _publishSchedule;          // Publish to Web logic
        private string _title;
        private DateTime _gamedate;             // but is found in the database as EventDateStart in "ath_game_schedule"
        /// <summary>
        /// All time values in this class are free text. Nothing here parses or validates them, so
        /// any string, including null or empty, is accepted as given.
        /// </summary>
        private string _time;                   // NULLABLE TIME?
        private string _endtime;                // NULLABLE TIME? This was not trapped in prior code. 

        private bool _rescheduledInd;
        private bool _cancelledInd;
        private bool _publishCustomInd;

        private string _homeAway;                // "H" --or, "A"; Blank for Practices and Unscheduled
        private int? _venueId;                  // plugs into WhereAbouts
        private int? _locationId;               // WhereAbouts location id ( null, default)
        private string _location;              // overrides the ath_venue[adwa_address_2] field 
                                                // if NOT NULL and NOT empty, gets stored in _location_id, which is assoc to schl_lst_assembly_r_attendance. 
                                                // Otherwise, will set WhereAbouts

        private string _departureLocation;
        private string _studentDismissalTime;    // NULLABLE TIME
        private string _departureTime;          // NULLABLE TIME
        private string _pickupTime;             // NULLABLE TIME; NOT 1 TO 1 with WhereAbouts  (text)
        private string _uniformColor;
        /// <summary>
        /// Nullable, so an attendance that was never entered (null) stays distinct from a recorded
        /// attendance of 0.
        /// </summary>
        private int? _attendance;               // NULLABLE
        private string _description;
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
        private string _scrimmageIndstr;
        private string _directions;
        private string _mapUrl;
        private int _highlightId;
        private int _scheduleType;
        private int _pk;

        #endregion

        /// <summary>
        /// SectionId is stored in _pk and is tied to the column pk. It is a separate value from
        /// ScheduleId, which lives in the base object's internal_id.
        /// </summary>
        [DataMember]
        [DALColumn("pk")]
        public int SectionId
        {
            get { return _pk; }
            // Every setter in this class calls MakeDirty before it assigns, even when the value is
            // unchanged. For example, setting Title to its current text still marks the entry as
            // changed.
            set { MakeDirty(); _pk = value; }
        }

        [DataMember]
        [DALColumn("association_id")]
        public int AssociationId { 
            get { return _associationId; }
            set { MakeDirty(); _associationId = value; }
        }

        /// <summary>
        /// ScheduleId has no field of its own and reads and writes internal_id, which is inherited
        /// from BaseObj.
        /// </summary>
        [DALColumn("schedule_id")]
        [DataMember]
        public int ScheduleId {
            // When internal_id is null this returns 0. An entry with no id and an entry whose id
            // is 0 therefore both read as 0 here.
            get { return internal_id == null ? 0 : (int)internal_id; }
            // The int is stored into internal_id, so after any assignment the getter's null branch
            // no longer applies.
            set { MakeDirty(); internal_id = value; }
        }

        /// <summary>
        /// Stored by reference, as given. Assigning null is accepted and simply leaves the entry
        /// with no team object.
        /// </summary>
        [DataMember]
        [DALSubInfo(typeof(AthleticTeam))]
        public IAthleticTeam AthleticTeam
        {
            get { return _athleticTeam; }
            set { MakeDirty(); _athleticTeam = value; }
        }


        [DataMember]
        [DALColumn("publish_schedule")]
        public bool? PublishSchedule
        {
            get { return _publishSchedule; }
            set { MakeDirty(); _publishSchedule = value; }
        }

        [DataMember]
        [DALColumn("title")]
        public string Title { 
            get{ return _title;}
            set { MakeDirty(); _title = value; }
        }

        /// <summary>
        /// Gamedate carries two DALColumn names, gamedate and event_date_start, so both column
        /// names are associated with this one date field.
        /// </summary>
        [DataMember]
        [DALColumn("gamedate")]
        [DALColumn("event_date_start")]
        public DateTime Gamedate { 
            get{ return _gamedate;}
            set { MakeDirty(); _gamedate = value; }
        }

        /// <summary>
        /// Time is likewise tied to two column names, time and start_time. EndTime, by contrast,
        /// has only end_time.
        /// </summary>
        [DataMember]
        [DALColumn("time")]
        [DALColumn("start_time")]
        public string Time { 
            get { return _time; }
            set { MakeDirty(); _time = value; }
        }

        [DataMember]
        [DALColumn("end_time")]
        public string EndTime { 
            get{ return _endtime;}
            set { MakeDirty(); _endtime = value; }
        }

        /// <summary>
        /// The rescheduled, cancelled and publish-custom flags are independent booleans. Nothing
        /// here stops, for example, both RescheduledInd and CancelledInd from being true at once.
        /// </summary>
        [DataMember]
        [DALColumn("rescheduled_ind")]
        public bool RescheduledInd { 
            get{ return _rescheduledInd;}
            set { MakeDirty(); _rescheduledInd = value; }
        }

        [DataMember]
        [DALColumn("cancelled_ind")]
        public bool CancelledInd { 
            get{ return _cancelledInd;}
            set { MakeDirty(); _cancelledInd = value; }
        }

        [DataMember]
        [DALColumn("publish_custom_ind")]
        public bool PublishCustomInd { 
            get{ return _publishCustomInd;}
            set { MakeDirty(); _publishCustomInd = value; }
        }

        /// <summary>
        /// Any string is accepted. The field comment lists H, A or blank, but no check here
        /// enforces those values.
        /// </summary>
        [DataMember]
        [DALColumn("homeaway")]
        public string HomeAway { 
            get{ return _homeAway;}
            set { MakeDirty(); _homeAway = value; }
        }

        /// <summary>
        /// Null means no venue is recorded. The field comment ties this id to WhereAbouts.
        /// </summary>
        [DataMember]
        [DALColumn("venue_id")]
        public int? VenueId { 
            get{ return _venueId;}
            set { MakeDirty(); _venueId = value; }
        }


        /// <summary>
        /// schl_lst_assembly_r_attendance.pk
        /// </summary>
        [DataMember]
        [DALColumn("location_id")]
        public int? LocationId 
        { 
            get{ return _locationId;}
            set { MakeDirty(); _locationId = value; }
        }

        /// <summary>
        /// schl_lst_assembly_r_attendance.location
        /// </summary>
        [WebApiNotExposed]
        [DALColumn("location")]
        public string location 
        { 
            get{ return _location;}
            set { MakeDirty(); _location = value; }
        }

        [DataMember]
        [DALColumn("departure_location")]
        public string DepartureLocation { 
            get{ return _departureLocation;}
            set { MakeDirty(); _departureLocation = value; }
        }

        [DataMember]
        [DALColumn("student_dismissal_time")]
        public string StudentDismissalTime { 
            get{ return _studentDismissalTime;}
            set { MakeDirty(); _studentDismissalTime = value; }
        }

        [DataMember]
        [DALColumn("departure_time")]
        public string DepartureTime { 
            get{ return _departureTime;}
            set { MakeDirty(); _departureTime = value; }
        }

        [DataMember]
        [DALColumn("pickuptime")]
        public string PickupTime { 
            get{ return _pickupTime;}
            set { MakeDirty(); _pickupTime = value; }
        }

        [DataMember]
        [DALColumn("uniform_color")]
        public string UniformColor { 
            get{ return _uniformColor;}
            set { MakeDirty(); _uniformColor = value; }
        }

        /// <summary>
        /// Null and 0 stay distinct; see the field note on _attendance.
        /// </summary>
        [DataMember]
        [DALColumn("attendance")]
        public int? Attendance { 
            get{ return _attendance;}
            set { MakeDirty(); _attendance = value; }
        }

        /// <summary>
        /// Description is stored under the column name long_description rather than description.
        /// </summary>
        [DataMember]
        [DALColumn("long_description")]
        public string Description { 
            get{ return _description;}
            set { MakeDirty(); _description = value; }
        }

        /// <summary>
        /// renderLeagueInd
        /// </summary>
        [DataMember]
        [DALColumn("league_ind")]
        public bool LeagueInd { 
            get{ return _leagueInd;}
            set { MakeDirty(); _leagueInd = value; }
        }

        /// <summary>
        /// renderScrimmageInd
        /// </summary>
        [DataMember]
        [DALColumn("scrimmage_ind")]
        public bool ScrimmageInd { 
            get{ return _scrimmageInd;}
            set { MakeDirty(); _scrimmageInd = value; }
        }

        /// <summary>
        /// renderTournamentInd
        /// </summary>
        [DataMember]
        [DALColumn("tournament_ind")]
        public bool TournamentInd { 
            get{ return _tournamentInd;}
            set { MakeDirty(); _tournamentInd = value; }
        }

        /// <summary>
        /// renderInvitationalInd
        /// </summary>
        [DataMember]
        [DALColumn("invitational_ind")]
        public bool InvitationalInd { 
            get{ return _invitationalInd;}
            set { MakeDirty(); _invitationalInd = value; }
        }

        /// <summary>
        /// renderPlayoffInd
        /// </summary>
        [DataMember]
        [DALColumn("playoff_ind")]
        public bool PlayoffInd { 
            get{ return _playoffInd;}
            set { MakeDirty(); _playoffInd = value; }
        }

        /// <summary>
        /// renderFacultyInd
        /// </summary>
        [DataMember]
        [DALColumn("faculty_ind")]
        public bool FacultyInd { 
            get{ return _facultyInd;}
            set { MakeDirty(); _facultyInd = value; }
        }

        /// <summary>
        /// renderAlumniInd
        /// </summary>
        [DataMember]
        [DALColumn("alumni_ind")]
        public bool AlumniInd { 
            get{ return _alumniInd;}
            set { MakeDirty(); _alumniInd = value; }
        }

        /// <summary>
        /// The meal flags are plain booleans and are independent of the travel times above.
        /// </summary>
        [DataMember]
        [DALColumn("require_lunch")]
        public bool RequireLunch { 
            get{ return _requireLunch;}
            set { MakeDirty(); _requireLunch = value; }
        }

        [DataMember]
        [DALColumn("require_dinner")]
        public bool RequireDinner { 
            get{ return _requireDinner;}
            set { MakeDirty(); _requireDinner = value; }
        }

        [DataMember]
        [DALColumn("groupname")]
        public string GroupName { 
            get{ return _groupName;}
            set { MakeDirty(); _groupName = value; }
        }

        /// <summary>
        /// copy of ath_lst_association.pk
        /// </summary>
        [DataMember]
        [DALColumn("id")]
        public int TeamId { 
            get{ return _teamId;}
            set { MakeDirty(); _teamId = value; }
        }

        /// <summary>
        /// Read-Write
        /// </summary>
        [DataMember]
        [DALColumn("directions")]
        public string Directions { 
            get{ return _directions;}
            set { MakeDirty(); _directions = value; }
        }

        /// <summary>
        /// Read-Write
        /// </summary>
        [DataMember]
        [DALColumn("map_url")]
        public string MapUrl { 
            get{ return _mapUrl;}
            set { MakeDirty(); _mapUrl = value; }
        }

        /// <summary>
        /// Read-Write
        /// </summary>
        [DataMember]
        [DALColumn("news_id")]
        public int HighlightId { 
            get{ return _highlightId;}
            set { MakeDirty(); _highlightId = value; }
        }

        /// <summary>
        /// scrimmageInd
        /// </summary>
        [DataMember]
        [DALColumn("scrimmage_ind")]
        public string ScrimmageIndstr { 
            get{ return _scrimmageIndstr;}
            set { MakeDirty(); _scrimmageIndstr = value; }
        }

        /// <summary>
        /// Stored as a plain int with no range check in this class.
        /// </summary>
        [DataMember]
        [DALColumn("schedule_type")]
        public int ScheduleType { 
            get{ return _scheduleType;}
            set { MakeDirty(); _scheduleType = value; }
        }

        /// <summary>
        /// The six address properties, LocLineOne through LocZip, are auto-properties. Unlike the
        /// fields above, setting them never calls MakeDirty.
        /// </summary>
        [DataMember]
        [DALColumn("line_one")]
        public string LocLineOne { get; set; }

        [DataMember]
        [DALColumn("line_two")]
        public string LocLineTwo { get; set; }

        [DataMember]
        [DALColumn("line_three")]
        public string LocLineThree { get; set; }

        [DataMember]
        [DALColumn("city")]
        public string LocCity { get; set; }

        [DataMember]
        [DALColumn("state_short")]
        public string LocState { get; set; }

        [DataMember]
        [DALColumn("zip")]
        public string LocZip { get; set; }

        /// <summary>
        /// Ten slots, indexes 0 to 9, serve the numbered properties 1 to 10. An empty slot is null
        /// and reads as a blank name, a null id, a blank win-loss and a blank score.
        /// </summary>
        private OpponentScore[]  _opponents = new OpponentScore[10];

        /// <summary>
        /// Opponents is the only opponent view in the data contract. The numbered opponent
        /// properties carry no DataMember attribute and stay out of it.
        /// </summary>
        [DataMember]
        public List<OpponentScore> Opponents { 
            // ToList builds a new list on each read that includes the null slots. For example, one
            // opponent in slot 0 yields a list of ten items, nine of them null. Adding to or
            // removing from that list leaves the entry unchanged, but the OpponentScore objects in
            // it are the same instances the entry holds.
            get{ return _opponents.ToList();}
            // Replaces the whole array with a copy of the incoming list, keeping at least ten
            // slots; a null list leaves every slot empty. Unlike the scalar setters, this one does
            // not call MakeDirty.
            set { _opponents = new OpponentScore[Math.Max(10, value == null ? 0 : value.Count)]; if (value != null) { value.CopyTo(_opponents); } }
        }

        #region Opponent and Score private methods

        /// <summary>
        /// get the name of the opponent indicated.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private string GetOppName(int index)
        {
            // If there is no corresponding opponent record...
            if (_opponents[index] == null)
            {
                // Returns an empty string rather than null when the slot is empty. An occupied
                // slot returns its Name exactly as stored.
                return "";
            }
            // ...otherwise, just retrieve the name
            return _opponents[index].Name;
        }

        /// <summary>
        /// set the name of the opponent indicated.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        private void SetOppName(int index, string value)
        {
            // If the incoming value is blank/null..
            if (string.IsNullOrEmpty(value))
            {
                // ...then destroy the corresponding OpponentScore object...
                _opponents[index] = null;
            }
            // ...otherwise if the name is not empty...
            else
            {
                // ...and the destination is currently null...
                if (_opponents[index] == null)
                {
                    // ...create a new one.
                    _opponents[index] = new OpponentScore();
                }
                // set the new name.
                _opponents[index].Name = value;
            }
        }

        /// <summary>
        /// get the id of opponent indicated
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private int? GetOppId(int index)
        {
            // Returns null only when the slot is empty.
            if (_opponents[index] == null)
            {
                return null;
            }
            else
            {
                // A slot created by setting only a name, win-loss or score still returns whatever
                // Id the new OpponentScore holds, not null.
                return _opponents[index].Id;
            }
        }

        /// <summary>
        /// set the id of the opponent indicated
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private void SetOppId(int index, int? value)
        {
            // if the incoming value is blank/null..
            if (value == null)
            {
                // ...then destroy the corresponding OpponentScore object as well...
                _opponents[index] = null;
            }
            // ...otherwise if the incoming value is not blank/null...
            else
            {
                // ...and the destination is currently null...
                if (_opponents[index] == null)
                {
                    // ...create a new OpponentScore object...
                    _opponents[index] = new OpponentScore();
                }
                // ...then set the id.
                _opponents[index].Id = (int)value;
            }
        }

        /// <summary>
        /// get the win-loss record indicated of the opponent.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private string GetOppWinLoss(int index)
        {
            if (_opponents[index] == null)
            {
                return "";
            }
            return _opponents[index].WinLoss;
        }

        /// <summary>
        /// set the win-loss record indicated of the opponent.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        private void SetOppWinLoss(int index, string value)
        {
            // A blank value on an empty slot does nothing, so no empty OpponentScore is created. A
            // blank value on an occupied slot is stored and does not clear the slot, which differs
            // from SetOppName.
            if (string.IsNullOrEmpty(value) && _opponents[index] == null)
            {
                return;
            }
            if (_opponents[index] == null)
            {
                // Setting a win-loss on an empty slot creates the opponent record. Its name and id
                // are then whatever a new OpponentScore holds until they are set.
                _opponents[index] = new OpponentScore();
            }
            // Overwrites only WinLoss and leaves the slot's name, id and score as they were.
            _opponents[index].WinLoss = value;
        }

        /// <summary>
        /// get the score indicated of the opponent.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private string GetOppScore(int index)
        {
            // Same empty-slot rule as the name and win-loss getters: blank text, never null, for
            // an unused slot.
            if (_opponents[index] == null)
            {
                return "";
            }
            return _opponents[index].Score;
        }

        /// <summary>
        /// set the score indicated of the opponent.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        private void SetOppScore(int index, string value)
        {
            // A blank score on an empty slot is skipped. On an occupied slot it is stored as
            // blank, and the opponent stays in place.
            if (string.IsNullOrEmpty(value) && _opponents[index] == null)
            {
                return;
            }
            if (_opponents[index] == null)
            {
                // Entering a score before a name creates the slot. For example, score3 = "14" on
                // an empty entry makes slot 2 non-null, and the list from Opponents then shows it.
                _opponents[index] = new OpponentScore();
            }
            _opponents[index].Score = value;
        }

        #endregion


        #region Opponent and Score Public properties

        /// <summary>
        /// This is the new 'canonical' model for the Opponent name in server code. (Faster) - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string opponent_name1
        {
            // Number n in these property names maps to slot n - 1. For example, opponent_name1
            // uses slot 0 and opponent_name10 uses slot 9.
            get { return GetOppName(0); }
            // A null or empty name clears the whole slot, discarding its id, win-loss and score as
            // well. For example, setting score1 = "21" and then opponent_name1 = "" leaves score1
            // reading blank. A non-empty name creates the slot if needed and replaces only Name.
            set { SetOppName(0, value); }
        }

        /// <summary>
        /// This is the new 'canonical' model for the Opponent id in server code. (Faster) - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public int? opponent_id1
        {
            // Null for an unused slot, as with every numbered id property.
            get { return GetOppId(0); }
            // Assigning null clears the whole slot, just as a blank name does, so the name,
            // win-loss and score for that opponent are lost too. A non-null id creates the slot if
            // needed.
            set { SetOppId(0, value); }
        }


        /// <summary>
        /// This is the new 'canonical' model for the Opponent name in server code. (Faster) - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string opponent_name2
        {
            get { return GetOppName(1); }
            set { SetOppName(1, value); }
        }

        /// <summary>
        /// This is the new 'canonical' model for the Opponent id in server code. (Faster) - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public int? opponent_id2
        {
            get { return GetOppId(1); }
            set { SetOppId(1, value); }
        }


        /// <summary>
        /// This is the new 'canonical' model for the Opponent name in server code. (Faster) - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string opponent_name3
        {
            get { return GetOppName(2); }
            set { SetOppName(2, value); }
        }

        /// <summary>
        /// This is the new 'canonical' model for the Opponent id in server code. (Faster) - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public int? opponent_id3
        {
            get { return GetOppId(2); }
            set { SetOppId(2, value); }
        }


        /// <summary>
        /// This is the new 'canonical' model for the Opponent name in server code. (Faster) - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string opponent_name4
        {
            get { return GetOppName(3); }
            set { SetOppName(3, value); }
        }

        /// <summary>
        /// This is the new 'canonical' model for the Opponent id in server code. (Faster) - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public int? opponent_id4
        {
            get { return GetOppId(3); }
            set { SetOppId(3, value); }
        }

        /// <summary>
        /// This is the new 'canonical' model for the Opponent id in server code. (Faster) - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public int? opponent_id5
        {
            // Slot 4. The id and name properties for the fifth opponent share this one slot,
            // whatever order they appear in.
            get { return GetOppId(4); }
            set { SetOppId(4, value); }
        }

        /// <summary>
        /// This is the new 'canonical' model for the Opponent name in server code. (Faster) - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string opponent_name5
        {
            get { return GetOppName(4); }
            set { SetOppName(4, value); }
        }

        /// <summary>
        /// This is the new 'canonical' model for the Opponent name in server code. (Faster) - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string opponent_name6
        {
            get { return GetOppName(5); }
            set { SetOppName(5, value); }
        }

        /// <summary>
        /// This is the new 'canonical' model for the Opponent id in server code. (Faster) - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public int? opponent_id6
        {
            get { return GetOppId(5); }
            set { SetOppId(5, value); }
        }


        /// <summary>
        /// This is the new 'canonical' model for the Opponent name in server code. (Faster) - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string opponent_name7
        {
            get { return GetOppName(6); }
            set { SetOppName(6, value); }
        }

        /// <summary>
        /// This is the new 'canonical' model for the Opponent id in server code. (Faster) - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public int? opponent_id7
        {
            get { return GetOppId(6); }
            set { SetOppId(6, value); }
        }


        /// <summary>
        /// This is the new 'canonical' model for the Opponent name in server code. (Faster) - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string opponent_name8
        {
            get { return GetOppName(7); }
            set { SetOppName(7, value); }
        }

        /// <summary>
        /// This is the new 'canonical' model for the Opponent id in server code. (Faster) - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public int? opponent_id8
        {
            get { return GetOppId(7); }
            set { SetOppId(7, value); }
        }


        /// <summary>
        /// This is the new 'canonical' model for the Opponent name in server code. (Faster) - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string opponent_name9
        {
            get { return GetOppName(8); }
            set { SetOppName(8, value); }
        }

        /// <summary>
        /// This is the new 'canonical' model for the Opponent id in server code. (Faster) - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public int? opponent_id9
        {
            get { return GetOppId(8); }
            set { SetOppId(8, value); }
        }


        /// <summary>
        /// This is the new 'canonical' model for the Opponent name in server code. (Faster) - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string opponent_name10
        {
            // Slot 9 is the last index in the ten-slot array.
            get { return GetOppName(9); }
            set { SetOppName(9, value); }
        }

        /// <summary>
        /// This is the new 'canonical' model for the Opponent id in server code. (Faster) - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public int? opponent_id10
        {
            // Clearing this id also clears the tenth opponent's name, win-loss and score, because
            // they share slot 9.
            get { return GetOppId(9); }
            set { SetOppId(9, value); }
        }

        /// <summary>
        /// This is the new 'canonical' model for the Win-Loss record in server code - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string winloss1 { get { return GetOppWinLoss(0); } set { SetOppWinLoss(0, value); } }

        /// <summary>
        /// This is the new 'canonical' model for the Score in server code - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string score1 { get { return GetOppScore(0); } set { SetOppScore(0, value); } }

        /// <summary>
        /// This is the new 'canonical' model for the Win-Loss record in server code - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string winloss2 { get { return GetOppWinLoss(1); } set { SetOppWinLoss(1, value); } }

        /// <summary>
        /// This is the new 'canonical' model for the Score in server code - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string score2 { get { return GetOppScore(1); } set { SetOppScore(1, value); } }

        /// <summary>
        /// This is the new 'canonical' model for the Win-Loss record in server code - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string winloss3 { get { return GetOppWinLoss(2); } set { SetOppWinLoss(2, value); } }

        /// <summary>
        /// This is the new 'canonical' model for the Score in server code - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string score3 { get { return GetOppScore(2); } set { SetOppScore(2, value); } }

        /// <summary>
        /// This is the new 'canonical' model for the Win-Loss record in server code - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string winloss4 { get { return GetOppWinLoss(3); } set { SetOppWinLoss(3, value); } }

        /// <summary>
        /// This is the new 'canonical' model for the Score in server code - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string score4 { get { return GetOppScore(3); } set { SetOppScore(3, value); } }

        /// <summary>
        /// This is the new 'canonical' model for the Score in server code - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string score5 { get { return GetOppScore(4); } set { SetOppScore(4, value); } }

        /// <summary>
        /// This is the new 'canonical' model for the Win-Loss record in server code - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string winloss5 { get { return GetOppWinLoss(4); } set { SetOppWinLoss(4, value); } }

        /// <summary>
        /// This is the new 'canonical' model for the Win-Loss record in server code - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string winloss6 { get { return GetOppWinLoss(5); } set { SetOppWinLoss(5, value); } }

        /// <summary>
        /// This is the new 'canonical' model for the Score in server code - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string score6 { get { return GetOppScore(5); } set { SetOppScore(5, value); } }

        /// <summary>
        /// This is the new 'canonical' model for the Win-Loss record in server code - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string winloss7 { get { return GetOppWinLoss(6); } set { SetOppWinLoss(6, value); } }

        /// <summary>
        /// This is the new 'canonical' model for the Score in server code - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string score7 { get { return GetOppScore(6); } set { SetOppScore(6, value); } }

        /// <summary>
        /// This is the new 'canonical' model for the Win-Loss record in server code - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string winloss8 { get { return GetOppWinLoss(7); } set { SetOppWinLoss(7, value); } }

        /// <summary>
        /// This is the new 'canonical' model for the Score in server code - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string score8 { get { return GetOppScore(7); } set { SetOppScore(7, value); } }

        /// <summary>
        /// This is the new 'canonical' model for the Win-Loss record in server code - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string winloss9 { get { return GetOppWinLoss(8); } set { SetOppWinLoss(8, value); } }

        /// <summary>
        /// This is the new 'canonical' model for the Score in server code - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string score9 { get { return GetOppScore(8); } set { SetOppScore(8, value); } }


        /// <summary>
        /// This is the new 'canonical' model for the Win-Loss record in server code - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string winloss10 { get { return GetOppWinLoss(9); } set { SetOppWinLoss(9, value); } }

        /// <summary>
        /// This is the new 'canonical' model for the Score in server code - not in SportSuite
        /// </summary>
        [WebApiNotExposed]
        public string score10 { get { return GetOppScore(9); } set { SetOppScore(9, value); } }

        #endregion

        #region Alternate Calendar/Schedule Support

        // These are not included in the data contract (transfer object), to be CONVERTED to XML for the transfer container.

        // to go into ath_game_schedule.savextra(string) 
        private string _scheduleXml = cNull.NullString;
        /// <summary>
        /// The four XML text properties have no DataMember or DALColumn attribute and do not call
        /// MakeDirty. Each starts at cNull.NullString and changes only when assigned here.
        /// </summary>
        [WebApiNotExposed]
        public string ScheduleXml
        {
            get { return _scheduleXml; }
            set { _scheduleXml = value; }
        }

        // to go into ath_game_schedule.savetransportation
        private string _transportationXml = cNull.NullString;
        /// <summary>
        /// Held as plain text; nothing here parses or validates it as XML.
        /// </summary>
        [WebApiNotExposed]
        public string TransportationXml
        {
            get { return _transportationXml; }
            set { _transportationXml = value; }
        }

        /// <summary>
        /// Same pattern as the other XML text properties: a plain string that starts at
        /// cNull.NullString.
        /// </summary>
        private string _officialXml = cNull.NullString;
        [WebApiNotExposed]
        public string OfficialXml
        {
            get { return _officialXml; }
            set { _officialXml = value; }
        }

        /// <summary>
        /// Kept apart from the per-opponent winloss properties. Setting one does not change the
        /// other.
        /// </summary>
        private string _winLossXml = cNull.NullString;
        [WebApiNotExposed]
        public string WinLossXml
        {
            get { return _winLossXml; }
            set { _winLossXml = value; }
        }
        #endregion


        #region "load-lists"

        // FETCH WORKER - SCHEDULED GAMES AND EVENTS

        public static List<AthleticScheduleDetail> AthleticScheduleDetailList(int schoolId, int scheduleId)
        {
            // The provider chosen for schoolId is cast to the athletics interface. If that object
            // does not implement the interface, the cast throws InvalidCastException before any
            // query runs.
            var dp = (quateBex.nDalInterfaces.IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId);
            // Asks for the game schedule rows that belong to scheduleId.
            IDataReader dr = dp.ScheduleDetailGet(scheduleId);
            // FillList builds one AthleticScheduleDetail per row returned by the reader.
            cList<AthleticScheduleDetail> list = cCBO.FillList<AthleticScheduleDetail>(dr);
            return list;
        }

        /// <summary>
        /// Follows the same steps as the game loader, but calls PracticeDetailGet instead.
        /// Practices therefore come back as the same type, with the same properties as games.
        /// </summary>
        public static List<AthleticScheduleDetail> AthleticPracticeDetailList(int schoolId, int scheduleId)
        {
            var dp = (quateBex.nDalInterfaces.IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId);
            // Asks for the practice rows that belong to scheduleId.
            IDataReader dr = dp.PracticeDetailGet(scheduleId);
            cList<AthleticScheduleDetail> list = cCBO.FillList<AthleticScheduleDetail>(dr);
            return list;
        }


        #endregion


    }

    /// <summary>
    /// Marked both DataContract and Serializable, and does not derive from BaseObj. Its setters
    /// only store values and never track changes.
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    public class AthleticSeason
    {
        #region private
 
        private string _name;
        private int _id;

        #endregion

        #region persisted fields

        /// <summary>
        /// Id is tied to the column season_id.
        /// </summary>
        [DALColumn("season_id")]
        [DataMember]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Name is filled from the column season_description.
        /// </summary>
        [DALColumn("season_description")]
        [DataMember]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        #endregion
    }

}
