/*
 * Models one scheduled athletic event with its opponents, vehicles and location, and moves it to
 * and from the athletics data provider. Creating and updating share one path: unless
 * SkipValidation is set, ValidateGame asks the provider for conflicts and stores them in
 * Conflicts. Only a conflict-free game is saved, and its opponents and vehicles are first turned
 * into XML strings. GameGet reads the game back from a four-table result and fills its child
 * members. AthleticVehicle carries the per-vehicle times that the transportation XML is built
 * from.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nAthletics;
using quateBex.nDalInterfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using System.Xml;
using System.Web;
using System.IO;
using System.Drawing.Imaging;

namespace sellaRel.nAthletics
{
	/// <summary>
	/// Represents a school scheduled athletic event (practice, game, etc)
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute()]
	public class AthleticGameSchedule : BaseObj, IAthleticGameSchedule
	{
		#region properties
		/// <summary>
		/// athletic game schedule id
		/// </summary>
		[DALColumn("schedule_id")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int ScheduleId { get; set; }


		/// <summary>
		/// section id
		/// </summary>
		[DALColumn("section_id")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int SectionId { get; set; }


		/// <summary>
		/// schedule type
		/// </summary>
		[DALColumn("schedule_type")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int ScheduleType { get; set; }


		/// <summary>
		/// title
		/// </summary>
		[DALColumn("title")]
		[DALColumn("schedule_title")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Title { get; set; }


		/// <summary>
		/// game date
		/// </summary>
		[DALColumn("schedule_date")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public System.DateTime Gamedate { get; set; }

		
		/// <summary>
		/// cancel type
		/// </summary>
		[DALColumn("cancelled_ind")]
		[DALColumn("schedule_ind")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int CancelType { get; set; }


		/// <summary>
		/// home or away
		/// </summary>
		[DALColumn("home_away")]
		[DALColumn("homeaway")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int HomeAwayType { get; set; }


		/// <summary>
		/// school, opponent, other
		/// </summary>
		[DALColumn("location_id")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int LocationId { get; set; }

		/// <summary>
		/// 
		/// </summary>
		[DALColumn("location_ind")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int LocationInd { get; set; }

		/// <summary>
		/// 
		/// </summary>
		[DALColumn("location")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Location { get; set; }


		/// <summary>
		/// game dismissal time
		/// </summary>
		[DALColumn("student_dismissal_time")]
		[DALColumn("dismissal_time")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public TimeSpan DismissalTime { get; set; }


		/// <summary>
		/// bus departure time
		/// </summary>
		[DALColumn("departure_time")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public TimeSpan DepartureTime { get; set; }


		/// <summary>
		/// bus departure location
		/// </summary>
		[DALColumn("departure_location")]
		[DALColumn("departure_note")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string DepartureNote { get; set; }


		/// <summary>
		/// when the students should be picked up from a game
		/// </summary>
		[DALColumn("pickuptime")]
		[DALColumn("pick_up_time")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public TimeSpan PickupTime { get; set; }


		/// <summary>
		/// location where the students should be picked up after a game
		/// </summary>
		[DALColumn("pick_up_note")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string PickupNote { get; set; }


		/// <summary>
		/// league game indicator
		/// </summary>
		[DALColumn("league_ind")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int LeagueInd { get; set; }


		/// <summary>
		/// scrimmage indicator
		/// </summary>
		[DALColumn("scrimmage_ind")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool ScrimmageInd { get; set; }


		/// <summary>
		/// tournament indicator
		/// </summary>
		[DALColumn("tournament_ind")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool TournamentInd { get; set; }


		/// <summary>
		/// invitational game indicator
		/// </summary>
		[DALColumn("invitational_ind")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool InvitationalInd { get; set; }


		/// <summary>
		/// playoff game indicator
		/// </summary>
		[DALColumn("playoff_ind")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool PlayoffInd { get; set; }


		/// <summary>
		/// practice indicator
		/// </summary>
		[DALColumn("practice_ind")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool PracticeInd { get; set; }


		/// <summary>
		/// game schedule comments
		/// </summary>
		[DALColumn("long_description")]
		[DALColumn("additional_notes")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string AdditionalNotes { get; set; }


		/// <summary>
		/// News id
		/// </summary>
		[DALColumn("news_id")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int NewsId { get; set; }


		/// <summary>
		/// List of opponents
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public List<AthleticOpponent> Opponents { get; set; }


		/// <summary>
		/// list of vehicles
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public List<AthleticVehicle> Vehicles { get; set; }


		/// <summary>
		/// send notification of schedule change / add
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool SendNotification { get; set; }


		/// <summary>
		/// location details
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public AthleticLocation LocationDetail { get; set; }


		/// <summary>
		/// skip validation if readd entry
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool SkipValidation { get; set; }


		/// <summary>
		/// called from drag and drop so stored proc can be different
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool DragAndDrop { get; set; }

		
		/// <summary>
		/// List of conflicting schedule event
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public List<AthleticConflict> Conflicts { get; set; }

		/// <summary>
		/// 
		/// </summary>
		[DALColumn("reschedule_date")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public DateTime RescheduleDate { get; set; }

		/// <summary>
		/// 
		/// </summary>
		[DALColumn("room_directions")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string RoomDirections { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public bool ClearReschedule { get; set; }
		#endregion

		#region base object overrides
		/// <summary>
		/// Create record
		/// </summary>
		/// <param name="loggedInUserId"></param>
		/// <returns></returns>
		protected override int CreateObject(int loggedInUserId)
		{
			// Setting SkipValidation bypasses the conflict query entirely. When validation fails
			// nothing is saved, Conflicts holds the clashes for the caller to show, and the method
			// still returns 0, just as it does after a save.
			if (SkipValidation || ValidateGame())
			{
				// Both child lists go to the provider as XML strings, and a null or empty list
				// becomes an empty string.
				string opponents = BuildOpponentXml();
				string transportations = BuildTransportationXml();

				((IDbDataProviderForAthletics)(DbProviderFactory.GetDbProvider((int)school_id))).AthleticGameScheduleSave(this, opponents, transportations, loggedInUserId);
			}
			return 0;
		}


		/// <summary>
		/// Update record
		/// </summary>
		/// <param name="loggedInUserId"></param>
		/// <returns></returns>
		protected override int UpdateObject(int loggedInUserId)
		{
			// Identical to CreateObject, including the same provider save call; the object itself,
			// with its ScheduleId, is what gets passed along.
			if (SkipValidation || ValidateGame())
			{
				string opponents = BuildOpponentXml();
				string transportations = BuildTransportationXml();

				((IDbDataProviderForAthletics)(DbProviderFactory.GetDbProvider((int)school_id))).AthleticGameScheduleSave(this, opponents, transportations, loggedInUserId);
			}
			return 0;
		}


		/// <summary>
		/// Validate scheduling Athletic Game
		/// </summary>
		/// <returns></returns>
		public bool ValidateGame()
		{
			// Sends the section, date, location id and indicator, the vehicle XML, the schedule id
			// and the drag-and-drop flag to the provider. Conflicts is replaced with the returned
			// rows, so an earlier result never lingers.
			Conflicts = cCBO.FillList<AthleticConflict>(((IDbDataProviderForAthletics)(DbProviderFactory.GetDbProvider((int)school_id))).AthleticScheduleValidate(SectionId, Gamedate, LocationId, LocationInd, BuildTransportationXml(), ScheduleId, DragAndDrop));
			// True only when the provider returned no conflict rows.
			return Conflicts.Count == 0;
		}

		/// <summary>
		/// Validate updating schedule to a specific date
		/// </summary>
		/// <param name="schoolId"></param>
		/// <param name="sectionId"></param>
		/// <param name="gameDate"></param>
		/// <param name="scheduleId"></param>
		/// <returns></returns>
		public static List<AthleticConflict> ValidateGameUpdate(int schoolId, int sectionId, DateTime gameDate, int scheduleId)
		{
			// Checks only a move to a new date: location id and indicator are passed as 0, the
			// vehicle XML as empty and the drag-and-drop flag as true. The list is returned
			// directly, so no instance's Conflicts is touched.
			return cCBO.FillList<AthleticConflict>(((IDbDataProviderForAthletics)(DbProviderFactory.GetDbProvider((int)schoolId))).AthleticScheduleValidate(sectionId, gameDate, 0, 0, string.Empty, scheduleId, true));
		}

		/// <summary>
		/// Retrieve a single game
		/// </summary>
		/// <param name="schoolId"></param>
		/// <param name="scheduleId"></param>
		/// <returns></returns>
		public static AthleticGameSchedule GameGet(int schoolId, int scheduleId)
		{
			AthleticGameSchedule game;
			// The result must hold four tables in this order: the game row, its opponents, its
			// vehicles and its location.
			DataSet ds = ((IDbDataProviderForAthletics)(DbProviderFactory.GetDbProvider(schoolId))).AthleticGameScheduleGet(scheduleId);
			game = cCBO.FillType<AthleticGameSchedule>(ds.Tables[0].CreateDataReader());
			// Empty child tables become an empty list or a new AthleticLocation, so callers can
			// iterate Opponents and Vehicles and read LocationDetail without null checks.
			if (ds.Tables[1].Rows.Count > 0)
				game.Opponents = cCBO.FillList<AthleticOpponent>(ds.Tables[1].CreateDataReader());
			else
				game.Opponents = new List<AthleticOpponent>();

			if (ds.Tables[2].Rows.Count > 0)
				game.Vehicles = cCBO.FillList<AthleticVehicle>(ds.Tables[2].CreateDataReader());
			else
				game.Vehicles = new List<AthleticVehicle>();

			if (ds.Tables[3].Rows.Count > 0)
				game.LocationDetail = cCBO.FillType<AthleticLocation>(ds.Tables[3].CreateDataReader());
			else
				game.LocationDetail = new AthleticLocation();
			return game;
		}


		/// <summary>
		/// Delete the record
		/// </summary>
		/// <param name="loggedInUserId"></param>
		/// <returns></returns>
		protected override int DeleteObject(int loggedInUserId)
		{
			((IDbDataProviderForAthletics)(DbProviderFactory.GetDbProvider((int)school_id))).AthleticGameScheduleDelete(ScheduleId);
			// Returns 0 after the provider delete, like the create and update overrides.
			return 0;
		}
		#endregion

		#region helper methods

		/// <summary>
		/// Build xml string of opponents to keep
		/// </summary>
		/// <returns></returns>
		protected string BuildOpponentXml()
		{
			string strXml = string.Empty;

			// Both a null list and an empty list produce no XML at all, not an empty root.
			if (Opponents != null && Opponents.Count > 0)
			{
				StringBuilder sb = new StringBuilder();
				// No declaration is emitted, so the string starts directly at the root element.
				XmlWriterSettings ws = new XmlWriterSettings();

				// CheckCharacters makes the writer reject characters that are not valid in XML.
				ws.CheckCharacters = true;
				ws.CloseOutput = true;
				ws.OmitXmlDeclaration = true;

				using (XmlWriter w = XmlWriter.Create(sb, ws))
				{
					int sortOrder;
					try
					{
						w.WriteStartDocument();
						// Output shape: an Opponents root holding one empty Opponent element per
						// entry, each with only sort_order and opponent_id attributes.
						w.WriteStartElement("Opponents");
						// Numbering starts at 1, so three opponents get sort_order 1, 2 and 3 in
						// list order.
						sortOrder = 0;
						foreach (AthleticOpponent opponent in Opponents)
						{
							sortOrder++;
							w.WriteStartElement("Opponent");
							w.WriteAttributeString("sort_order", sortOrder.ToString());
							// Only each opponent's Id is sent; no other opponent field is part of
							// the XML.
							w.WriteAttributeString("opponent_id", opponent.Id.ToString());
							w.WriteEndElement();
						}
						w.WriteEndElement();
						w.WriteEndDocument();
						// Closing before the builder is read flushes the writer's buffered output
						// into it.
						w.Close();

						strXml = sb.ToString();
					}
					catch (Exception) { }
				}
			}
			return strXml;
		}


		/// <summary>
		/// build xml string of vehicles
		/// </summary>
		/// <returns></returns>
		protected string BuildTransportationXml()
		{
			string strXml = string.Empty;

			// A null or empty vehicle list produces an empty string, not an empty root, and
			// ValidateGame passes that same empty value to the provider.
			if (Vehicles != null && Vehicles.Count > 0)
			{
				StringBuilder sb = new StringBuilder();
				// A fixed en-US culture keeps the g pattern, short date then short time with AM or
				// PM, the same on every server whatever its regional settings.
				CultureInfo cultureInfo = new System.Globalization.CultureInfo("en-us");
				XmlWriterSettings ws = new XmlWriterSettings();

				ws.CheckCharacters = true;
				ws.CloseOutput = true;
				ws.OmitXmlDeclaration = true;

				using (XmlWriter w = XmlWriter.Create(sb, ws))
				{
					int sort;
					try
					{
						w.WriteStartDocument();
						// Output shape: a Transportations root with one empty Transportation
						// element per vehicle, carrying sort_order, transportation_id, begin_use
						// and end_use.
						w.WriteStartElement("Transportations");
						// Starts at -1 so the first vehicle gets sort_order 0; three vehicles get
						// 0, 1 and 2, whereas opponents start at 1.
						sort = -1;
						foreach (AthleticVehicle vehicle in Vehicles)
						{
							sort++;
							w.WriteStartElement("Transportation");
							w.WriteAttributeString("sort_order", sort.ToString());
							// Only the transportation id and the usage window are sent;
							// VehicleName and InUseMessage stay out of the XML.
							w.WriteAttributeString("transportation_id", vehicle.TransportationId.ToString());
							// An entire-day vehicle ignores its own BeginDate and EndDate and is
							// booked for the whole game date. A game at 4 PM still books the
							// vehicle from 12:00 AM to 11:59 PM that day.
							if (vehicle.EntireDate)
							{
								w.WriteAttributeString("begin_use", Gamedate.Date.ToString("g", cultureInfo));
								// Adding 23 hours and 59 minutes to midnight gives the last minute
								// of the same day, and the g pattern drops seconds.
								w.WriteAttributeString("end_use", ((DateTime)Gamedate.Date.AddHours(23).AddMinutes(59)).ToString("g", cultureInfo));
							}
							else
							{
								// Otherwise the vehicle's own times are sent as they are, without
								// being tied to the game's date.
								w.WriteAttributeString("begin_use", vehicle.BeginDate.ToString("g", cultureInfo));
								w.WriteAttributeString("end_use", vehicle.EndDate.ToString("g", cultureInfo));
							}
							w.WriteEndElement();
						}
						w.WriteEndElement();
						w.WriteEndDocument();
						w.Close();

						strXml = sb.ToString();
					}
					catch (Exception) { }
				}
			}
			return strXml;
		}
		#endregion
	}


	/// <summary>
	/// vehicles as part of athletic game
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute()]
	public class AthleticVehicle : BaseObj
	{
		/// <summary>
		/// 
		/// </summary>
		[DALColumn("transportation_id")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int TransportationId { get; set; }


		/// <summary>
		/// 
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool EntireDate { get; set; }


		/// <summary>
		/// 
		/// </summary>
		[DALColumn("begin_use")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public DateTime BeginDate { get; set; }


		/// <summary>
		/// 
		/// </summary>
		[DALColumn("end_use")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public DateTime EndDate { get; set; }


		/// <summary>
		/// 
		/// </summary>
		[DALColumn("transportation_name")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string VehicleName { get; set; }



		/// <summary>
		/// 
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string InUseMessage { get; set; }
	}
}
