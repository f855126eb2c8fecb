using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAthletics;
using quateBex.nDalInterfaces;

namespace sellaRel.nAthletics
{
    /// <summary>
    /// Business object for the Athletic schedule "sta_game_schedule" table.
    /// </summary>
    public class AthleticGameSchedule : BaseObj, IAthleticGameSchedule
    {
        int schedule_id;
        int section_id;
        int schedule_type;
        string schedule_title;
        DateTime schedule_date;
        int cancelled_ind;
        int homeaway;
        int location_id;
        int location_ind;
        string location;
        TimeSpan dismissal_time;
        TimeSpan departure_time;
        string departure_note;
        TimeSpan pickup_time;
        string pick_up_note;
        int league_ind;
        bool scrimmage_ind;
        bool tournament_ind;
        bool invitational_ind;
        bool playoff_ind;
        bool practice_ind;
        string long_description;
        int news_id;
        List<AthleticOpponent> opponents;
        List<AthleticVehicle> vehicles;
        bool send_notification;
        AthleticLocation location_detail;
        bool skip_validation;
        bool start_drag;
        List<AthleticConflict> conflicts;
        DateTime reschedule_date;
        string directions;
        bool clear_reschedule;

        /// <summary>
        /// Represents ths id of the game when relating it to an official's assignment.
        /// </summary>
        [DALColumn("schedule_id")]
        [DataMember]
        public int ScheduleId
        {
            get { return this.schedule_id; }
            set { this.schedule_id = value; }
        }

        /// <summary>
        /// Represents the hosting teams section id.
        /// </summary>
        [DataMember]
        [DALColumn("section_id")]
        public int SectionId
        {
            get { return this.section_id; }
            set { this.section_id = value; }
        }

        /// <summary>
        /// Indicates the schedule type, for example baseball.
        /// </summary>
        [DALColumn("schedule_type")]
        [DataMember]
        public int ScheduleType
        {
            get { return this.schedule_type; }
            set { this.schedule_type = value; }
        }

        /// <summary>
        /// The Title of an event in the schedule.  Titles are optional for events.
        /// </summary>
        [DataMember]
        [DALColumn("title")]
        [DALColumn("schedule_title")]
        public string Title
        {
            get { return this.schedule_title; }
            set { this.schedule_title = value; }
        }

        /// <summary>
        /// The date of the event.
        /// </summary>
        [DataMember]
        [DALColumn("schedule_date")]
        public DateTime Gamedate
        {
            get { return this.schedule_date; }
            set { this.schedule_date = value; }
        }

        /// <summary>
        /// Indicator if the game has been cancelled or suspended.  Cancelled when equals 1 and suspended when equals 2.
        /// </summary>
        [DALColumn("cancelled_ind")]
        [DataMember]
        [DALColumn("schedule_ind")]
        public int CancelType
        {
            get { return this.cancelled_ind; }
            set { this.cancelled_ind = value; }
        }

        /// <summary>
        /// Indicates if the event will be Home or Away for the section id.
        /// </summary>
        [DataMember]
        [DALColumn("home_away")]
        [DALColumn("homeaway")]
        public int HomeAwayType
        {
            get { return this.homeaway; }
            set { this.homeaway = value; }
        }

        /// <summary>
        /// The location id of where the event will occur.
        /// </summary>
        [DALColumn("location_id")]
        [DataMember]
        public int LocationId
        {
            get { return this.location_id; }
            set { this.location_id = value; }
        }

        /// <summary>
        /// Indicator of the type of location, either school or non school.
        /// </summary>
        [DALColumn("location_ind")]
        [DataMember]
        public int LocationInd
        {
            get { return this.location_ind; }
            set { this.location_ind = value; }
        }

        /// <summary>
        /// The textual description of the location of where the event will be held.
        /// </summary>
        [DALColumn("location")]
        [DataMember]
        public string Location
        {
            get { return this.location; }
            set { this.location = value; }
        }

        /// <summary>
        /// The time students are dismissed from class for the event.
        /// </summary>
        [DataMember]
        [DALColumn("student_dismissal_time")]
        [DALColumn("dismissal_time")]
        public TimeSpan DismissalTime
        {
            get { return this.dismissal_time; }
            set { this.dismissal_time = value; }
        }

        /// <summary>
        /// The time of departure for the event.
        /// </summary>
        [DataMember]
        [DALColumn("departure_time")]
        public TimeSpan DepartureTime
        {
            get { return this.departure_time; }
            set { this.departure_time = value; }
        }

        /// <summary>
        /// The location from which transportation will depart.
        /// </summary>
        [DataMember]
        [DALColumn("departure_location")]
        [DALColumn("departure_note")]
        public string DepartureNote
        {
            get { return this.departure_note; }
            set { this.departure_note = value; }
        }

        /// <summary>
        /// The time the event will be completed and to pickup students who have been dismissed from class.
        /// </summary>
        [DataMember]
        [DALColumn("pick_up_time")]
        [DALColumn("pickuptime")]
        public TimeSpan PickupTime
        {
            get { return this.pickup_time; }
            set { this.pickup_time = value; }
        }

        /// <summary>
        /// Where the students will be going when they are picked up after the event has been completed.
        /// </summary>
        [DataMember]
        [DALColumn("pick_up_note")]
        public string PickupNote
        {
            get { return this.pick_up_note; }
            set { this.pick_up_note = value; }
        }

        /// <summary>
        /// Indicator to display the word "League" infront of the schedule title.
        /// </summary>
        [DataMember]
        [DALColumn("league_ind")]
        public int LeagueInd
        {
            get { return this.league_ind; }
            set { this.league_ind = value; }
        }

        /// <summary>
        /// Indicator to display the word "Scrimmage" infront of the schedule title.
        /// </summary>
        [DataMember]
        [DALColumn("scrimmage_ind")]
        public bool ScrimmageInd
        {
            get { return this.scrimmage_ind; }
            set { this.scrimmage_ind = value; }
        }

        /// <summary>
        /// Indicator to display the word "Tournament" infront of the schedule title.
        /// </summary>
        [DataMember]
        [DALColumn("tournament_ind")]
        public bool TournamentInd
        {
            get { return this.tournament_ind; }
            set { this.tournament_ind = value; }
        }

        /// <summary>
        /// Indicator to display the word "Invitational" infront of the schedule title.
        /// </summary>
        [DataMember]
        [DALColumn("invitational_ind")]
        public bool InvitationalInd
        {
            get { return this.invitational_ind; }
            set { this.invitational_ind = value; }
        }

        /// <summary>
        /// Indicator to display the word "Playoff" infront of the schedule title.
        /// </summary>
        [DataMember]
        [DALColumn("playoff_ind")]
        public bool PlayoffInd
        {
            get { return this.playoff_ind; }
            set { this.playoff_ind = value; }
        }

        /// <summary>
        /// Indicator to display the word "Practice" infront of the schedule title.
        /// </summary>
        [DataMember]
        [DALColumn("practice_ind")]
        public bool PracticeInd
        {
            get { return this.practice_ind; }
            set { this.practice_ind = value; }
        }

        /// <summary>
        /// The optional description of the event in a long description format.  The long description cares more information
        /// than the display in "short" format on the school homepage/s.
        /// </summary>
        [DataMember]
        [DALColumn("additional_notes")]
        [DALColumn("long_description")]
        public string AdditionalNotes
        {
            get { return this.long_description; }
            set { this.long_description = value; }
        }

        /// <summary>
        /// The news item associated with the event.  The events date and description will be associated
        /// with the news item.
        /// </summary>
        [DALColumn("news_id")]
        [DataMember]
        public int NewsId
        {
            get { return this.news_id; }
            set { this.news_id = value; }
        }

        /// <summary>
        /// The list of opposing teams to the home team.  Opponents are section ids.
        /// </summary>
        [DataMember]
        public List<AthleticOpponent> Opponents
        {
            get { return this.opponents; }
            set { this.opponents = value; }
        }

        /// <summary>
        /// A list of all the vehicles used for the selected game.
        /// </summary>
        [DataMember]
        public List<AthleticVehicle> Vehicles
        {
            get { return this.vehicles; }
            set { this.vehicles = value; }
        }

        /// <summary>
        /// Indicator if an under the hood notification is to be created after the schedule item is created.
        /// </summary>
        [DataMember]
        public bool SendNotification
        {
            get { return this.send_notification; }
            set { this.send_notification = value; }
        }

        /// <summary>
        /// The location detail information is used for filling out a map.  Street, city, state, zip, miles from the
        /// location of departure which is typically the district or school address.
        /// </summary>
        [DataMember]
        public AthleticLocation LocationDetail
        {
            get { return this.location_detail; }
            set { this.location_detail = value; }
        }

        /// <summary>
        /// Skips validation if set to true.  By default validation is set to false and is performed
        /// to detect athletic schedule errors.
        /// </summary>
        [DataMember]
        public bool SkipValidation
        {
            get { return this.skip_validation; }
            set { this.skip_validation = value; }
        }

        /// <summary>
        /// Sets dragAndDrop to true.  Only performs the capacity checks for drag and drop operations.
        /// </summary>
        [DataMember]
        public bool DragAndDrop
        {
            get { return this.start_drag; }
            set { this.start_drag = value; }
        }

        /// <summary>
        /// A list of any conflicts related to an event saved to the schedule.
        /// </summary>
        [DataMember]
        public List<AthleticConflict> Conflicts
        {
            get { return this.conflicts; }
            set { this.conflicts = value; }
        }

        /// <summary>
        /// Date the game was rescheduled to.
        /// </summary>
        [DALColumn("reschedule_date")]
        [DataMember]
        public DateTime RescheduleDate
        {
            get { return this.reschedule_date; }
            set { this.reschedule_date = value; }
        }

        /// <summary>
        /// The directions to the location of where the game will be played.
        /// </summary>
        [DALColumn("room_directions")]
        [DataMember]
        public string RoomDirections
        {
            get { return this.directions; }
            set { this.directions = value; }
        }

        public bool ClearReschedule
        {
            get { return this.clear_reschedule; }
            set { this.clear_reschedule = value; }
        }

        /// <summary>
        /// Inserts a new athletic event into the calendar.
        /// </summary>
        /// <param name="loggedInUserId">The id of the logged in user from GetLoggedInUser().Id.</param>
        /// <returns>Zero when saved.</returns>
        protected override int CreateObject(int loggedInUserId)
        {
            if ((this.SkipValidation || this.ValidateGame()) == true)
            {
                string OppXml = this.BuildOpponentXml();
                string VehXml = this.BuildTransportationXml();

                IDbDataProviderForAthletics provider = (IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(this.school_id.Value);
                provider.AthleticGameScheduleSave(this, OppXml, VehXml, loggedInUserId);
            }

            return 0;
        }

        /// <summary>
        /// Updates an athletic event in the calendar.
        /// </summary>
        /// <param name="loggedInUserId">The id of the logged in user from GetLoggedInUser().Id.</param>
        /// <returns>Zero when updated.</returns>
        protected override int UpdateObject(int loggedInUserId)
        {
            if ((this.SkipValidation || this.ValidateGame()) == true)
            {
                string OppXml = this.BuildOpponentXml();
                string VehXml = this.BuildTransportationXml();

                IDbDataProviderForAthletics provider = (IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(this.school_id.Value);
                provider.AthleticGameScheduleSave(this, OppXml, VehXml, loggedInUserId);
            }

            return 0;
        }

        /// <summary>
        /// Validates a game before it is added to the schedule.  The following is validated, text only.
        /// 
        ///     1. Travel conflicts both to/from the game.
        ///     2. Vehicle conflicts.
        ///     3. Field/court capacity for events - populated to the conflicts list.
        ///     4. Departure and pickup times are invalid - populated to the conflicts list.
        /// </summary>
        /// <returns>True when validation succeeds.</returns>
        public bool ValidateGame()
        {
            this.Conflicts = cCBO.FillList<AthleticConflict>(((IDbDataProviderForAthletics)
                DbProviderFactory.GetDbProvider(this.school_id.Value)).AthleticScheduleValidate(this.SectionId, 
                this.Gamedate, this.LocationId, this.LocationInd, this.BuildTransportationXml(), this.ScheduleId, this.DragAndDrop));

            return (this.Conflicts.Count == 0);
        }

        /// <summary>
        /// Returns a list of conflicts when the date of the game itself is updated.
        /// </summary>
        /// <param name="schoolId">The current school id.</param>
        /// <param name="sectionId">The section id of the team.</param>
        /// <param name="gameDate">The current game date.</param>
        /// <param name="scheduleId">The game to update.</param>
        /// <returns>List of conflicts.</returns>
        public static List<AthleticConflict> ValidateGameUpdate(int schoolId, int sectionId, DateTime gameDate, int scheduleId)
        {
            return (cCBO.FillList<AthleticConflict>(((IDbDataProviderForAthletics)
                DbProviderFactory.GetDbProvider(schoolId)).AthleticScheduleValidate(sectionId, gameDate, 0, 0, string.Empty, scheduleId, true)));
        }

        public static AthleticGameSchedule GameGet(int schoolId, int scheduleId)
        {
            AthleticGameSchedule agt;

            DataSet ds = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).AthleticGameScheduleGet(scheduleId);

            agt = cCBO.FillType<AthleticGameSchedule>(ds.Tables[0].CreateDataReader());
            
            if (ds.Tables[1].Rows.Count > 0)
                agt.Opponents = cCBO.FillList<AthleticOpponent>(ds.Tables[1].CreateDataReader());
            else
                agt.Opponents = new List<AthleticOpponent>();

            if (ds.Tables[2].Rows.Count > 0)
                agt.Vehicles = cCBO.FillList<AthleticVehicle>(ds.Tables[2].CreateDataReader());
            else
                agt.Vehicles = new List<AthleticVehicle>();

            if (ds.Tables[3].Rows.Count > 0)
                agt.LocationDetail = cCBO.FillType<AthleticLocation>(ds.Tables[3].CreateDataReader());
            else
                agt.LocationDetail = new AthleticLocation();

            return (agt);
        }

        /// <summary>
        /// Deletes a game associated with the athletic schedule.
        /// </summary>
        /// <param name="loggedInUserId">Current logged in user.</param>
        /// <returns>Zero on delete.</returns>
        protected override int DeleteObject(int loggedInUserId)
        {
            ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(this.school_id.Value)).AthleticGameScheduleDelete(this.ScheduleId);
            return 0;
        }

        /// <summary>
        /// Takes the opponents for the athletic event and builds an xml string to be passed into the database to
        /// save the event.  Once in the database the xml string is parsed into the appropriate tables.
        /// </summary>
        /// <returns>XML string when opponents exist, empty string otherwise.</returns>
        protected string BuildOpponentXml()
        {
            string opponentXml = string.Empty;

            if ((this.Opponents != null) && (this.Opponents.Count > 0))
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                System.Xml.XmlWriter writer = null;

                System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;

                writer = System.Xml.XmlWriter.Create(sb, settings);

                try
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Opponents");

                    int order = 0;

                    foreach (AthleticOpponent ao in this.Opponents)
                    {
                        order += 1;

                        writer.WriteStartElement("Opponent");
                        writer.WriteAttributeString("sort_order", order.ToString());
                        writer.WriteAttributeString("opponent_id", ao.Id.ToString());
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();

                    opponentXml = sb.ToString();
                }
                catch (Exception)
                {
                }
            }

            return (opponentXml);
        }

        /// <summary>
        /// Takes the vehicles for the athletic event and builds an xml string to be passed into the database to
        /// save the event.  Once in the database the xml string is parsed into the appropriate tables.
        /// </summary>
        /// <returns>XML string when vehicles exist, empty string otherwise.</returns>
        protected string BuildTransportationXml()
        {
            string transportationXml = string.Empty;

            if ((this.Vehicles != null) && (this.Vehicles.Count > 0))
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-us");
                System.Xml.XmlWriter writer = null;

                System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;

                writer = System.Xml.XmlWriter.Create(sb, settings);

                try
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Transportations");

                    int order = -1;

                    foreach (AthleticVehicle av in this.Vehicles)
                    {
                        order += 1;

                        writer.WriteStartElement("Transportation");
                        writer.WriteAttributeString("sort_order", order.ToString());
                        writer.WriteAttributeString("transportation_id", av.TransportationId.ToString());

                        if (av.EntireDate == true)
                        {
                            writer.WriteAttributeString("begin_use", this.Gamedate.Date.ToString("g", culture));
                            writer.WriteAttributeString("end_use", this.Gamedate.Date.AddHours(23).AddMinutes(59).ToString("g", culture));
                        }
                        else
                        {
                            writer.WriteAttributeString("begin_use", av.BeginDate.ToString("g", culture));
                            writer.WriteAttributeString("end_use", av.EndDate.ToString("g", culture));
                        }
                        
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();

                    transportationXml = sb.ToString();
                }
                catch (Exception)
                {
                }
            }

            return (transportationXml);
        }
    }
}
