/*
 * Holds one school department as a data-contract business object whose column-mapped properties
 * are loaded from and saved to the school database through a provider picked by school id.
 * DepartmentGet fills the object from the first table of a DataSet and rebuilds Levels from every
 * row. The CreateObject and UpdateObject overrides first flatten Levels into LevelListXml with
 * GenerateLevelXml, then hand the whole object to the provider. DepartmentEmployeeSave is a
 * separate static path that uses a list of Department objects only to carry FacultyUserId and
 * BlockId pairs, which it sends to the provider as one XML string.
 */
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
using quateBex.nBusObjInterfaces;

namespace sellaRel.nSchool
{
    /// <summary>
    /// Only members marked DataMember are in the data contract, so LevelListXml stays out of it.
    /// Every property tagged DALColumn calls MakeDirty in its setter, while FacultyUserId, BlockId,
    /// Levels and LevelListXml set their fields directly.
    /// </summary>
    [DataContract]
    public class Department : BaseObj, IDepartment
    {
        #region Properties

        /// <summary>
        /// CreateObject sets this to 0 before saving; UpdateObject and DeleteObject pass whatever
        /// value it holds.
        /// </summary>
        private int _departmentId;
        [DALColumn("department_id")]
        [DataMember]
        public int DepartmentId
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
        public string ShortDescription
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

        private bool _academicInd;
        [DataMember]
        [DALColumn("academic_ind")]
        public bool AcademicInd
        {
            get
            {
                return _academicInd;
            }
            set
            {
                MakeDirty();
                _academicInd = value;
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

        /// <summary>
        /// Nullable, unlike the other numeric properties, so it can hold no value at all.
        /// </summary>
        private int? _sortOrder;
        [DALColumn("sort_order")]
        [DataMember]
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
        [DataMember]
        [DALColumn("publish_ind")]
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
        /// One flag for the whole department; the per-level values read in DepartmentGet are stored
        /// as integers on each LevelsListItem instead.
        /// </summary>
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
        /// DepartmentGet fills this with one item per result row. Its setter skips MakeDirty, and
        /// it reaches a save only after GenerateLevelXml copies it into LevelListXml.
        /// </summary>
        private List<LevelsListItem> _levels;
        [DataMember(Name="Levels")]
        public List<LevelsListItem> Levels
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

        /// <summary>
        /// Holds the text built by GenerateLevelXml, or an empty string when Levels was null; it is
        /// rebuilt just before each save.
        /// </summary>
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

        /// <summary>
        /// Has no column mapping; DepartmentEmployeeSave writes it as each employee's id attribute.
        /// </summary>
        private int _facultyUserId;
        [DataMember]
        public int FacultyUserId
        {
            get
            {
                return _facultyUserId;
            }
            set
            {
                _facultyUserId = value;
            }
        }

        /// <summary>
        /// Backed by _teamId; DepartmentEmployeeSave writes it as the block attribute beside
        /// FacultyUserId.
        /// </summary>
        private int _teamId;
        [DataMember]
        public int BlockId
        {
            get
            {
                return _teamId;
            }
            set
            {
                _teamId = value;
            }
        }

        private int _scheduleWeight;
        [DALColumn("schedule_weight")]
        [DataMember]
        public int ScheduleWeight
        {
            get
            {
                return _scheduleWeight;
            }
            set
            {
                MakeDirty();
                _scheduleWeight = value;
            }
        }

        #endregion

        #region Extra Methods

        /// <summary>
        /// Writes Levels as a levels element with one empty level element per item, with no XML
        /// declaration, and stores the text in LevelListXml. Each id holds the JSON text of
        /// LevelNum, so integers 3 and 5 give &lt;levels&gt;&lt;level id="3" /&gt;&lt;level id="5"
        /// /&gt;&lt;/levels&gt;. An empty list gives &lt;levels /&gt;, and a null list leaves sb
        /// empty, so LevelListXml becomes an empty string.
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

                foreach (LevelsListItem li in Levels)
                {
                    writer.WriteStartElement("level");

                    writer.WriteAttributeString("id", JsonConvert.SerializeObject(li.LevelNum));

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();

                writer.WriteEndDocument();

                // Close flushes buffered output into sb, so sb must not be read before this call.
                writer.Close();
            }

            this.LevelListXml = sb.ToString();
        }
        /// <summary>
        /// Serialises employeeBlockList as an employees element with one employee per item, then
        /// passes that string and the other arguments to the provider for schoolId. An item with
        /// FacultyUserId 12 and BlockId 4 becomes &lt;employee id="12" block="4" /&gt;. A null list
        /// sends an empty string, while an empty list sends &lt;employees /&gt;.
        /// </summary>
        public static void DepartmentEmployeeSave(int schoolId, int departmentId, int recType, int levelNum, int facultyUserIdChair, List<Department> employeeBlockList, int masterUserId)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            StringBuilder sb = new StringBuilder(string.Empty);
            XmlWriter writer;

            if (employeeBlockList != null)
            {
                writer = XmlWriter.Create(sb, settings);

                writer.WriteStartElement("employees");

                foreach (Department d in employeeBlockList)
                {
                    writer.WriteStartElement("employee");
                    writer.WriteAttributeString("id", d.FacultyUserId.ToString());
                    writer.WriteAttributeString("block", d.BlockId.ToString());
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();


                writer.Close();
            }

            // The cast throws InvalidCastException if the provider for this school does not
            // implement IDbDataProviderForSchool.
            IDbDataProviderForSchool dp = (IDbDataProviderForSchool)DbProviderFactory.GetDbProvider(schoolId);

            dp.DepartmentEmployeeSave(departmentId, recType, levelNum, facultyUserIdChair, sb.ToString(), masterUserId);
        }

        /// <summary>
        /// Logs a Select action and returns null when the provider gives no DataSet. The first
        /// table is read twice: FillType fills the department fields, and each row adds one
        /// LevelsListItem, so three rows give three levels. With zero rows, Levels is never
        /// assigned.
        /// </summary>
        public static Department DepartmentGet(int schoolId, int departmentId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "Department.DepartmentGet", cEnum.ActionType.Select);

            Department ee = null;

            DataSet ds = ((IDbDataProviderForSchool)DbProviderFactory.GetDbProvider(schoolId)).DepartmentGet(departmentId);

            if (ds != null)
            {
                // FillType gets its own reader over the table, so the row loop below still sees
                // every row.
                ee = cCBO.FillType<Department>(ds.Tables[0].CreateDataReader());

                if (ds.Tables[0].Rows.Count > 0)
                {
                    ee.Levels = new List<LevelsListItem>();

                    LevelsListItem li;
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        li = new LevelsListItem();
                        // Both columns go through ToString and int.Parse, so they must hold
                        // integer text. A DBNull becomes an empty string and makes int.Parse throw
                        // FormatException.
                        li.LevelNum = int.Parse(dr["level_num"].ToString());
                        li.LevelHasCourse = int.Parse(dr["level_has_course"].ToString());
                        ee.Levels.Add(li);
                    }
                }
            }

            return ee;
        }

        #endregion

        #region BaseObjOverides

        /// <summary>
        /// Makes the same DepartmentSave call as UpdateObject; it differs only in resetting
        /// DepartmentId to 0 and logging a different action name. GenerateLevelXml must run first
        /// because the provider receives the whole object, so LevelListXml has to match the current
        /// Levels. Returns 0 whatever the provider does.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            this.DepartmentId = 0;

            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "DepartmentEdit.CreateObject", cEnum.ActionType.Security);

            this.GenerateLevelXml();

            ((IDbDataProviderForSchool)DbProviderFactory.GetDbProvider(this.school_id.Value)).DepartmentSave(loggedInUserId, this);

            return 0;
        }

        /// <summary>
        /// Keeps the current DepartmentId. school_id must hold a value, because its Value picks
        /// both the log entry and the provider.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "DepartmentEdit.UpdateObject", cEnum.ActionType.Security);

            this.GenerateLevelXml();

            ((IDbDataProviderForSchool)DbProviderFactory.GetDbProvider(this.school_id.Value)).DepartmentSave(loggedInUserId, this);

            return 0;
        }

        /// <summary>
        /// Hands the object to DepartmentDelete without rebuilding LevelListXml, so that field
        /// keeps what the last GenerateLevelXml call left.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "DepartmentEdit.DeleteObject", cEnum.ActionType.Security);

            ((IDbDataProviderForSchool)DbProviderFactory.GetDbProvider(this.school_id.Value)).DepartmentDelete(loggedInUserId, this);

            return 0;
        }

        #endregion
    }
}
