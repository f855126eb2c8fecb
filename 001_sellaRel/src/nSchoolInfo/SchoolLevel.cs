/*
 * Reads lookup lists for a school's info screens: the offering types defined for school levels,
 * and departments. Departments can be read all at once, as those tied to one user, or filtered by
 * department type and level numbers. Each read picks the data provider for the given school id and
 * fills typed objects from the returned reader; nothing here writes back. Department objects can
 * be filled from several result shapes because their key and description properties accept more
 * than one column name.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Security.Cryptography;
using System.Web;

using quateBex;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using quateBex.nDalInterfaces;

using clEnum.cEnum;
using sellaRel.nTools;
using System.Linq;
using clEnum;


namespace sellaRel.nSchoolInfo
{
    [DataContract]
    public class SchoolLevelOfferingType : BaseObj
    {
        [DataMember]
        [DALColumn("dd_id")]
        public int? Id { get; set; }

        [DataMember]
        [DALColumn("dd_description")]
        public string Description { get; set; }

        /// <summary>
        /// Returns every offering type the school's provider lists, each as an id and description
        /// pair from dd_id and dd_description.
        /// </summary>
        public static List<SchoolLevelOfferingType> SchoolLevelOfferingTypeList(int schoolId, int loggedInUserId)
        {
            IDataReader reader = ((IDbDataProviderForSchoolInfo)(DbProviderFactory.GetDbProvider(schoolId))).SchoolLevelOfferingTypeList();
            return cCBO.FillList<SchoolLevelOfferingType>(reader);
        }


    }//classend

    [DataContract(Namespace = "")]
    public class Department : BaseObj
    {
        private string _departmentDescription = null;
        private string _levelDescription = null;


        #region Properties
        /// <summary>
        /// department_id is kept in the base internal_id and reads as 0 while that is unset; either
        /// a dd_id or a department_id column can supply it.
        /// </summary>
        [DALColumn("dd_id")]
        [DALColumn("department_id")]
        [DataMember]
        public int department_id
        {
            get { return internal_id ?? 0; }
            set { internal_id = value; }
        }

        /// <summary>
        /// Accepts short_description, dd_description or department, so results with any of these
        /// column names fill the same property.
        /// </summary>
        [DALColumn("short_description")]
        [DALColumn("dd_description")]
        [DALColumn("department")]
        [DataMember]
        public string department_description
        {
            get { return this._departmentDescription; }
            set { this._departmentDescription = StringUtility.ScrubText(value); }
        }

        [DataMember]
        public string level_description
        {
            get { return this._levelDescription; }
            set { this._levelDescription = StringUtility.ScrubText(value); }
        }

        [DALColumn("level_num")]
        [DataMember]
        public int LevelNum { get; set; }

        [DataMember]
        [DALColumn("level_sort")]
        public int LevelSort { get; set; }

        [DALColumn("academic_ind")]
        [DataMember]
        public bool AcademicInd { get; set; }

        [DataMember]
        [DALColumn("dept_sort")]
        public int DeptSort { get; set; }
        #endregion


        /// <summary>
        /// Not a DataMember; DepartmentGetListFsdPC fills it as a side effect when it has to look
        /// up the levels itself.
        /// </summary>
        public List<SchoolLevel> SchoolLevels { get; set; }


        /// <summary>
        /// Unlike DepartmentGetList, stamps the school id onto each department returned for the
        /// user, so each result carries the school it came from.
        /// </summary>
        public static List<Department> DepartmentUserGetList(int schoolId, int loggedInUserId, int userId)
        {
            List<Department> rv = cCBO.FillList<Department>(((IDbDataProviderForSchoolInfo)(DbProviderFactory.GetDbProvider(schoolId))).DepartmentUserGetList(loggedInUserId, userId));
            foreach (Department d in rv)
            {
                d.school_id = schoolId;
            }
            return rv;
        }

        public static List<Department> DepartmentGetList(int schoolId, int loggedInUserId)
        {
            List<Department> rv = cCBO.FillList<Department>(((IDbDataProviderForSchoolInfo)(DbProviderFactory.GetDbProvider(schoolId))).DepartmentGetList(loggedInUserId));
            return rv;
        }


        /// <summary>
        /// Converts with as, so T must be a type that a List&lt;Department&gt; can be cast to, such
        /// as List&lt;Department&gt; or IEnumerable&lt;Department&gt;. For Department[] the result
        /// is null rather than an error.
        /// </summary>
        public static T DepartmentGetList<T>(int schoolId, int loggedInUserId) where T : class, IEnumerable<Department>
        {
            var rv = DepartmentGetList(schoolId, loggedInUserId);
            return rv as T;
        }

        /// <summary>
        /// An instance method because it may store the school's levels in SchoolLevels.
        /// </summary>
        public List<Department> DepartmentGetListFsdPC(int schoolId, int? deptType, string levelNumsCsv)
        {

            // A null department type is sent to the provider as 0.
            if (deptType == null) { deptType = 0; }

            StringBuilder sbLvlNums = new StringBuilder();

            // With no level list given, builds one from all of the school's levels, each followed
            // by a comma: levels 1, 2 and 3 give "1,2,3,". Every level must have a level_num,
            // since .Value throws on an empty nullable.
            if (levelNumsCsv == null || levelNumsCsv.Equals(""))
            {
                this.SchoolLevels = SchoolLevel.SchoolLevelGet(schoolId, 0);

                foreach (SchoolLevel l in this.SchoolLevels)
                {
                    sbLvlNums.Append(l.level_num.Value.ToString()).Append(",");
                }
            }
            else
            {
                // A list passed in by the caller goes to the provider unchanged, with no trailing
                // comma added.
                sbLvlNums.Append(levelNumsCsv);
            }

            List<Department> departments = cCBO.FillList<Department>(((IDbDataProviderForSchoolInfo)(DbProviderFactory.GetDbProvider(schoolId))).DepartmentGetListFsdPC((int)deptType, sbLvlNums.ToString()));

            return departments;

        }





        // Members that only Department.cs had (that copy stays out of the build).
        public Department() { }
    }//classend
}
