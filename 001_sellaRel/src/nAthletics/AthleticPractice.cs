/*
 * Schedules a team's practices: the object carries a list of practice items, turns them into an
 * XML schedule, has the database check that schedule for conflicts, and saves it in one bulk call.
 * Create and update both build the XML first, validate it unless SkipValidation is set, then save
 * and optionally queue a change notification keyed by PracticeId. Bulk adds validate through
 * AthleticPracticeScheduleValidation, which folds flat result rows into one object per schedule
 * item with its own conflict list; single adds fill Conflicts directly. The conflict-related
 * properties are filled only from those validation rows, never by saving.
 */
using quateBex;
using quateBex.nDalInterfaces;
using System.Collections.Generic;
using System.IO;
using System;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using sellaRel.nNotification;
using System.Globalization;

namespace sellaRel.nAthletics
{
    /// <summary>
    /// Serves both as the practice being saved, which holds the shared times and the item list, and
    /// as a single schedule item or validation row inside PracticeList.
    /// </summary>
    [DataContract]
    public class AthleticPractice : BaseObj
    {
        #region properties
        [DataMember]
        public int PracticeId { get; set; }
        [DataMember]
        public int TeamId { get; set; }
        [DALColumn("practice_date_start")]
        [DataMember]
        public DateTime StartDate { get; set; }
        [DataMember]
        [DALColumn("practice_date_finish")]
        public DateTime EndDate { get; set; }
        [DALColumn("location_id")]
        [DataMember]
        public int LocationId { get; set; }
        [DALColumn("room_id")]
        [DataMember]
        public int RoomId { get; set; }
        [DALColumn("location_ind")]
        [DataMember]
        public int LocationInd { get; set; }
        [DataMember]
        [DALColumn("transportation_id")]
        public int TransportationId { get; set; }
        /// <summary>
        /// Items written out by GenerateScheduleXML, so it must be non-null before create or
        /// update. Only dates, location, transportation, cancellation and note are read from each
        /// item.
        /// </summary>
        [DataMember]
        public List<AthleticPractice> PracticeList { get; set; }
        /// <summary>
        /// When true, a save queues a notification; on create this happens only when BulkAdd is
        /// false.
        /// </summary>
        [DataMember]
        public bool SendNotification { get; set; }
        /// <summary>
        /// Bypasses conflict validation on create and update; on update it also empties
        /// PracticeList after the XML has already been built.
        /// </summary>
        [DataMember]
        public bool SkipValidation { get; set; }
        [DataMember]
        [DALColumn("cancelled_ind")]
        public bool CancelledInd { get; set; }
        /// <summary>
        /// DismissalTime, DepartureTime and PickupTime are read from the parent object and written
        /// onto every schedule item; DateTime.MinValue means the attribute is left out.
        /// </summary>
        [DataMember]
        [DALColumn("student_dismissal_time")]
        public DateTime DismissalTime { get; set; }
        [DataMember]
        [DALColumn("departure_time")]
        public DateTime DepartureTime { get; set; }
        [DALColumn("pickuptime")]
        [DataMember]
        public DateTime PickupTime { get; set; }
        /// <summary>
        /// For a single save, holds the conflicts returned by the database. After BulkValidation,
        /// holds one empty placeholder when any item conflicts, while the per-item conflicts stay
        /// on each PracticeList entry.
        /// </summary>
        [DataMember]
        public List<AthleticConflict> Conflicts { get; set; }
        /// <summary>
        /// RowNumber and the conflict properties below are read from flat validation rows;
        /// RowNumber ties together the rows that belong to the same schedule item.
        /// </summary>
        [DataMember]
        [DALColumn("row_number")]
        public int RowNumber { get; set; }
        [DataMember]
        [DALColumn("conflict_type")]
        public int ConflictType { get; set; }
        [DataMember]
        [DALColumn("conflict_time")]
        public TimeSpan ConflictTime { get; set; }
        [DALColumn("conflict_description")]
        [DataMember]
        public string ConflictDescription { get; set; }
        [DataMember]
        [DALColumn("conflict_team")]
        public string ConflictTeam { get; set; }
        /// <summary>
        /// Has no DataMember, so it does not travel over serialization. It switches create to bulk
        /// validation, adds row_number attributes and suppresses the create notification.
        /// </summary>
        public bool BulkAdd { get; set; }
        [DataMember]
        [DALColumn("practice_note")]
        public string PracticeNote { get; set; }

        #endregion
        /// <summary>
        /// Validation is chosen once: SkipValidation passes straight through, bulk adds use
        /// BulkValidation and others use ValidateSchedule. On failure nothing is saved, and the
        /// caller reads Conflicts (and, for bulk adds, PracticeList) to see why.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {

            string asXML = this.GenerateScheduleXML();
            bool passConflictChecks = this.SkipValidation;
            if (!passConflictChecks)
            {
                if (this.BulkAdd)
                {
                    passConflictChecks = this.BulkValidation(asXML);
                }
                else
                {
                    passConflictChecks = this.ValidateSchedule(asXML, false);
                }
            }
            if (passConflictChecks)
            {
                IDbDataProviderForAthletics dataProvider = (IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(school_id.Value);

                // The bulk save returns a reader whose first column in the first row is the saved
                // practice id. That id replaces PracticeId before QueueNotification reads it, so
                // the notification must stay after this block.
                using (System.Data.IDataReader rIDs = dataProvider.AthleticPracticeBulkSave(this.PracticeId, asXML, loggedInUserId))
                {
                    if (rIDs != null)
                    {
                        rIDs.Read();
                        this.PracticeId = rIDs.GetInt32(0);
                    }
                }
                if (this.SendNotification && this.BulkAdd != true)
                {
                    QueueNotification(47);
                }
            }
            // Returns 0 whether or not the save happened; after a failed validation the only sign
            // is a non-empty Conflicts.
            return 0;

        }
        protected override int UpdateObject(int loggedInUserId)
        {
            // The XML is built from PracticeList before the SkipValidation branch below clears the
            // list, so the saved schedule still contains the items.
            string asXML = this.GenerateScheduleXML();
            if (this.SkipValidation || this.ValidateSchedule(asXML, false))
            {
                if (this.SkipValidation)
                {
                    this.PracticeList = new List<AthleticPractice>();
                }
                IDbDataProviderForAthletics dataProvider = (IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(school_id.Value);


                // Unlike create, the returned reader is not read here, so PracticeId keeps its
                // current value for the notification below.
                using (System.Data.IDataReader rIDs = dataProvider.AthleticPracticeBulkSave(this.PracticeId, asXML, loggedInUserId))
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
            IDbDataProviderForAthletics dataProvider = (IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(school_id.Value);
            // Deletion is keyed by both PracticeId and TeamId.
            dataProvider.AthleticPracticeDelete(this.PracticeId, this.TeamId, loggedInUserId);

            return 0;
        }
        /// <summary>
        /// Returns the scheduled items for the selected dates/location, each with the list of
        /// conflicts found for it (empty when the item passed validation).
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="teamId"></param>
        /// <param name="excludeGameDates"></param>
        /// <param name="scheduleXML"></param>
        /// <returns></returns>
        public static List<AthleticPractice> AthleticPracticeScheduleValidation(int schoolId, int teamId, bool excludeGameDates, string scheduleXML)
        {

            List<AthleticPractice> aPL = new List<AthleticPractice>();

            IDbDataProviderForAthletics dataProvider = (IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId);

            //the underlying object includes conflicts - this is always a one-level query, so we will manually
            //drill into the objects to build up the conflicts and return parent
            List<AthleticPractice> aPLUI = cCBO.FillList<AthleticPractice>(dataProvider.AthleticPracticeScheduleValidation(teamId, excludeGameDates, scheduleXML, 0, DateTime.Now, DateTime.Now, false, true));
            // Rows must arrive grouped, so that all rows of one schedule item share a RowNumber
            // and are consecutive; each change of RowNumber starts a new parent. Example: rows
            // with (RowNumber, ConflictType) of (0,-1), (1,2), (1,3) give two items, item 0 with
            // no conflicts and item 1 with two.
            var lastRowNumber = -1;
            AthleticPractice parent = new AthleticPractice();
            AthleticConflict conflict;
            foreach (AthleticPractice item in aPLUI)
            {
                if (item.RowNumber != lastRowNumber)
                {
                    lastRowNumber = item.RowNumber;
                    // The first row of each item becomes the returned object itself, so its own
                    // conflict fields are also copied below.
                    parent = item;
                    parent.Conflicts = new List<AthleticConflict>();
                    aPL.Add(parent);


                }
                // A negative ConflictType marks a row that carries no conflict, which is how an
                // item without conflicts still appears in the result with an empty list.
                if (item.ConflictType >= 0)
                {
                    conflict = new AthleticConflict();
                    conflict.ConflictDescription = item.ConflictDescription;
                    conflict.ConflictTeam = item.ConflictTeam;
                    conflict.ConflictTime = item.ConflictTime;
                    conflict.ConflictType = item.ConflictType;

                    parent.Conflicts.Add(conflict);
                }

            }


            return aPL;
        }

        /// <summary>
        /// Loads the conflicts for the schedule into Conflicts and returns true when there are none.
        /// </summary>
        /// <param name="scheduleXML"></param>
        /// <param name="dragAndDrop"></param>
        /// <returns></returns>
        protected bool ValidateSchedule(string scheduleXML, bool dragAndDrop)
        {
            // Passes this practice's id and the drag-and-drop flag, with the current time for both
            // date arguments; CreateObject and UpdateObject both call this with dragAndDrop false.
            this.Conflicts = cCBO.FillList<AthleticConflict>(((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(school_id.Value)).AthleticPracticeScheduleValidation(
                                                                        this.TeamId,
                                                                        false,
                                                                        scheduleXML, this.PracticeId, DateTime.Now, DateTime.Now, dragAndDrop,false));
            return this.Conflicts.Count == 0;
        }
        /// <summary>
        /// Returns the conflicts for moving an existing practice to the given start and end dates.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="teamId"></param>
        /// <param name="practiceId"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public static List<AthleticConflict> AthleticPracticeUpdateValidate(int schoolId, int teamId, int practiceId, DateTime startDate,
                                                                            DateTime endDate)
        {

            // Sends an empty schedule XML with the new start and end dates and the drag-and-drop
            // flag set, so the check works on the dates rather than on a schedule.
            return cCBO.FillList<AthleticConflict>(((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).AthleticPracticeScheduleValidation(
                                                                        teamId,
                                                                        false,
                                                                        string.Empty, practiceId, startDate, endDate, true, false));

        }
        /// <summary>
        /// Validates every bulk item and leaves the per-item results in PracticeList. It stops at
        /// the first item with conflicts and adds one empty AthleticConflict, so that a non-empty
        /// Conflicts signals failure to callers.
        /// </summary>
        protected bool BulkValidation(string scheduleXML)
        {
            bool passedValidation = true;

            this.Conflicts = new List<AthleticConflict>();
            this.PracticeList = AthleticPractice.AthleticPracticeScheduleValidation(school_id.Value, this.TeamId, false, scheduleXML);
            foreach (AthleticPractice practice in this.PracticeList)
            {
                if (practice.Conflicts.Count > 0)
                {
                    this.Conflicts.Add(new AthleticConflict());
                    passedValidation = false;
                    break;
                }
            }

            return passedValidation;
        }
        public static AthleticPractice PracticeGet(int schoolId, int practiceId, int teamId)
        {
            return cCBO.FillType<AthleticPractice>(((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).AthleticPracticeGet(practiceId, teamId));
        }
        /// <summary>
        /// Builds a one-item notification XML whose pk is PracticeId and whose type is the action
        /// id. It then saves it to the queue with this object's school and last modifying user, so
        /// PracticeId must already hold the saved id.
        /// </summary>
        protected void QueueNotification(int actionId)
        {
            StringBuilder sb = new StringBuilder("<notif_details><notif_detail pk=\"");
            sb.Append(this.PracticeId.ToString());
            sb.Append("\" rmv=\"0\" type=\"" + actionId.ToString() + "\" date=\"1/1/1900\"></notif_detail></notif_details>");
            cNotificationMessage message = new cNotificationMessage();
            message.school_id = this.school_id;
            message.ActionID = actionId;
            message.MessageXML = sb.ToString();
            message.ContextLabelID = 0;
            message.ContextValue = 0;
            message.last_modify_user_id = this.last_modify_user_id;
            message.NotificationMessageQueueSave();
        }
        public string GenerateScheduleXML() 
        {
            // Dates use the en-US culture with the "g" pattern (short date plus short time), so
            // the output does not depend on the server's culture; seconds are dropped.
            CultureInfo en = new CultureInfo("en-US");
            StringBuilder sb = new StringBuilder("");
            XmlWriterSettings writerSettings = new XmlWriterSettings();
            writerSettings.CheckCharacters = true;
            writerSettings.CloseOutput = true;
            // Omitting the declaration keeps the returned string to the bare SCHEDULE element.
            writerSettings.OmitXmlDeclaration = true;
            using (XmlWriter writer = XmlWriter.Create(sb, writerSettings))
            {

                writer.WriteStartDocument();
                writer.WriteStartElement("SCHEDULE");
                var row = -1;
                foreach (AthleticPractice item in this.PracticeList)
                {
                    writer.WriteStartElement("ITEM");
                    // Every item gets the parent's TeamId, not its own.
                    writer.WriteAttributeString("team_instance_id", this.TeamId.ToString());
                    writer.WriteAttributeString("practice_date_start", item.StartDate.ToString("g", en));
                    writer.WriteAttributeString("practice_date_finish", item.EndDate.ToString("g", en));
                    // With LocationInd 0 the id goes out as room_id, taking LocationId when it is
                    // positive and RoomId otherwise; any other LocationInd writes location_id.
                    // Example: LocationInd 0, LocationId 0, RoomId 12 gives room_id="12", and
                    // LocationInd 1, LocationId 5 gives location_id="5". Nothing is written when
                    // both ids are zero or less.
                    if (item.LocationId > 0 || item.RoomId>0)
                    {
                        if (item.LocationInd == 0)
                        {
                            if (item.LocationId > 0)
                            {
                                writer.WriteAttributeString("room_id", item.LocationId.ToString());
                            }
                            else{
                                writer.WriteAttributeString("room_id", item.RoomId.ToString());
                            }
                        }
                        else
                            writer.WriteAttributeString("location_id", item.LocationId.ToString());
                    }
                    if (item.TransportationId > 0)
                        writer.WriteAttributeString("transportation_id", item.TransportationId.ToString());
                    if (item.CancelledInd == true)
                        writer.WriteAttributeString("cancelled_ind", "1");
                    else
                        writer.WriteAttributeString("cancelled_ind", "0");

                    // rescheduled_ind is always written as 0.
                    writer.WriteAttributeString("rescheduled_ind", "0");
                    if (this.DismissalTime != DateTime.MinValue)
                        writer.WriteAttributeString("student_dismissal_time", this.DismissalTime.ToString("g", en));

                    if (this.DepartureTime != DateTime.MinValue)
                        writer.WriteAttributeString("departure_time", this.DepartureTime.ToString("g", en));

                    if (this.PickupTime != DateTime.MinValue)
                        writer.WriteAttributeString("pickuptime", this.PickupTime.ToString("g", en));
                    
                    // row starts at -1 and is incremented before use, so the first item gets
                    // row_number 0. These are the numbers AthleticPracticeScheduleValidation
                    // groups its results by.
                    row++;

                    if(this.BulkAdd)
                        writer.WriteAttributeString("row_number", row.ToString());
                    if (!string.IsNullOrEmpty(item.PracticeNote))
                        writer.WriteAttributeString("practice_note", item.PracticeNote);
                    writer.WriteEndElement();

                }


                writer.WriteEndElement();
                writer.WriteEndDocument();

                writer.Close();
            }
            return sb.ToString();

        }
        /// <summary>
        /// Moves an existing schedule entry to new dates directly through the data provider,
        /// without the conflict checks that create and update run.
        /// </summary>
        public static void AthleticPracticeDateChange(int schoolId, int scheduleId, DateTime dateStart, 
                                                            DateTime dateEnd, bool sendNotification, int loggedInUserId)
        {
            ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).AthleticPracticeDateChange(scheduleId, dateStart, dateEnd, sendNotification,loggedInUserId);
        }
    }
}
