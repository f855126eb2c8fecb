/*
 * Holds one department's columns, loads it together with its level rows, and saves, updates or
 * deletes it through the school's database provider. DepartmentGet fills both the fields and the
 * Levels list from the first table of one DataSet. LevelListXml turns Levels into XML. The static
 * DepartmentEmployeeSave uses Department objects only as carriers of faculty/block pairs, turning
 * them into XML for the provider.
 */
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nSchool;
using sellaRel.nTools;

namespace sellaRel.nSchool
{
    [DataContract]
    public class Department : BaseObj, IDepartment
    {
        [DALColumn("department_id")]
        [DataMember]
        public int DepartmentId { get; set; }

        private string _shortDescription;
        [DataMember]
        [DALColumn("short_description")]
        public string ShortDescription
        {
            get { return _shortDescription; }
            set { _shortDescription = nTools.StringUtility.ScrubText(value); }
        }

        [DALColumn("academic_ind")]
        [DataMember]
        public bool AcademicInd { get; set; }

        private string _greeting;
        [DataMember]
        [DALColumn("greeting")]
        public string Greeting
        {
            get { return _greeting; }
            set { _greeting = nTools.StringUtility.ScrubText(value); }
        }

        [DataMember]
        [DALColumn("sort_order")]
        public int? SortOrder { get; set; }

        [DALColumn("inactive")]
        [DataMember]
        public bool Inactive { get; set; }

        [DALColumn("publish_ind")]
        [DataMember]
        public bool PublishInd { get; set; }

        [DataMember]
        [DALColumn("level_has_course")]
        public bool LevelHasCourse { get; set; }

        [DataContract]
        public class LevelsListItem
        {
            [DALColumn("level_num")]
            [DataMember]
            public int LevelNum { get; set; }

            [DataMember]
            [DALColumn("level_has_course")]
            public int LevelHasCourse { get; set; }
        }

        [DataMember(Name = "Levels")]
        public List<LevelsListItem> Levels { get; set; }

        public string LevelListXml
        {
            get
            {
                // A null Levels, for example after a load that returned no rows, yields an empty
                // string. Only LevelNum is written; LevelHasCourse is not part of the XML.
                if (Levels != null)
                    return Levels.ToXml("levels", "level",
                                            (writer, item) =>
                                            {
                                                writer.WriteAttributeString("id", item.LevelNum.ToString());
                                            });
                return "";
            }
        }

        /// <summary>
        /// FacultyUserId and BlockId have no column mapping; in this code they are read only when
        /// DepartmentEmployeeSave builds its employee XML.
        /// </summary>
        [DataMember]
        public int FacultyUserId { get; set; }

        [DataMember]
        public int BlockId { get; set; }

        [DataMember]
        [DALColumn("schedule_weight")]
        public int ScheduleWeight { get; set; }

        public static void DepartmentEmployeeSave(int schoolId, int departmentId, int recType, int levelNum, int facultyUserIdChair, List<Department> employeeBlockList, int masterUserId)
        {
            string blockListXml = "";
            // A null list sends an empty string. Example: one item with FacultyUserId 41 and
            // BlockId 2 gives an "employee" element with id="41" block="2".
            if (employeeBlockList != null)
                blockListXml = employeeBlockList.ToXml("employees", "employee",
                                        (writer, item) =>
                                        {
                                            writer.WriteAttributeString("id", item.FacultyUserId.ToString());
                                            writer.WriteAttributeString("block", item.BlockId.ToString());

                                        });
            DbProviderFactory.GetDbProvider(schoolId).DepartmentEmployeeSave(departmentId, recType, levelNum, facultyUserIdChair, blockListXml, masterUserId);
        }

        public static List<Department> DepartmentWithOfferdCourse(int schoolId, int levelNum, int durationId)
        {
            return cCBO.FillList<Department>((IDataReader)DbProviderFactory.GetDbProvider(schoolId).DepartmentWithOfferdCourse(levelNum, durationId));
        }

        public static Department DepartmentGet(int schoolId, int departmentId, int loggedInUserId)
        {
            Department obj = null;
            // A null DataSet makes the method return null. Otherwise both the department's fields
            // and its levels come from Tables[0].
            DataSet dset = DbProviderFactory.GetDbProvider(schoolId).DepartmentGet(departmentId);
            if (dset != null)
            {
                obj = cCBO.FillType<Department>(dset.Tables[0].CreateDataReader());


                // Every row of the first table becomes one level entry. With no rows, Levels stays
                // null rather than becoming an empty list.
                if (dset.Tables[0].Rows.Count > 0)
                {
                    obj.Levels = new List<LevelsListItem>();
                    LevelsListItem itm;
                    foreach (DataRow row in dset.Tables[0].Rows)
                    {
                        itm = new LevelsListItem();
                        // Values are parsed from their text, so a DBNull or non-numeric level_num
                        // or level_has_course makes int.Parse throw FormatException.
                        itm.LevelNum = int.Parse(row["level_num"].ToString());
                        itm.LevelHasCourse = int.Parse(row["level_has_course"].ToString());
                        obj.Levels.Add(itm);
                    }
                }
            }
            return obj;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // Clears any earlier id before a create and keeps the id the provider returns. An
            // update ignores the provider's return value and keeps the existing DepartmentId.
            DepartmentId = 0;
            DepartmentId = DbProviderFactory.GetDbProvider(school_id.Value).DepartmentSave(loggedInUserId, this);
            return DepartmentId;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(school_id.Value).DepartmentSave(loggedInUserId, this);
            return DepartmentId;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(school_id.Value).DepartmentDelete(loggedInUserId, this);
            return 0;
        }
    }
}
