/*
 * Represents a school level read from a school's database and exposed through a data contract as
 * Name, Abbreviation, Id and DaysRemaining. The static methods fill lists through cCBO.FillList
 * from the school-info provider and can then narrow them, either by a comma-separated list of
 * level numbers or by the levels a staff member belongs to, read from a second result set.
 * SchoolLevelGet and SchoolLevelGetFsdPC log only for positive user ids, SchoolLevelGetByUserId
 * always logs, and SchoolLevelDaysGet does not log.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using System.Runtime.Serialization;

namespace sellaRel.nSchoolInfo
{
    [DataContract(Namespace = "")]
    [Serializable()]
    public class SchoolLevel
    {
        #region Fields

        private string _level_description;
        private int? _level_num;
        private string _level_name;


        #endregion

        #region Properties


        /// <summary>
        /// Both level_name and level_description list dd_description as a column.
        /// </summary>
        [quateBex.DALColumn("dd_description")]
        [DataMember(Name = "Name")]
        public string level_name
        {
            get { return _level_name; }
            set { _level_name = value; }
        }

        /// <summary>
        /// level_description
        /// </summary>
        [DataMember(Name = "Abbreviation")]
        //Selection only properties
        [quateBex.DALColumn("level_description")]
        //Both types
        [quateBex.DALColumn("dd_description")]
        public string level_description
        {
            get { return _level_description; }
            set { _level_description = value; }
        }
        
        /// <summary>
        /// Nullable; SchoolLevelGetByUserId reads .Value, which throws InvalidOperationException
        /// when the value is null.
        /// </summary>
        [quateBex.DALColumn("level_num")]
        [DataMember(Name = "Id")]
        [quateBex.DALColumn("dd_id")]
        public int? level_num
        {
            get { return _level_num; }
            set { _level_num = value; }
        }

        [quateBex.DALColumn("days_remaining")]
        [DataMember(Name = "DaysRemaining")]
        public int DaysRemaining { get; set; }

        #endregion

        /// <summary>
        /// Returns a collection of SchoolLevel objects 
        /// </summary>
        /// <param name="SchoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        public static List<SchoolLevel> SchoolLevelGet(int schoolId, int loggedInUserId)
        {
            // Only positive user ids are logged, but the id is passed to SchoolLevelGetList either
            // way.
            if (loggedInUserId > 0)
            {
			    quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "SchoolLevelGet", clEnum.cEnum.ActionType.cRead);
            }

            quateBex.nDalInterfaces.IDbDataProviderForSchoolInfo db = (quateBex.nDalInterfaces.IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId);
            List<SchoolLevel> sldList = cCBO.FillList<SchoolLevel>(db.SchoolLevelGetList(loggedInUserId));

            return sldList;
        }

        public static List<SchoolLevel> SchoolLevelGetFsdPC(int schoolId, string schoolLevelNumsCsv, int loggedInUserId)
        {
            if (loggedInUserId > 0)
            {
                quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "SchoolLevelGetFsdPC", clEnum.cEnum.ActionType.cRead);
            }

            quateBex.nDalInterfaces.IDbDataProviderForSchoolInfo db = (quateBex.nDalInterfaces.IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId);
            // A null or empty CSV returns this full list unfiltered.
            List<SchoolLevel> result = cCBO.FillList<SchoolLevel>(db.SchoolLevelGetList(loggedInUserId));

            // now we keep only the levels we are interested in...
            if (!string.IsNullOrEmpty(schoolLevelNumsCsv))
            {
                // Entries are compared as strings without trimming, so "1,3" keeps levels 1 and 3
                // but "1, 3" keeps only 1. A level with a null number becomes "" and matches only
                // an empty entry, as in "1,,3".
                string[] inClause = schoolLevelNumsCsv.Split(new char[] { ',' });
                result = result.Where(x => inClause.Contains(x.level_num.ToString())).ToList();
            }

            return result;
        }

        public static T SchoolLevelGet<T>(int schoolId, int loggedInUserId) where T : class, IEnumerable<SchoolLevel>
        {
            // The cast uses as, so T must be a type List<SchoolLevel> converts to, such as
            // IEnumerable<SchoolLevel>; any other T, for example SchoolLevel[], yields null
            // instead of an exception.
            return (object)SchoolLevelGet(schoolId, loggedInUserId) as T;
        }

        public static List<SchoolLevel> SchoolLevelGetByUserId(int schoolId, int loggedInUserId, int whUserId)
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "SchoolLevelGetByUserId", clEnum.cEnum.ActionType.cRead);

            List<int> levels = new List<int>();

            // get the levels the wh_user_id in question belongs to, we have to step through a recordset to filter for the levels that staff member is in
            quateBex.nDalInterfaces.IDbDataProviderForSchoolInfo db = (quateBex.nDalInterfaces.IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId);


            // The first result set is skipped; only the second, which holds the staff member's
            // level_num values, is read.
            using (IDataReader rdr = db.EmployeeInfoGetByUserId(loggedInUserId, whUserId))
            {
                // second result set contains what we want
                rdr.NextResult();

                while (rdr.Read())
                {
                    levels.Add(Convert.ToInt32(rdr["level_num"]));
                }
            }

            // ok, now I have the levels, I step through the types' objects to find a match for the types found for the user_id in qx
            List<SchoolLevel> sldList = new List<SchoolLevel>();

            // Filters the full list down to the staff member's levels, keeping the full list's
            // order; this nested call logs a second time for positive user ids.
            foreach (SchoolLevel s in SchoolLevelGet(schoolId, loggedInUserId))
            {
                if (levels.Contains(s.level_num.Value))
                {
                    sldList.Add(s);
                }
            }

            return sldList;
        }

        public static List<SchoolLevel> SchoolLevelDaysGet(int schoolId, int facultyId)
        {
            quateBex.nDalInterfaces.IDbDataProviderForSchoolInfo db = (quateBex.nDalInterfaces.IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId);

            // Passes cNull.NullDatetime as the date argument; DaysRemaining is the property mapped
            // to the days_remaining column.
            return cCBO.FillList<SchoolLevel>(db.SchoolLevelDaysGet(schoolId, facultyId, quateBex.cNull.NullDatetime));
        }
       }
}
