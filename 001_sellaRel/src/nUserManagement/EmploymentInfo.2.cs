/*
 * Loads an employee's employment dates and assignment ID lists from a multi-result-set reader into
 * an EmploymentInfo object, and builds the employeechange XML string that describes a change to
 * those assignments. GetEmployeeInfo fills the object from the school's data provider.
 * GenerateEmploymentXML takes plain ID lists plus the new and previous appointment dates, and
 * hands each list to SerializeDetailsToXML, which tags every ID with a one-letter list code. The
 * loading path and the XML path share no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using sellaRel.nBlExceptions;
using sellaRel.nObsolete;
using sellaRel.nSchoolInfo;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nUserManagement
{
    /// <summary>
    /// Holds one employee's appointment-related dates and the IDs of the school levels, roles,
    /// departments, grade levels and sports assigned to them.
    /// </summary>
    public class EmploymentInfo
    {
        #region private data members

        private int _userId;
        /// <summary>
        /// Dates that are null in the database are stored as default(DateTime), which equals
        /// DateTime.MinValue, so callers test for MinValue rather than null.
        /// </summary>
        private DateTime _dateEffective;
        private DateTime _dateAppointed;
        private DateTime _dateDeparted;
        private DateTime _datePending;
        /// <summary>
        /// All five lists start empty so GetEmployeeInfo can Add to them directly, and they stay
        /// empty when the reader has no rows for them.
        /// </summary>
        private List<SchoolLevel> _schoolLevels = new List<SchoolLevel>();
        private List<Role> _roles = new List<Role>();
        private List<Department> _departments = new List<Department>();
        private List<GradeLevel> _gradeLevels = new List<GradeLevel>();
        private List<Sport> _sports = new List<Sport>();

        #endregion

        #region properties

        public int UserId
        {
            get => _userId;
            set => _userId = value;
        }

        public DateTime DateEffective
        {
            get => _dateEffective;
            set => _dateEffective = value;
        }

        public DateTime DateAppointed
        {
            get => _dateAppointed;
            set => _dateAppointed = value;
        }

        public DateTime DateDeparted
        {
            get => _dateDeparted;
            set => _dateDeparted = value;
        }

        public DateTime DatePending
        {
            get => _datePending;
            set => _datePending = value;
        }

        public List<SchoolLevel> SchoolLevels
        {
            get => _schoolLevels;
            set => _schoolLevels = value;
        }

        public List<Role> Roles
        {
            get => _roles;
            set => _roles = value;
        }

        public List<Department> Departments
        {
            get => _departments;
            set => _departments = value;
        }

        public List<GradeLevel> GradeLevels
        {
            get => _gradeLevels;
            set => _gradeLevels = value;
        }

        public List<Sport> Sports
        {
            get => _sports;
            set => _sports = value;
        }

        #endregion

        #region public static methods

        /// <summary>
        ///     Retrieves the information related to an employee
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="userId"></param>
        /// <returns>EmploymentInfo</returns>
        public static EmploymentInfo GetEmployeeInfo(int schoolId, int loggedInUserId, int userId)
        {
            // The reader is obtained before the try block and is disposed in the finally, whether
            // loading succeeds or throws.
            IDataReader dr =
                ((IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId)).EmployeeInfoGetByUserId(
                    loggedInUserId, userId);

            try
            {
            EmploymentInfo ei = new EmploymentInfo();

            // With no header row the method returns an object with UserId 0, MinValue dates and
            // empty lists, not null.
            if (dr.Read())
            {
                if (dr["user_id"] != null)
                {
                    // sets the values i.e effective dates out of the record set
                    // and sets in the properties of the employment info object
                    ei.UserId = Convert.ToInt32(dr["user_id"]);
                    ei.DateEffective = dr["effective_date"] == DBNull.Value
                        ? new DateTime()
                        : Convert.ToDateTime(dr["effective_date"]);
                    ei.DateAppointed = dr["date_appointed"] == DBNull.Value
                        ? new DateTime()
                        : Convert.ToDateTime(dr["date_appointed"]);
                    ei.DateDeparted = dr["date_departed"] == DBNull.Value
                        ? new DateTime()
                        : Convert.ToDateTime(dr["date_departed"]);
                    ei.DatePending = dr["date_pending"] == DBNull.Value
                        ? new DateTime()
                        : Convert.ToDateTime(dr["date_pending"]);

                    // The five following result sets are read in the fixed order school levels,
                    // roles, departments, grade levels, sports. The provider must return them in
                    // that order, or IDs land in the wrong list or a column lookup fails.
                    dr.NextResult();
                    while (dr.Read())
                    {
                        // Only the ID column of each row is kept, and the other members of each
                        // new item stay at their defaults.
                        SchoolLevel level = new SchoolLevel { level_num = Convert.ToInt32(dr["level_num"]) };
                        ei.SchoolLevels.Add(level);
                    }

                    dr.NextResult();
                    while (dr.Read())
                    {
                        Role role = new Role { role_id = Convert.ToInt32(dr["role_id"]) };
                        ei.Roles.Add(role);
                    }

                    dr.NextResult();
                    while (dr.Read())
                    {
                        Department dept = new Department { department_id = Convert.ToInt32(dr["department_id"]) };
                        ei.Departments.Add(dept);
                    }

                    dr.NextResult();
                    while (dr.Read())
                    {
                        GradeLevel grade = new GradeLevel { grade_id = Convert.ToInt32(dr["grade_id"]) };
                        ei.GradeLevels.Add(grade);
                    }

                    dr.NextResult();
                    while (dr.Read())
                    {
                        Sport sport = new Sport { sport_id = Convert.ToInt32(dr["sport_id"]) };
                        ei.Sports.Add(sport);
                    }
                }
            }

            // The object is returned from inside the try, so Dispose in the finally still runs
            // after the value is produced.
            return ei;
            }
            finally
            {
                dr.Dispose();
            }
        }

        /// <summary>
        ///     Generates the XML for transaction
        /// </summary>
        /// <param name="level_list"></param>
        /// <param name="date_appointed"></param>
        /// <param name="previous_date_appointed"></param>
        /// <param name="dept_list"></param>
        /// <param name="grade_list"></param>
        /// <param name="role_list"></param>
        /// <returns></returns>
        public static string GenerateEmploymentXML(List<int> level_list,
            DateTime date_appointed, DateTime previous_date_appointed,
            List<int> dept_list, List<int> grade_list, List<int> role_list)
        {
            StringBuilder sb = new StringBuilder();

            // A MinValue previous date, such as one loaded from a null column by GetEmployeeInfo,
            // is replaced by the start of 1900 before it is compared and written.
            if (previous_date_appointed == DateTime.MinValue)
            {
                previous_date_appointed = DateTime.Parse("1/1/1900");
            }

            sb.Append(@"<employeechange>");
            // When the dates differ, one da element is written with a as the new date and b as the
            // previous one, both in the sortable yyyy-MM-ddTHH:mm:ss form. Equal dates give an
            // empty dates element instead.
            if (date_appointed != previous_date_appointed)
            {
                sb.AppendFormat(
                    @"<dates><da a=""{0}"" b=""{1}"" rmv=""0"" /></dates>"
                    , date_appointed.ToString("s"), previous_date_appointed.ToString("s"));
            }
            else
            {
                sb.Append(@"<dates />");
            }

            // Details appear in the fixed order levels L, departments D, grades G, roles R, and
            // the sports list is not part of this XML.
            sb.Append(@"<details>");
            sb.Append(SerializeDetailsToXML(level_list, @"L"));
            sb.Append(SerializeDetailsToXML(dept_list, @"D"));
            sb.Append(SerializeDetailsToXML(grade_list, @"G"));
            sb.Append(SerializeDetailsToXML(role_list, @"R"));
            sb.Append(@"</details>");
            sb.Append(@"</employeechange>");

            return sb.ToString();
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Turns each ID into a self-closing detail element. For example, [3, 7] with code D gives
        /// two elements with name D, ids 3 and 7, b 0 and a 1. A null list yields an empty string.
        /// </summary>
        protected static string SerializeDetailsToXML(List<int> lst, string paramType)
        {
            StringBuilder sb = new StringBuilder();

            if (lst != null)
            {
                foreach (int id in lst)
                {
                    // An ID of zero or less aborts the whole build with a cBLException that names
                    // the list code, so GenerateEmploymentXML returns no partial XML.
                    if (id <= 0)
                    {
                        throw new cBLException("detail ID must be greater than zero for name=" + paramType);
                    }

                    // Every detail is written with a set to 1 and b set to 0.
                    int act = 1;
                    sb.AppendFormat(@"<detail name=""{0}"" id=""{1}"" b=""0"" a=""{2}"" />", paramType, id, act);
                }
            }

            return sb.ToString();
        }

        #endregion

    }
}
