/*
 * Represents an academic or other department, with optional level information. Values are filled
 * from provider result sets through DALColumn mappings, and the department id is stored in the
 * inherited internal_id. The description setters scrub their input, so stored text has already
 * passed through StringUtility.ScrubText. The static methods log the read, query the school's
 * provider and build lists. The instance method DepartmentGetListFsdPC also loads SchoolLevels as
 * a side effect when no level list is supplied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Collections;

using clEnum;
using quateBex;
using sellaRel.nTools;
using System.Runtime.Serialization;
using sellaRel.nMessageCenter;

namespace sellaRel.nSchoolInfo
{
    [DataContractAttribute(Namespace = "")]
    public class Department : BaseObj
    {

        #region Constructor, Class Variables, and Properties

        public Department() { }

        private string _departmentDescription;
        private string _levelDescription;
        private int _levelNum;
        private int _levelSort;
        private bool _academicInd;
        private int _deptSort;
        private List<SchoolLevel> _schoolLevels;

        /// <summary>
        /// The two DALColumn names let result sets that call the id either department_id or dd_id
        /// fill this property. The value is kept in internal_id, and null reads as 0.
        /// </summary>
        [DataMemberAttribute]
        [DALColumn("department_id")]
        [DALColumn("dd_id")]
        public int department_id
        {
            get { return internal_id == null ? 0 : (int)internal_id; }
            set { internal_id = (int?)value; }
        }

        /// <summary>
        /// Three column aliases feed this one description, so differently shaped queries can all
        /// populate it.
        /// </summary>
        [DataMemberAttribute]
        [DALColumn("department")]
        [DALColumn("short_description")]
        [DALColumn("dd_description")]
        public string department_description
        {
            get { return _departmentDescription; }

            // Every assignment passes through ScrubText, including null values, so the stored text
            // is the scrubbed form rather than the raw input.
            set { _departmentDescription = StringUtility.ScrubText(value); }
        }

        [DataMemberAttribute]
        public string level_description
        {
            get { return _levelDescription; }

            set { _levelDescription = StringUtility.ScrubText(value); }
        }

        [DataMemberAttribute]
        [DALColumn("level_num")]
        public int LevelNum
        {
            get { return _levelNum; }
            set { _levelNum = value; }
        }
        [DataMemberAttribute]
        [DALColumn("level_sort")]
        public int LevelSort
        {
            get { return _levelSort; }
            set { _levelSort = value; }
        }
        [DataMemberAttribute]
        [DALColumn("academic_ind")]
        public bool AcademicInd
        {
            get { return _academicInd; }
            set { _academicInd = value; }
        }

        [DataMemberAttribute]
        [DALColumn("dept_sort")]
        public int DeptSort
        {
            get { return _deptSort; }
            set { _deptSort = value; }
        }

        /// <summary>
        /// Carries no DataMember attribute, so it is left out of the data contract. It is set by
        /// DepartmentGetListFsdPC when that method builds its own level list.
        /// </summary>
        public List<SchoolLevel> SchoolLevels { get { return _schoolLevels; } set { _schoolLevels = value; } }

        #endregion Constructor, Class Variables, and Properties

        #region Methods

        /// <summary>
        /// Each returned department gets the caller's schoolId, because the filled rows do not
        /// carry it.
        /// </summary>
        public static List<Department> DepartmentUserGetList(Int32 schoolId, Int32 loggedInUserId, Int32 userId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "DepartmentUserGetList", cEnum.ActionType.Read);
            List<Department> returnVal = FillList<Department>(DbProviderFactory.GetDbProvider(schoolId).DepartmentUserGetList(loggedInUserId, userId));
            foreach (Department d in returnVal)
            { d.school_id = schoolId; }
            return returnVal;
        }

        /// <summary>
        /// Unlike DepartmentUserGetList, this method does not stamp school_id on the returned
        /// items.
        /// </summary>
        public static List<Department> DepartmentGetList(int schoolId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "DepartmentGetList", cEnum.ActionType.Read);
            List<Department> returnVal = FillList<Department>(DbProviderFactory.GetDbProvider(schoolId).DepartmentGetList(loggedInUserId));
            return returnVal;
        }

        /// <summary>
        /// The 'as' cast yields the list only when T is a type that List&lt;Department&gt; converts
        /// to. For example, T = List&lt;Department&gt; or IList&lt;Department&gt; works, while T =
        /// Department[] gives null.
        /// </summary>
        public static T DepartmentGetList<T>(int schoolId, int loggedInUserId) where T : class, IEnumerable<Department>
        {
            return DepartmentGetList(schoolId, loggedInUserId) as T;
        }

        /// <summary>
        /// A null deptType becomes 0. With no csv, every level from SchoolLevelGet(schoolId, 0) is
        /// stored in SchoolLevels and joined with a trailing comma: levels 1, 2 and 3 give
        /// "1,2,3,". A null level_num would throw at .Value. A supplied csv is passed unchanged,
        /// and SchoolLevels is left as it was.
        /// </summary>
        public List<Department> DepartmentGetListFsdPC(int schoolId, int? deptType, string levelNumsCsv)
        {
            if (!deptType.HasValue) { deptType = 0; }
            StringBuilder levelNumsSb = new StringBuilder();
            if (String.IsNullOrEmpty(levelNumsCsv))
            {
                SchoolLevels = sellaRel.nSchoolInfo.SchoolLevel.SchoolLevelGet(schoolId, 0);
                foreach (SchoolLevel item in SchoolLevels)
                {
                    levelNumsSb.Append(item.level_num.Value.ToString()).Append(",");
                }
            }
            else
            {
                levelNumsSb.Append(levelNumsCsv);
            }
            List<Department> returnVal = FillList<Department>(DbProviderFactory.GetDbProvider(schoolId).DepartmentGetListFsdPC(deptType.Value, levelNumsSb.ToString()));
            return returnVal;
        }

        #endregion Methods
    }
}
