/*
 * Maps three athletics records (levels of play, sports and teams) between school-database rows and
 * serializable objects. Each record is reached through a data provider chosen by school id and
 * cast to the school interface. DALColumn attributes tie properties to result columns, and every
 * backed setter calls MakeDirty before it stores the value. Before a level of play or a sport is
 * saved, its Levels list is flattened into LevelListXml, so the save call receives the list and
 * its XML form together. Reads go through static getters that fill objects from a reader or a data
 * set. Writes go through the CreateObject, UpdateObject and DeleteObject overrides.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Runtime.Serialization;

using quateBex;
using clEnum;
using cDALSchool = quateBex.nDalInterfaces.IDbDataProviderForSchool;
using nBusObjInterfaces = quateBex.nBusObjInterfaces;
using System.Xml;
using Newtonsoft.Json;
using System.Data.SqlClient;
using quateBex.nDalInterfaces;
using System.Data.SqlTypes;
using quateBex.nBusObjInterfaces.nSchool;
using clConn.nConn;
using quateBex.nBusObjInterfaces;

namespace sellaRel.nSchool
{
    /// <summary>
    /// Summary description for LevelofPlay: the description of each level/stage/division
    /// </summary>
    [DataContract]
    public class LevelofPlay : BaseObj, nBusObjInterfaces.nSchool.ILevelofPlay
    {
        /// <summary>
        /// Backed by levelofplay_id. CreateObject resets it to 0 before saving, so an id set by the
        /// caller is dropped on create.
        /// </summary>
        private int _levelofPlayId;
        [DALColumn("levelofplay_id")]
        [DataMember]
        public int LevelofPlayId
        {
            get { return _levelofPlayId; }
            // MakeDirty runs on every assignment, even when the new value equals the old one; the
            // other backed setters in this file follow the same pattern.
            set { MakeDirty(); _levelofPlayId = value; }
        }

        private string _levelofPlayDescription;
        [DataMember]
        [DALColumn("levelofplay_description")]
        public string LevelofPlayDescription
        {
            get { return _levelofPlayDescription; }
            set { MakeDirty(); _levelofPlayDescription = value; }
        }

        private bool _canDelete;
        [DALColumn("can_delete")]
        [DataMember]
        public bool CanDelete
        {
            get { return _canDelete; }
            set { MakeDirty(); _canDelete = value; }
        }

        /// <summary>
        /// Serialized under the name Levels and has no DALColumn attribute. It is the list that
        /// GenerateLevelXml reads.
        /// </summary>
        [DataMember(Name = "Levels")]
        public List<nBusObjInterfaces.nSchool.LevelsListItemLevofPlay> Levels { get; set; }

        /// <summary>
        /// Holds the XML form of Levels as GenerateLevelXml last built it. It does not follow later
        /// changes to Levels until that method runs again.
        /// </summary>
        public string LevelListXml { get; set; }
        /// <summary>
        /// Writes one level element per item, carrying its id (formatted with the "d" specifier)
        /// and its dscrp. One item with id 3 and dscrp Varsity gives a levels root holding a single
        /// level element with those two attributes. An empty list gives a bare levels element, and
        /// a null list leaves the builder empty, so LevelListXml becomes an empty string.
        /// </summary>
        public void GenerateLevelXml()
        {
            StringBuilder sb = new StringBuilder();
            if (this.Levels != null)
            {
                // OmitXmlDeclaration stops WriteStartDocument from emitting a declaration, so the
                // string holds only the levels element. CheckCharacters makes the writer throw
                // ArgumentException if a description contains characters that XML does not allow.
                var s = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };
                using (var xw = XmlWriter.Create(sb, s))
                {
                    xw.WriteStartDocument();
                    xw.WriteStartElement("levels");
                    foreach(nBusObjInterfaces.nSchool.LevelsListItemLevofPlay l in this.Levels)
                    {
                        xw.WriteStartElement("level");
                        xw.WriteAttributeString("id", l.id.ToString("d"));
                        xw.WriteAttributeString("dscrp", l.dscrp);
                        xw.WriteEndElement();
                    }
                    xw.WriteEndElement();
                    xw.WriteEndDocument();
                    xw.Close();
                }
            }
            // Runs whether or not Levels is null, so a null list clears any earlier XML rather
            // than keeping it.
            this.LevelListXml = sb.ToString();
        }

        /// <summary>
        /// retrieves the LevelofPlay objects of a school
        /// </summary>
        /// <param name="schoolId">for the specificc school</param>
        /// <param name="loggedInUserId">the logged in user id</param>
        /// <returns>List of Levelofplay object</returns>
        public static List<LevelofPlay> LevelofPlayGet(int schoolId, int loggedInUserId)
        {
            // The provider is picked by schoolId and cast to the school interface. The cast throws
            // InvalidCastException if the provider does not implement it.
            IDataReader dr = ((cDALSchool)(DbProviderFactory.GetDbProvider(schoolId))).LevelofPlayGet();
            // Builds one LevelofPlay per reader row. Only properties marked with DALColumn name a
            // result column.
            var vv = cCBO.FillList<LevelofPlay>(dr);
            return vv;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // Cleared so the id is not taken from the caller. The method returns 0 whatever id the
            // save produces.
            LevelofPlayId = 0; //Automatic Values.
            // Must run before the save so that the object handed to LevelofPlaySave carries XML
            // matching the current Levels.
            GenerateLevelXml();
            ((cDALSchool)(DbProviderFactory.GetDbProvider(this.school_id.Value))).LevelofPlaySave(loggedInUserId, this);
            return 0;
        }

    }

    /// <summary>
    /// Summary description for Sport
    /// </summary>
    [DataContract]
    public class Sport : BaseObj, nBusObjInterfaces.nSchool.ISport
    {
        public Sport()
        {
        }

        /// <summary>
        /// SportId maps to the department_id column, and SportGet receives that same value as
        /// departmentId.
        /// </summary>
        private int _departmentId;
        [DALColumn("department_id")]
        [DataMember]
        public int SportId
        {
            get { return _departmentId; }
            set { MakeDirty(); _departmentId = value; }
        }

        private string _shortDescription;
        [DataMember]
        [DALColumn("short_description")]
        public string SportName
        {
            get { return _shortDescription; }
            set { MakeDirty(); _shortDescription = value; }
        }

        private string _greeting;
        [DataMember]
        [DALColumn("greeting")]
        public string Greeting
        {
            get { return _greeting; }
            set { MakeDirty(); _greeting = value; }
        }

        private int? _sortOrder;
        [DALColumn("sort_order")]
        [DataMember]
        public int? SortOrder
        {
            get { return _sortOrder; }
            set { MakeDirty(); _sortOrder = value; }
        }

        private bool _inactive;
        [DataMember]
        [DALColumn("inactive")]
        public bool Inactive
        {
            get { return _inactive; }
            set { MakeDirty(); _inactive = value; }
        }

        private bool _publishInd;
        [DALColumn("publish_ind")]
        [DataMember]
        public bool PublishInd
        {
            get { return _publishInd; }
            set { MakeDirty(); _publishInd = value; }
        }

        private int _seasonId;
        [DataMember]
        [DALColumn("season_id")]
        public int SeasonId
        {
            get { return _seasonId; }
            set { MakeDirty(); _seasonId = value; }
        }

        /// <summary>
        /// Has no DALColumn attribute, so it is not read from the sport row. SportGet sets it from
        /// a separate CanEditSeasonCheck call.
        /// </summary>
        private bool _canEditSeason;
        [DataMember]
        public bool CanEditSeason
        {
            get { return _canEditSeason; }
            set { MakeDirty(); _canEditSeason = value; }
        }

        private bool _levelHasCourse;
        [DataMember]
        [DALColumn("level_has_course")]
        public bool LevelHasCourse
        {
            get { return _levelHasCourse; }
            set { MakeDirty(); _levelHasCourse = value; }
        }

        /// <summary>
        /// Each item carries only a LevelNum. SportGet builds the items from the level_num column,
        /// and GenerateLevelXml writes them back out.
        /// </summary>
        [DataMember(Name = "Levels")]
        public List<nBusObjInterfaces.nSchool.LevelsListItemSport> Levels { get; set; }

        public string LevelListXml { get; set; }
        /// <summary>
        /// Writes one level element per item, with LevelNum serialized by JsonConvert as its id, so
        /// LevelNum 2 gives an id of 2. Unlike the level-of-play version, no description attribute
        /// is written. A null list leaves LevelListXml as an empty string, and an empty list gives
        /// a bare levels element.
        /// </summary>
        public void GenerateLevelXml()
        {
            StringBuilder sb = new StringBuilder();
            if (this.Levels != null)
            {
                var s = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };
                using (var xw = XmlWriter.Create(sb, s))
                {
                    xw.WriteStartDocument();
                    xw.WriteStartElement("levels");
                    foreach (nBusObjInterfaces.nSchool.LevelsListItemSport l in this.Levels)
                    {
                        xw.WriteStartElement("level");
                        xw.WriteAttributeString("id", JsonConvert.SerializeObject(l.LevelNum));
                        xw.WriteEndElement();
                    }
                    xw.WriteEndElement();
                    xw.WriteEndDocument();
                    xw.Close();
                }
            }

            this.LevelListXml = sb.ToString();
        }

        /// <summary>
        /// Retrieve a sport with its levels for a particular department
        /// </summary>
        /// <param name="departmentId">the department id</param>
        /// <param name="loggedInUserId">the logged in user id</param>
        /// <returns>Sport</returns>
        public static Sport SportGet(int schoolId, int departmentId, int loggedInUserId)
        {
            // Stays null when the provider returns no data set, and that null is what the caller
            // receives.
            Sport s = null;
            using (DataSet ds = ((cDALSchool)(DbProviderFactory.GetDbProvider(schoolId))).SportGet(departmentId))
            {
                if (ds != null)
                {
                    // Only the first table is read. The Sport is filled from its reader before any
                    // row-based work below.
                    s = cCBO.FillType<Sport>(ds.Tables[0].CreateDataReader());
                    // With zero rows, the season check is skipped and Levels is never created.
                    // Otherwise, rows with level_num 1, 2 and 3 give three levels in row order.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Uses the SportId and SeasonId that FillType has just filled, so this
                        // call must follow it.
                        s.CanEditSeason = ((cDALSchool)(DbProviderFactory.GetDbProvider(schoolId))).CanEditSeasonCheck(s.SportId, s.SeasonId);
                        s.Levels = new List<nBusObjInterfaces.nSchool.LevelsListItemSport>();
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            var l = new nBusObjInterfaces.nSchool.LevelsListItemSport();
                            // A DBNull level_num turns into an empty string here, and Int32.Parse
                            // then throws FormatException, which ends the whole read.
                            l.LevelNum = Int32.Parse(dr["level_num"].ToString());
                            s.Levels.Add(l);
                        }
                    }
                }
            }
            return s;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // Cleared to 0 before saving. Create and update both send the same object to
            // SportSave; only create clears the id first.
            this.SportId = 0; //Automatic Values.
            GenerateLevelXml();
            ((cDALSchool)(DbProviderFactory.GetDbProvider(this.school_id.Value))).SportSave(loggedInUserId, this);
            return 0;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            // Rebuilt on update as well, so changes made to Levels since the last save reach
            // SportSave.
            GenerateLevelXml();
            ((cDALSchool)(DbProviderFactory.GetDbProvider(this.school_id.Value))).SportSave(loggedInUserId, this);
            return 0;
        }

        /// <summary>
        /// Sends the whole object to SportDelete and returns 0 without checking what the provider
        /// did.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            ((cDALSchool)(DbProviderFactory.GetDbProvider(this.school_id.Value))).SportDelete(loggedInUserId, this);
            return 0;
        }

        // Members that only Sport.cs had (that copy stays out of the build).
        public static bool CanEditSeasonCheck(int schoolId, int departmentId, int seasonId)
        {
            bool canEdit = true;

            SqlConnection conn;
            SqlCommand cmd;

            conn = new SqlConnection(new cConnection(schoolId).DBConnectionString);
            cmd = new SqlCommand("dbo.pd_department_check_season", conn);
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(new SqlParameter("@school_id", SqlDbType.Int)).Value = schoolId;
            cmd.Parameters.Add(new SqlParameter("@department_id", SqlDbType.Int)).Value = departmentId;
            cmd.Parameters.Add(new SqlParameter("@season_id", SqlDbType.Int)).Value = seasonId;

            try
            {
                conn.Open();
                IDataReader reader = cmd.ExecuteReader();

                if (reader != null && reader.Read())
                {
                    canEdit = false;
                }

                reader.Close();
                reader = null;
            }
            catch (Exception)
            {
                //default to true
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }

            return canEdit;
        }
    }

    /// <summary>
    /// A team's attributes
    /// </summary>
    [DataContract]
    public class Team : BaseObj, nBusObjInterfaces.nSchool.ITeam
    {
        /// <summary>
        /// TeamId maps to offering_id and TeamName to course_title. These column mappings, not the
        /// property names, decide which values fill each property.
        /// </summary>
        private int _offeringId;
        [DALColumn("offering_id")]
        [DataMember]
        public int TeamId
        {
            get { return _offeringId; }
            set { MakeDirty(); _offeringId = value; }
        }

        private string _courseTitle;
        [DataMember]
        [DALColumn("course_title")]
        public string TeamName
        {
            get { return _courseTitle; }
            set { MakeDirty(); _courseTitle = value; }
        }

        private int _departmentId;
        [DataMember]
        [DALColumn("department_id")]
        public int SportId
        {
            get { return _departmentId; }
            set { MakeDirty(); _departmentId = value; }
        }

        private int _levelofplayId;
        [DALColumn("levelofplay_id")]
        [DataMember]
        public int LevelofplayId
        {
            get { return _levelofplayId; }
            set { MakeDirty(); _levelofplayId = value; }
        }

        private int _levelNum;
        [DALColumn("level_num")]
        [DataMember]
        public int LevelNum
        {
            get { return _levelNum; }
            set { MakeDirty(); _levelNum = value; }
        }

        private string _gender;
        [DALColumn("gender")]
        [DataMember]
        public string Gender
        {
            get { return _gender; }
            set { MakeDirty(); _gender = value; }
        }

        private string _courseCode;
        [DALColumn("course_code")]
        [DataMember]
        public string TeamCode
        {
            get { return _courseCode; }
            set { MakeDirty(); _courseCode = value; }
        }

        private bool _publishInd;
        [DataMember]
        [DALColumn("publish_ind")]
        public bool PublishInd
        {
            get { return _publishInd; }
            set { MakeDirty(); _publishInd = value; }
        }

        private bool _inactive;
        [DataMember]
        [DALColumn("inactive")]
        public bool Inactive
        {
            get { return _inactive; }
            set { MakeDirty(); _inactive = value; }
        }

        private string _courseDescription;
        [DataMember]
        [DALColumn("course_description")]
        public string TeamDescription
        {
            get { return _courseDescription; }
            set { MakeDirty(); _courseDescription = value; }
        }

        private string _standardCode;
        [DALColumn("standard_code")]
        [DataMember]
        public string StandardCode
        {
            get { return _standardCode; }
            set { MakeDirty(); _standardCode = value; }
        }

        private float? _compulsoryCredits;
        [DALColumn("compulsory_credits")]
        [DataMember]
        public float? CompulsoryCredits
        {
            get { return _compulsoryCredits; }
            set { MakeDirty(); _compulsoryCredits = value; }
        }

        private float? _creditsAttempted;
        [DataMember]
        [DALColumn("credits_attempted")]
        public float? CreditsAttempted
        {
            get { return _creditsAttempted; }
            set { MakeDirty(); _creditsAttempted = value; }
        }

        private bool _specifyCreditPerTerm;
        [DataMember]
        [DALColumn("specify_credit_per_term")]
        public bool SpecifyCreditPerTerm
        {
            get { return _specifyCreditPerTerm; }
            set { MakeDirty(); _specifyCreditPerTerm = value; }
        }

        private float? _gpaWeight;
        [DataMember]
        [DALColumn("gpa_weight")]
        public float? GpaWeight
        {
            get { return _gpaWeight; }
            set { MakeDirty(); _gpaWeight = value; }
        }

        private float? _altGpaWeight;
        [DALColumn("alt_gpa_weight")]
        [DataMember]
        public float? AltGpaWeight
        {
            get { return _altGpaWeight; }
            set { MakeDirty(); _altGpaWeight = value; }
        }


        private float? _gpaPoint;
        [DALColumn("gpa_point")]
        [DataMember]
        public float? GpaPoint
        {
            get { return _gpaPoint; }
            set { MakeDirty(); _gpaPoint = value; }
        }

        private int? _transcriptCategory;
        [DataMember]
        [DALColumn("transcript_category")]
        public int? TranscriptCategory
        {
            get { return _transcriptCategory; }
            set { MakeDirty(); _transcriptCategory = value; }
        }

        private int? _standardGradePlanGroupId;
        [DataMember]
        [DALColumn("standard_grade_plan_group_id")]
        public int? StandardGradePlanGroupId
        {
            get { return _standardGradePlanGroupId; }
            set { MakeDirty(); _standardGradePlanGroupId = value; }
        }

        private int? _assessmentGradePlanGroupId;
        [DALColumn("assessment_grade_plan_group_id")]
        [DataMember]
        public int? AssessmentGradePlanGroupId
        {
            get { return _assessmentGradePlanGroupId; }
            set { MakeDirty(); _assessmentGradePlanGroupId = value; }
        }

        /// <summary>
        /// These auto properties, unlike the backed ones above, do not call MakeDirty when they are
        /// set.
        /// </summary>
        [DataMember]
        [DALColumn("section_exist")]
        public bool SectionExist { get; set; }

        [DataMember]
        [DALColumn("standard_grade_exist")]
        public bool StandardGradeExist { get; set; }

        [DataMember]
        [DALColumn("assessment_grade_exist")]
        public bool AssessmentGradeExist { get; set; }

        [DataMember]
        [DALColumn("can_delete")]
        public bool CanDelete { get; set; }

        [DALColumn("attendance_required")]
        [DataMember]
        public bool AttendanceRequired { get; set; }

        [DataMember]
        [DALColumn("display_attendance")]
        public bool DisplayAttendance { get; set; }


        /// <summary>
        /// Fills one Team from the provider's TeamGet result for teamId, matching columns by their
        /// DALColumn names.
        /// </summary>
        public static Team TeamGet(int schoolId, int teamId, int loggedInUserId)
        {
            return cCBO.FillType<Team>(((cDALSchool)(DbProviderFactory.GetDbProvider(schoolId))).TeamGet(teamId));
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // Cleared to 0 before TeamSave. UpdateObject keeps the id and makes the same TeamSave
            // call with the same object.
            this.TeamId = 0; //Automatic Values.
            ((cDALSchool)(DbProviderFactory.GetDbProvider(this.school_id.Value))).TeamSave(loggedInUserId, this);
            return 0;
        }


        protected override int UpdateObject(int loggedInUserId)
        {
            ((cDALSchool)(DbProviderFactory.GetDbProvider(this.school_id.Value))).TeamSave(loggedInUserId, this);
            return 0;
        }

        /// <summary>
        /// Passes the whole Team to TeamDelete and always returns 0.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            ((cDALSchool)(DbProviderFactory.GetDbProvider(this.school_id.Value))).TeamDelete(loggedInUserId, this);
            return 0;
        }

        /// <summary>
        /// Saves the status of a team
        /// </summary>
        /// <param name="schoolId">the school id</param>
        /// <param name="loggedInUserId">the logged in user id</param>
        /// <param name="team">the team</param>
        public static void TeamStatusSave(int schoolId, int loggedInUserId, Team team)
        {
            ((cDALSchool)(DbProviderFactory.GetDbProvider(schoolId))).TeamStatusSave(loggedInUserId, team);
        }
    }
}
