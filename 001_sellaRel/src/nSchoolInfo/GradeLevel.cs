/*
 * Loads grade levels from the school's data provider and turns each row into a GradeLevel through
 * cCBO. The static getters log the read, ask the provider for a reader and fill a list.
 * GradeLevelGetByUserId builds on the unfiltered getter and keeps only the grades listed for one
 * staff member. GradeLevelsGetFsdPC builds a comma list of ids before calling a second provider
 * query. The nested ByGradeLevel and ByGradeName classes supply predicates for searching the
 * returned lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using quateBex;
using System.Data;
using System.Data.SqlClient;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using sellaRel.nTools;

using clEnum;
namespace sellaRel.nSchoolInfo
{
    /// <summary>
    /// Grade / Level definition for this user
    /// 
    /// 
    /// 10/28/08 - db changes - GradeLevel values read to this version from the Domain Detail :   2092
    /// 
    ///   2092	Grade Level
    ///   1	Kindergarten    -1
    ///   2	First               1
    ///   3	Second              2
    ///   4	Third               3
    ///   5 fourth              4
    ///   6 fifth               5
    ///   7 sixth               6
    ///   8 seventh             7
    ///   9 eighth              8
    ///   10 ninth              9
    ///   11 tenth              10
    ///   12 eleventh           11
    ///   13 twelveth           12
    /// </summary>
    /// 
    [DataContract(Name = "GradeLevel", Namespace = "")]
    public class GradeLevel : BaseObj, IGradeLevel
    {
        private string _grade_name;
        /// <summary>
        /// Both column names feed the same value, so a result set carrying either entering_grade_id
        /// or dd_id fills grade_id; the value is kept in the inherited internal_id.
        /// </summary>
        [DALColumn("entering_grade_id")] //detail id
        [DALColumn("dd_id")] //detail id
        [DataMember(Name="grade_id")]
        public int? grade_id
        { 
            get { return internal_id;} // !! valid since grade_id should only come from entering_grade_id
            set { internal_id = value; }
        }

        /// <summary>
        /// The name of the Grade / Level (e.g. "Kindergarten")
        /// </summary>
        [DALColumn("dd_description")]
        [DataMember(Name = "grade_name")]
        [DALColumn("entering_grade")]
        public string grade_name
        {
            get { return _grade_name; }
            set
            {
                // Every assignment, including the one made while filling from a reader, goes
                // through StringUtility.ScrubText, so the stored name is the scrubbed form and not
                // the raw column text.
                _grade_name = StringUtility.ScrubText(value);
            }
        }

        private int _grade_level;
        [DataMember(Name = "grade_level")]
        public int grade_level
        {
            get { return _grade_level; }
            set { _grade_level = value; }
        }

        private string _levelDescription;
        [DataMember]
        [DALColumn("DALColumn")]
        public string LevelDescription
        {
            get { return _levelDescription; }
            set { _levelDescription = value; }
        }

        /// <summary>
        /// Gets the GradeLevels based on the provided parameters.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        public static List<GradeLevel> GradeLevelsGet(int schoolId, int loggedInUserId)
        {
            // Logging is skipped for a user id of zero or below; GradeLevelsGetFsdPC relies on
            // this by passing 0.
            if (loggedInUserId > 0)
                cLogger.LogBLAction(schoolId, loggedInUserId, "GradeLevelsGet", cEnum.ActionType.DataRetrieve);
            
            // All three filters are passed as null; the result is null, not an empty list, when
            // the provider returns no reader.
            IDataReader rdr = ((IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId))
                .GradeLevelsGet(null, null, null);
            if (rdr != null)
                return cCBO.FillList<GradeLevel>(rdr);

            return null;
        }

        /// <summary>
        /// Same flow as the two-argument overload, but forwards the three filter values to the
        /// provider unchanged, nulls included.
        /// </summary>
        public static List<GradeLevel> GradeLevelsGet(int schoolId, int loggedInUserId, int? levelNum, int? durationId, bool? admissionInd)
        {
            if (loggedInUserId > 0)
                cLogger.LogBLAction(schoolId, loggedInUserId, "GradeLevelsGet", cEnum.ActionType.DataRetrieve);

            IDataReader rdr = ((IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId))
                .GradeLevelsGet(levelNum, durationId, admissionInd);
            if (rdr != null)
                return cCBO.FillList<GradeLevel>(rdr);

            return null;
        }

        public static T GradeLevelsGet<T>(int schoolId, int loggedInUserId) where T : class, IEnumerable<GradeLevel>
        {
            // The as cast yields null when T is neither List<GradeLevel> nor a type it converts to
            // by reference: T = IEnumerable<GradeLevel> works, T = GradeLevel[] gives null, and so
            // does a null list from the provider.
            return GradeLevelsGet(schoolId, loggedInUserId) as T;
        }


        public static List<GradeLevel> GradeLevelGetByUserId(int schoolId, int loggedInUserId, int whUserId)
        {
            // Unlike GradeLevelsGet, this always logs, even for a user id of zero.
            cLogger.LogBLAction(schoolId, loggedInUserId, "GradeLevelGetByUserId", cEnum.ActionType.DataRetrieve);

            List<int> entryGradeLevels = new List<int>();

            //get user access levels for published role
            using (IDataReader rdrUser = ((IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId))
                .EmployeeInfoGetByUserId(loggedInUserId, whUserId))
            {
                //skip past 1st 4 result sets
                rdrUser.NextResult();
                rdrUser.NextResult();
                rdrUser.NextResult();
                rdrUser.NextResult();

                // Each row of the fifth result set holds one grade_id; the return values of
                // NextResult are ignored, so the code depends on the provider always returning at
                // least five sets.
                while (rdrUser.Read())
                    entryGradeLevels.Add(Convert.ToInt32(rdrUser["grade_id"]));
            }

            List<GradeLevel> returned = new List<GradeLevel>();
            // The filter walks the full grade list rather than the id list, so results keep the
            // grade list's order, and a grade id repeated among the staff member's rows still
            // yields one entry.
            List<GradeLevel> gradeLevels = GradeLevelsGet(schoolId, loggedInUserId);

            foreach (GradeLevel gradeLevel in gradeLevels ?? new List<GradeLevel>())
            {
                if (entryGradeLevels.Contains(gradeLevel.grade_id.Value))
                    returned.Add(gradeLevel);
            }

            return returned;
        }

        public static List<GradeLevel> GradeLevelsGetFsdPC(int schoolId, string gradeIdsCsv)
        {
            StringBuilder sb = new StringBuilder();
            // A null or empty value is replaced by every grade id, each followed by a comma; e.g.
            // grades 1, 2 and 3 give "1,2,3,". Any other value, a single id included, is passed
            // through as given.
            if (string.IsNullOrEmpty(gradeIdsCsv))
            {
                List<GradeLevel> gradeLevels = GradeLevelsGet(schoolId, 0);
                foreach (GradeLevel gradeLevel in gradeLevels ?? new List<GradeLevel>())
                    sb.Append(gradeLevel.grade_id.Value.ToString()).Append(",");
            }
            else
                sb.Append(gradeIdsCsv);

            // The provider receives the comma list built above, with a trailing comma when the
            // list was generated here.
            List<GradeLevel> returned = cCBO.FillList<GradeLevel>(((IDbDataProviderForSchoolInfo)DbProviderFactory.
                GetDbProvider(schoolId)).GradeLevelsGetFsdPC(sb.ToString()));

            return returned;
        }


        #region our own anonymous sort/get class

        /// <summary>
        /// Holds a level value and exposes Match for List.Find or FindAll; the parameterless
        /// constructor leaves the level at 0, so it matches grades whose grade_level is 0.
        /// </summary>
        public class ByGradeLevel
        {
            private int _gl;
            public Predicate<GradeLevel> Match;

            /// <summary>
            /// Anonymous definition of a level test
            /// </summary>
            public ByGradeLevel()
            {
                Match = new Predicate<GradeLevel>(_Match);
            }

            /// <summary>
            /// Anonymous definition of a level match with a sent value
            /// </summary>
            public ByGradeLevel(int level)
            {
                Match = new Predicate<GradeLevel>(_Match);
                _gl = level;
            }

            private bool _Match(GradeLevel gl) { return gl.grade_level == _gl; }
        }

        /// <summary>
        /// Matches grade_name with a case-insensitive ordinal comparison. The parameterless
        /// constructor leaves the name null, so string.Equals returns false for every grade with a
        /// non-null name. A grade whose own name is null cannot be tested, because Equals is called
        /// on that name.
        /// </summary>
        public class ByGradeName
        {
            private string _gl;
            public Predicate<GradeLevel> Match;

            /// <summary>
            /// Anonymous definition of a level test
            /// </summary>
            public ByGradeName()
            {
                Match = new Predicate<GradeLevel>(_Match);
            }

            /// <summary>
            /// Anonymous definition of a level match with a sent value
            /// </summary>
            public ByGradeName(string desc)
            {
                Match = new Predicate<GradeLevel>(_Match);
                _gl = desc;
            }

            private bool _Match(GradeLevel gl) { return gl.grade_name.Equals(_gl, StringComparison.OrdinalIgnoreCase); }
        }

        #endregion
    }
}
