/*
 * Loads a staff member's employment record and builds the XML used to change it. GetEmployeeInfo
 * reads one multi-result-set reader in a fixed order. First comes a header row with the user id
 * and four dates, then school levels, roles, departments, grade levels and sports, each filling a
 * list of id-only objects. GenerateEmploymentXML goes the other way: it writes the appointment
 * date change plus the level, department, grade and role ids into one employeechange string, with
 * SerializeDetailsToXML producing each detail block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using sellaRel.nObsolete;
using sellaRel.nSchoolInfo;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nUserManagement
{
    public class EmploymentInfo
    {
        private int _userId;
        private DateTime _dateEffective;
        private DateTime _dateAppointed;
        private DateTime _dateDeparted;
        private DateTime _datePending;
        
        /// <summary>
        /// The lists start empty rather than null, so a record loaded with no header row still
        /// exposes five empty lists.
        /// </summary>
        private List<SchoolLevel> _schoolLevels = new List<SchoolLevel>();
        private List<Role> _roles = new List<Role>();
        private List<Department> _departments = new List<Department>();
        private List<GradeLevel> _gradeLevels = new List<GradeLevel>();
        private List<Sport> _sports = new List<Sport>();
        
        
        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        public DateTime DateEffective
        {
            get { return _dateEffective; }
            set { _dateEffective = value; }
        }

        public DateTime DateAppointed
        {
            get { return _dateAppointed; }
            set { _dateAppointed = value; }
        }

        public DateTime DateDeparted
        {
            get { return _dateDeparted; }
            set { _dateDeparted = value; }
        }

        public DateTime DatePending
        {
            get { return _datePending; }
            set { _datePending = value; }
        }

        public List<SchoolLevel> SchoolLevels
        {
          get { return _schoolLevels; }
          set { _schoolLevels = value; }
        }

        public List<Role> Roles
        {
          get { return _roles; }
          set { _roles = value; }
        }

        public List<Department> Departments
        {
          get { return _departments; }
          set { _departments = value; }
        }

        public List<GradeLevel> GradeLevels
        {
          get { return _gradeLevels; }
          set { _gradeLevels = value; }
        }

        public List<Sport> Sports
        {
          get { return _sports; }
          set { _sports = value; }
        }

      #region DB Functions

      /// <summary>
      /// If the first result set has no row, every later set is skipped. The caller then gets a
      /// default object: UserId 0, every date DateTime.MinValue, every list empty.
      /// </summary>
      public static EmploymentInfo GetEmployeeInfo(int schoolId, int loggedInUserId, int userId)
      {
        using(IDataReader dr = ((IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId)).EmployeeInfoGetByUserId(loggedInUserId, userId)) {

        EmploymentInfo empinfo = new EmploymentInfo();

        if(dr.Read() && dr["user_id"] != null) {
          empinfo.UserId = Convert.ToInt32(dr["user_id"]);
          // A NULL date becomes new DateTime(), which equals DateTime.MinValue, the same value
          // GenerateEmploymentXML checks for on its previous date.
          empinfo.DateEffective = (dr["effective_date"] == DBNull.Value) ? new DateTime() : Convert.ToDateTime(dr["effective_date"]);
          empinfo.DateAppointed = (dr["date_appointed"] == DBNull.Value) ? new DateTime() : Convert.ToDateTime(dr["date_appointed"]);
          empinfo.DateDeparted = (dr["date_departed"] == DBNull.Value) ? new DateTime() : Convert.ToDateTime(dr["date_departed"]);
          empinfo.DatePending = (dr["date_pending"] == DBNull.Value) ? new DateTime() : Convert.ToDateTime(dr["date_pending"]);

          // NextResult must be called before each block and in this order; reading the sets in
          // another order would put ids into the wrong lists.
          dr.NextResult();
          while(dr.Read()) {
            SchoolLevel s = new SchoolLevel {level_num = Convert.ToInt32(dr["level_num"])};
            empinfo.SchoolLevels.Add(s);
          }

          dr.NextResult();
          while(dr.Read()) {
            Role r = new Role {role_id = Convert.ToInt32(dr["role_id"])};
            empinfo.Roles.Add(r);
          }

          dr.NextResult();
          while(dr.Read()) {
            Department d = new Department {department_id = Convert.ToInt32(dr["department_id"])};
            empinfo.Departments.Add(d);
          }

          dr.NextResult();
          while(dr.Read()) {
            GradeLevel g = new GradeLevel {grade_id = Convert.ToInt32(dr["grade_id"])};
            empinfo.GradeLevels.Add(g);
          }

          dr.NextResult();
          while(dr.Read()) {
            Sport s = new Sport {sport_id = Convert.ToInt32(dr["sport_id"])};
            empinfo.Sports.Add(s);
          }
        }

        return empinfo;
        }
      }

      /// <summary>
      /// Example: level_list [3], a previous date of MinValue and the other lists null. The output
      /// is &lt;employeechange&gt;&lt;dates&gt;&lt;da a="..." b="..." rmv="0"
      /// /&gt;&lt;/dates&gt;&lt;details&gt;&lt;detail name="L" id="3" b="0" a="1"
      /// /&gt;&lt;/details&gt;&lt;/employeechange&gt;. Here a is date_appointed and b is the 1900
      /// substitute.
      /// </summary>
      public static string GenerateEmploymentXML(List<int> level_list, DateTime date_appointed, DateTime previous_date_appointed, List<int> dept_list, List<int> grade_list, List<int> role_list)
      {
        StringBuilder sb = new StringBuilder();
        // A MinValue previous date is replaced by the value parsed from "1/1/1900" before both the
        // comparison and the output.
        if(previous_date_appointed == DateTime.MinValue) {
          previous_date_appointed = DateTime.Parse("1/1/1900");
        }

        sb.Append("<employeechange>");

        //Append Date
        if(date_appointed != previous_date_appointed) {
          // A date element is written only when the two dates differ, and equal dates give an
          // empty dates element. The "s" format renders the sortable yyyy-MM-ddTHH:mm:ss form.
          sb.AppendFormat("<dates><da a=\"{0}\" b=\"{1}\" rmv=\"0\" /></dates>", date_appointed.ToString("s"), previous_date_appointed.ToString("s"));
        }
        else {
          sb.Append("<dates />");
        }

        // Detail blocks are concatenated in the fixed order L, D, G, R; a null or empty list
        // contributes nothing.
        sb.Append("<details>");
        sb.Append(SerializeDetailsToXML(level_list, "L"));
        sb.Append(SerializeDetailsToXML(dept_list, "D"));
        sb.Append(SerializeDetailsToXML(grade_list, "G"));
        sb.Append(SerializeDetailsToXML(role_list, "R"));
        sb.Append("</details>");

        sb.Append("</employeechange>");

        return sb.ToString();
      }

      #endregion

      #region Private/Protected Functions

      /// <summary>
      /// Returns an empty string for null or empty input. Each id becomes one detail element whose
      /// name is paramType, with b fixed at 0 and a at 1. Any id of zero or less throws a
      /// cBLException naming the type letter. For example, [4, 0] with "D" throws on the 0, so the
      /// build stops and no partial XML is returned.
      /// </summary>
      protected static string SerializeDetailsToXML(List<int> lst, string paramType)
      {
        StringBuilder sb = new StringBuilder();
        if(lst != null) {
          foreach(int i in lst) {
            if(i <= 0) {
              throw new sellaRel.nBlExceptions.cBLException("detail ID must be greater than zero for name=" + paramType);
            }
            int aVal = 1;
            sb.AppendFormat("<detail name=\"{0}\" id=\"{1}\" b=\"0\" a=\"{2}\" />", paramType, i, aVal);
          }
        }
        return sb.ToString();
      }

      #endregion
    }
}
