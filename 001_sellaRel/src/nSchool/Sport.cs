/*
 * Represents a sport as a data-contract business object mapped onto department columns: SportId
 * reads department_id and SportName reads short_description. SportGet fills it from the first
 * table of the provider's DataSet and builds Levels from every row. It also calls
 * CanEditSeasonCheck, which queries the database directly through a stored procedure rather than
 * through the provider. Create and update rebuild LevelListXml from Levels before calling the
 * provider, while delete passes the object as it stands.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using quateBex;
using System.Data;
using System.Data.SqlClient;
using quateBex.nDalInterfaces;
using System.Data.SqlTypes;
using Newtonsoft.Json;
using quateBex.nBusObjInterfaces.nSchool;
using clEnum;
using System.Runtime.Serialization;
using clConn.nConn;
using quateBex.nBusObjInterfaces;

namespace sellaRel.nSchool
{
    /// <summary>
    /// CanEditSeason has no DALColumn and is set in SportGet from CanEditSeasonCheck. Unlike the
    /// other members without a column mapping, its setter still calls MakeDirty.
    /// </summary>
    [DataContract]
    public class Sport : BaseObj, ISport
    {
        #region Properties

        /// <summary>
        /// Backed by _departmentId. SportGet passes it to CanEditSeasonCheck as the department id,
        /// and CreateObject resets it to 0.
        /// </summary>
        private int _departmentId;
        [DataMember]
        [DALColumn("department_id")]
        public int SportId
        {
            get
            {
                return _departmentId;
            }
            set
            {
                MakeDirty();
                _departmentId = value;
            }
        }

        private string _shortDescription;
        [DALColumn("short_description")]
        [DataMember]
        public string SportName
        {
            get
            {
                return _shortDescription;
            }
            set
            {
                MakeDirty();
                _shortDescription = value;
            }
        }

        private string _greeting;
        [DALColumn("greeting")]
        [DataMember]
        public string Greeting
        {
            get
            {
                return _greeting;
            }
            set
            {
                MakeDirty();
                _greeting = value;
            }
        }

        private int? _sortOrder;
        [DataMember]
        [DALColumn("sort_order")]
        public int? SortOrder
        {
            get
            {
                return _sortOrder;
            }
            set
            {
                MakeDirty();
                _sortOrder = value;
            }
        }

        private bool _inactive;
        [DataMember]
        [DALColumn("inactive")]
        public bool Inactive
        {
            get
            {
                return _inactive;
            }
            set
            {
                MakeDirty();
                _inactive = value;
            }
        }

        private bool _publishInd;
        [DALColumn("publish_ind")]
        [DataMember]
        public bool PublishInd
        {
            get
            {
                return _publishInd;
            }
            set
            {
                MakeDirty();
                _publishInd = value;
            }
        }

        /// <summary>
        /// Read from season_id and passed with SportId to CanEditSeasonCheck.
        /// </summary>
        private int _seasonId;
        [DALColumn("season_id")]
        [DataMember]
        public int SeasonId
        {
            get
            {
                return _seasonId;
            }
            set
            {
                MakeDirty();
                _seasonId = value;
            }
        }

        private bool _canEditSeason;
        [DataMember]
        public bool CanEditSeason
        {
            get
            {
                return _canEditSeason;
            }
            set
            {
                MakeDirty();
                _canEditSeason = value;
            }
        }

        private bool _levelHasCourse;
        [DataMember]
        [DALColumn("level_has_course")]
        public bool LevelHasCourse
        {
            get
            {
                return _levelHasCourse;
            }
            set
            {
                MakeDirty();
                _levelHasCourse = value;
            }
        }

        /// <summary>
        /// SportGet adds one item per result row with only LevelNum set; GenerateLevelXml turns the
        /// list into LevelListXml before each save.
        /// </summary>
        private List<LevelsListItemSport> _levels;
        [DataMember(Name = "Levels")]
        public List<LevelsListItemSport> Levels
        {
            get
            {
                return _levels;
            }
            set
            {
                _levels = value;
            }
        }

        string _levelListXml;
        public string LevelListXml
        {
            get
            {
                return _levelListXml;
            }
            set
            {
                _levelListXml = value;
            }
        }

        #endregion

        #region Extra Methods

        /// <summary>
        /// Builds the same shape of XML as the department version: one level element per item,
        /// whose id is the JSON text of LevelNum, so an integer 4 becomes id="4". An empty list
        /// gives &lt;levels /&gt;, and a null list leaves LevelListXml as an empty string.
        /// </summary>
        public void GenerateLevelXml()
        {
            StringBuilder sb = new StringBuilder();

            if (Levels != null)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;

                XmlWriter writer = XmlWriter.Create(sb, settings);

                writer.WriteStartDocument();

                writer.WriteStartElement("levels");

                foreach (LevelsListItemSport li in Levels)
                {
                    writer.WriteStartElement("level");

                    writer.WriteAttributeString("id", JsonConvert.SerializeObject(li.LevelNum));

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();

                writer.WriteEndDocument();

                // Close flushes the writer; sb is read only after this.
                writer.Close();
            }

            this.LevelListXml = sb.ToString();
        }

        /// <summary>
        /// Runs dbo.pd_department_check_season with the school, department and season ids on a new
        /// SqlConnection. It returns false if the first read finds a row and true if there are
        /// none. Any exception while opening or reading is swallowed and also gives true, so a
        /// database failure is reported as editable.
        /// </summary>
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

                // Only whether a first row exists matters; no column of it is read.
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
                // Checked because Open may have thrown and left the connection closed; this runs
                // on both the success and the exception path.
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }

            return canEdit;
        }

        /// <summary>
        /// Logs a Select action and returns null when the provider gives no DataSet. FillType fills
        /// the sport fields from the first table, and each row then adds a LevelsListItemSport, so
        /// three rows give three levels. When rows exist, CanEditSeasonCheck runs first, using the
        /// SportId and SeasonId that FillType has just set. With no rows, neither CanEditSeason nor
        /// Levels is assigned.
        /// </summary>
        public static Sport SportGet(int schoolId, int departmentId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "Sport.SportGet", cEnum.ActionType.Select);

            Sport ee = null;

            DataSet ds = ((IDbDataProviderForSchool)DbProviderFactory.GetDbProvider(schoolId)).SportGet(departmentId);

            if (ds != null)
            {
                ee = cCBO.FillType<Sport>(ds.Tables[0].CreateDataReader());

                if (ds.Tables[0].Rows.Count > 0)
                {
                    ee.CanEditSeason = CanEditSeasonCheck(schoolId, ee.SportId, ee.SeasonId);

                    ee.Levels = new List<LevelsListItemSport>();

                    LevelsListItemSport li;
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        li = new LevelsListItemSport();
                        // level_num is parsed from its string form, so a DBNull value makes
                        // int.Parse throw FormatException.
                        li.LevelNum = int.Parse(dr["level_num"].ToString());
                        ee.Levels.Add(li);
                    }
                }
            }

            return ee;
        }

        #endregion

        #region BaseObjOverides

        /// <summary>
        /// Matches UpdateObject except that it first resets SportId to 0 and logs a different
        /// action name. LevelListXml is rebuilt before SportSave because the provider receives the
        /// whole object. Always returns 0.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            this.SportId = 0;

            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "SportEdit.CreateObject", cEnum.ActionType.Security);

            this.GenerateLevelXml();

            ((IDbDataProviderForSchool)DbProviderFactory.GetDbProvider(this.school_id.Value)).SportSave(loggedInUserId, this);

            return 0;
        }

        /// <summary>
        /// Keeps the current SportId. school_id must have a value, because its Value picks both the
        /// log entry and the provider.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "SportEdit.UpdateObject", cEnum.ActionType.Security);

            this.GenerateLevelXml();

            ((IDbDataProviderForSchool)DbProviderFactory.GetDbProvider(this.school_id.Value)).SportSave(loggedInUserId, this);

            return 0;
        }

        /// <summary>
        /// Calls SportDelete without rebuilding LevelListXml.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "SportEdit.DeleteObject", cEnum.ActionType.Security);

            ((IDbDataProviderForSchool)DbProviderFactory.GetDbProvider(this.school_id.Value)).SportDelete(loggedInUserId, this);

            return 0;
        }

        #endregion
    }
}
