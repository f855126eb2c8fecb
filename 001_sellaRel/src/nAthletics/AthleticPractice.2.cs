using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Runtime.Serialization;

using quateBex;
using sellaRel.nNotification;
using System.Web;

namespace sellaRel.nAthletics
{
    public class AthleticPractice : BaseObj
    {
        #region Properties

        private int p_PracticeID;
        /// <summary>
        /// Gets or sets the PracticeID
        /// </summary>
        [DataMember]
        public int PracticeId { get { return p_PracticeID; } set { p_PracticeID = value; } }

        private int p_TeamInstanceID;
        /// <summary>
        /// Gets or sets the TeamInstanceID
        /// </summary>
        [DataMember]
        public int TeamId
        {
            get { return p_TeamInstanceID; }
            set { p_TeamInstanceID = value; }
        }

        private DateTime p_PracticeDateStart;
        /// <summary>
        /// Gets or sets the start DateTime of the event
        /// </summary>
        [DataMember]
        [DALColumn("practice_date_start")]
        public DateTime StartDate
        {
            get { return p_PracticeDateStart; }
            set { p_PracticeDateStart = value; }
        }

        private DateTime p_PracticeDateFinish;
        /// <summary>
        /// Gets or sets the end DateTime of the event
        /// </summary>
        [DataMember]
        [DALColumn("practice_date_finish")]
        public DateTime EndDate
        {
            get { return p_PracticeDateFinish; }
            set { p_PracticeDateFinish = value; }
        }

        private int p_LocationID;
        /// <summary>
        /// Gets or sets the LocationID
        /// </summary>
        [DataMember]
        [DALColumn("location_id")]
        public int LocationId
        {
            get { return p_LocationID; }
            set { p_LocationID = value; }
        }

        private int p_RoomID;
        /// <summary>
        /// Gets or sets the RoomID
        /// </summary>
        [DataMember]
        [DALColumn("room_id")]
        public int RoomId
        {
            get { return p_RoomID; }
            set { p_RoomID = value; }
        }

        private int p_LocationInd;
        /// <summary>
        /// Gets or sets the location_ind
        /// </summary>
        [DataMember]
        [DALColumn("location_ind")]
        public int LocationInd
        {
            get { return p_LocationInd; }
            set { p_LocationInd = value; }
        }

        private int p_TransportationID;
        /// <summary>
        /// Gets or sets the TransportationID
        /// </summary>
        [DataMember]
        [DALColumn("transportation_id")]
        public int TransportationId
        {
            get { return p_TransportationID; }
            set { p_TransportationID = value; }
        }

        private List<AthleticPractice> p_PracticeList;
        /// <summary>
        /// Gets or sets the practice list
        /// </summary>
        [DataMember]
        public List<AthleticPractice> PracticeList { 
            get { return p_PracticeList; } 
            set { p_PracticeList = value; }
        }

        private bool p_SendNotification;
        /// <summary>
        /// Gets or sets teh SendNotification property
        /// Will the creation of the practice sends out a notifications
        /// </summary>
        [DataMember]
        public bool SendNotification { 
            get { return p_SendNotification; } 
            set { p_SendNotification = value; } 
        }

        private bool p_SkipValidation;
        /// <summary>
        /// Gets or sets the SkipValidation property
        /// This property is needed for the update function
        /// True will skip the validation when the practice is updated
        /// </summary>
        [DataMember]
        public bool SkipValidation
        {
            get { return p_SkipValidation; }
            set { p_SkipValidation = value; }
        }

        private bool p_CancelledInd;
        /// <summary>
        /// Gets or sets the p_CancelledInd
        /// </summary>
        [DataMember]
        [DALColumn("cancelled_ind")]
        public bool CancelledInd
        {
            get { return p_CancelledInd; }
            set { p_CancelledInd = value; }
        }

        private DateTime p_DismissalTime;
        /// <summary>
        /// Gets or sets the DismissalTime
        /// </summary>
        [DataMember]
        [DALColumn("student_dismissal_time")]
        public DateTime DismissalTime
        {
            get { return p_DismissalTime; }
            set { p_DismissalTime = value; }
        }

        private DateTime p_DepartureTime;
        /// <summary>
        /// Gets or sets the DepartureTime
        /// </summary>
        [DataMember]
        [DALColumn("departure_time")]
        public DateTime DepartureTime
        {
            get { return p_DepartureTime; }
            set { p_DepartureTime = value; }
        }

        private DateTime p_PickupTime;
        /// <summary>
        /// Gets or sets the PickupTime
        /// </summary>
        [DataMember]
        [DALColumn("pickuptime")]
        public DateTime PickupTime
        {
            get { return p_PickupTime; }
            set { p_PickupTime = value; }
        } 

        private List<AthleticConflict> p_Conflicts;
        /// <summary>
        /// Gets or sets the conflicts
        /// </summary>
        [DataMember]
        public List<AthleticConflict> Conflicts { 
            get { return p_Conflicts; } 
            set { p_Conflicts = value; } 
        }

        private int p_RowNumber;
        /// <summary>
        /// Gets or sets the row number
        /// </summary>
        [DataMember]
        [DALColumn("row_number")]
        public int RowNumber
        {
            get { return p_RowNumber; }
            set { p_RowNumber = value; }
        }

        private int p_ConflictType;
        /// <summary>
        /// Gets or sets the conflict type
        /// </summary>
        [DataMember]
        [DALColumn("conflict_type")]
        public int ConflictType
        {
            get { return p_ConflictType; }
            set { p_ConflictType = value; }
        }

        private TimeSpan p_ConflictTime;
        /// <summary>
        /// Gets or sets the conflict time
        /// </summary>
        [DataMember]
        [DALColumn("conflict_time")]
        public TimeSpan ConflictTime
        {
            get { return p_ConflictTime; }
            set { p_ConflictTime = value; }
        }

        private string p_ConflictDescription;
        /// <summary>
        /// Gets or sets the conflict description
        /// </summary>
        [DataMember]
        [DALColumn("conflict_description")]
        public string ConflictDescription
        {
            get { return p_ConflictDescription; }
            set { p_ConflictDescription = value; }
        }

        private string p_ConflictTeam;
        /// <summary>
        /// Gets or sets the conflict team property
        /// </summary>
        [DataMember]
        [DALColumn("conflict_team")]
        public string ConflictTeam
        {
            get { return p_ConflictTeam; }
            set { p_ConflictTeam = value; }
        }

        private bool p_BulkAdd;
        /// <summary>
        /// Gets or sets the bulk add property
        /// </summary>
        public bool BulkAdd
        {
            get { return p_BulkAdd; }
            set { p_BulkAdd = value; }
        }

        #endregion

        #region Create/Delete/Modify/Validate

        protected override int CreateObject(int loggedInUserId)
        {
            // Generate the xml
            string v_XML = GenerateScheduleXML();

            //-- do not perform validation if the skip property is true
            bool v_ValidationSuccess = true;
            if (!SkipValidation)
            {
                if (BulkAdd)
                {
                    v_ValidationSuccess = BulkValidation(v_XML);
                }
                else
                {
                    v_ValidationSuccess = ValidateSchedule(v_XML, false);
                }
            }

            // Save the game
            if (v_ValidationSuccess)
            {
                using (IDataReader r = DbProviderFactory.GetDbProvider(school_id.Value).AthleticPracticeBulkSave(PracticeId, v_XML, loggedInUserId))
                {
                    if (r != null)
                    {
                        r.Read();
                        PracticeId = r.GetInt32(0);
                    }
                }

                // Queue notification if this is not bulk add.  The notification will be queued for each practice event that is created.
                // Don't queue the notification for a single practice event is the process is bulk add b/c the notification will include all of the practice events
                // that were created, not just the one at the end of the process. 
                if (SendNotification && !BulkAdd)
                {
                    QueueNotification(47);
                }
            }

            return 0;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            // Generate the xml
            string v_XML = GenerateScheduleXML();
            if (SkipValidation || ValidateSchedule(v_XML, false))
            {
                // validation was skipped so there will be no PracticeList.
                // initialize the PracticeList now.
                if (SkipValidation)
                {
                    PracticeList = new List<AthleticPractice>();
                }

                // Save the game
                using (IDataReader r = DbProviderFactory.GetDbProvider(school_id.Value).AthleticPracticeBulkSave(PracticeId, v_XML, loggedInUserId))
                {
                }

                if (SendNotification)
                {
                    QueueNotification(48);
                }
            }

            return 0;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(school_id.Value).AthleticPracticeDelete(PracticeId, TeamId, loggedInUserId);
            return 0;
        }

        /// <summary>
        /// Validates the schedule used for batch add/update
        /// </summary>
        /// <param name="schoolId">The school the validation is being performed on</param>
        /// <param name="teamId">The team the schedule is for</param>
        /// <param name="excludeGameDates"></param>
        /// <param name="scheduleXML">The game xml</param>
        public static List<AthleticPractice> AthleticPracticeScheduleValidation(int schoolId, int teamId, 
            bool excludeGameDates, string scheduleXML)
        {
            // Get the conflicts from the database 
            List<AthleticPractice> v_PracticeConflicts = new List<AthleticPractice>();
            List<AthleticPractice> v_Rows = cCBO.FillList<AthleticPractice>(DbProviderFactory.GetDbProvider(schoolId).
                AthleticPracticeScheduleValidation(teamId, excludeGameDates, scheduleXML,0,DateTime.Now,DateTime.Now, false, true));

            int v_RowNumber = -1;
            AthleticPractice v_AthleticPractice = new AthleticPractice();
            AthleticConflict v_Conflict;
            foreach (AthleticPractice i_Practice in v_Rows)
            {
                // Create a new practice object for each practice row
                if (i_Practice.RowNumber != v_RowNumber)
                {
                    v_RowNumber = i_Practice.RowNumber;
                    v_AthleticPractice = i_Practice;
                    v_AthleticPractice.Conflicts = new List<AthleticConflict>();
                    v_PracticeConflicts.Add(v_AthleticPractice);
                }

                // Create a new conflict object from the conflict row
                // Add the conflict object to the conflict collection for the practice
                if (i_Practice.ConflictType >= 0)
                {
                    v_Conflict = new AthleticConflict();
                    v_Conflict.ConflictDescription = i_Practice.ConflictDescription;
                    v_Conflict.ConflictTeam = i_Practice.ConflictTeam;
                    v_Conflict.ConflictTime = i_Practice.ConflictTime;
                    v_Conflict.ConflictType = i_Practice.ConflictType;
                    v_AthleticPractice.Conflicts.Add(v_Conflict);
                }
            }

            return v_PracticeConflicts;
        }

        /// <summary>
        /// Checks the BLL object for conflicts
        /// Populates Conflicts
        /// </summary>
        protected bool ValidateSchedule(string scheduleXML, bool dragAndDrop)
        {
            Conflicts = cCBO.FillList<AthleticConflict>(DbProviderFactory.GetDbProvider(school_id.Value).AthleticPracticeScheduleValidation(TeamId, false, scheduleXML, PracticeId, DateTime.Now, DateTime.Now, dragAndDrop, false));
            return Conflicts.Count == 0;
        }

        /// <summary>
        /// Validates a single game update
        /// </summary>
        /// <param name="schoolId">The school the validation is being performed on</param>
        /// <param name="practiceId">The id of the practice being updated</param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public static List<AthleticConflict> AthleticPracticeUpdateValidate(int schoolId,int teamId, int practiceId, DateTime startDate, DateTime endDate)
        {
            return cCBO.FillList<AthleticConflict>(DbProviderFactory.GetDbProvider(schoolId).AthleticPracticeScheduleValidation(teamId, false, string.Empty, practiceId, startDate, endDate, true, false));
        }

        /// <summary>
        /// Checks the BLL object for conflicts
        /// Populates Conflicts
        /// </summary>
        protected bool BulkValidation(string scheduleXML)
        {
            bool v_Valid = true;

            // Initialize conflicts
            Conflicts = new List<AthleticConflict>();

            // Get the practice list
            PracticeList = AthleticPracticeScheduleValidation(school_id.Value, TeamId, false, scheduleXML);
            
            // Iterate through the practice list and check for conflicts
            foreach (AthleticPractice i_AthleticPractice in PracticeList)
            {
                // If there are conflicts for any of the gmaes in the group
                // then add a conflict object to the athletic practice conflicts list
                // and stop validating the group b/c they all get created or none of them do.
                if (i_AthleticPractice.Conflicts.Count > 0)
                {
                    Conflicts.Add(new AthleticConflict());
                    v_Valid = false;
                    break;
                }
            }

            return v_Valid;
        }

        #endregion

        #region Get/Fill

        /// <summary>
        /// Gets one practice
        /// </summary>
        /// <param name="practiceId">the id of the selcted practice</param>
        /// <returns></returns>
        public static AthleticPractice PracticeGet(int schoolId, int practiceId, int teamId)
        {
            return cCBO.FillType<AthleticPractice>(DbProviderFactory.GetDbProvider(schoolId).AthleticPracticeGet(practiceId, teamId));
        }

        #endregion

        #region Notification

        /// <summary>
        /// Queue up a notification
        /// </summary>
        protected void QueueNotification(int actionId)
        {
            StringBuilder v_MessageXML = new StringBuilder("<notif_details><notif_detail pk=\"");
            v_MessageXML.Append(PracticeId.ToString());
            v_MessageXML.Append("\" rmv=\"0\" type=\"" + actionId.ToString() + "\" date=\"1/1/1900\"></notif_detail></notif_details>");

            cNotificationMessage v_NotificationMessage = new cNotificationMessage();
            v_NotificationMessage.school_id = school_id;
            v_NotificationMessage.ActionID = actionId;
            v_NotificationMessage.MessageXML = v_MessageXML.ToString();
            v_NotificationMessage.ContextLabelID = 0;
            v_NotificationMessage.ContextValue = 0;
            v_NotificationMessage.last_modify_user_id = last_modify_user_id;

            v_NotificationMessage.NotificationMessageQueueSave();
        }

        #endregion

        #region Generate XML

        public string GenerateScheduleXML()
        {
            System.Globalization.CultureInfo v_CultureInfo = new System.Globalization.CultureInfo("en-US");

            StringBuilder sb = new StringBuilder("");

            // Create XML object
            XmlWriter writer = null;
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;
            writer = XmlWriter.Create(sb, settings);

            writer.WriteStartDocument();

            writer.WriteStartElement("SCHEDULE");

            int v_RowNumber = -1;

            // Iterate through the list of practices.
            // For each game add an XML element that contains the data for the game that
            // needs to be created
            foreach (AthleticPractice v_Practice in PracticeList)
            {
                // Other Game's XML
                writer.WriteStartElement("ITEM");
                writer.WriteAttributeString("team_instance_id", TeamId.ToString());
                writer.WriteAttributeString("practice_date_start", v_Practice.StartDate.ToString("g", v_CultureInfo));
                writer.WriteAttributeString("practice_date_finish", v_Practice.EndDate.ToString("g", v_CultureInfo));

                // Add the room id / location id
                if (v_Practice.LocationId > 0 || v_Practice.RoomId > 0)
                {
                    // LocationInd = 0 mean that the practice is being added to a room
                    if (v_Practice.LocationInd == 0)
                    {
                        // LocationId is set to something other than zero
                        // Already handled in the ManageSchedules.cs code behind page
                        if (v_Practice.LocationId > 0)
                        {
                            writer.WriteAttributeString("room_id", v_Practice.LocationId.ToString());
                        }
                        else
                        {
                            writer.WriteAttributeString("room_id", v_Practice.RoomId.ToString());
                        }
                    }
                    else // otherwise the practice is going to an other location
                    {
                        writer.WriteAttributeString("location_id", v_Practice.LocationId.ToString());
                    }
                }

                if (v_Practice.TransportationId > 0)
                {
                    writer.WriteAttributeString("transportation_id", v_Practice.TransportationId.ToString());
                }

                if (v_Practice.CancelledInd)
                {
                    writer.WriteAttributeString("cancelled_ind", "1");
                }
                else
                {
                    writer.WriteAttributeString("cancelled_ind", "0");
                }

                writer.WriteAttributeString("rescheduled_ind", "0");

                if (this.DismissalTime != DateTime.MinValue)
                {
                    writer.WriteAttributeString("student_dismissal_time", this.DismissalTime.ToString("g", v_CultureInfo));
                }

                if (this.DepartureTime != DateTime.MinValue)
                {
                    writer.WriteAttributeString("departure_time", this.DepartureTime.ToString("g", v_CultureInfo));
                }

                if (this.PickupTime != DateTime.MinValue)
                {
                    writer.WriteAttributeString("pickuptime", this.PickupTime.ToString("g", v_CultureInfo));
                }

                v_RowNumber++;
                if (BulkAdd)
                {
                    writer.WriteAttributeString("row_number", v_RowNumber.ToString());
                }

                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.WriteEndDocument();
            writer.Close();

            return sb.ToString();
        }

        #endregion

        #region Practice Date Change Methods

        /// <summary>
        /// Changes the date of a practice event.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="scheduleId"></param>
        /// <param name="dateStart"></param>
        /// <param name="dateEnd"></param>
        /// <param name="sendNotification"></param>
        /// <param name="loggedInUserId"></param>
        public static void AthleticPracticeDateChange(int schoolId,
            int scheduleId, DateTime dateStart, DateTime dateEnd,
            Boolean sendNotification, int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(schoolId).AthleticPracticeDateChange(scheduleId,
                dateStart, dateEnd, sendNotification, loggedInUserId);
        }

        #endregion

    }
}
