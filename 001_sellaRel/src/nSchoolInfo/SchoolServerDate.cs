/*
 * Returns a school's test date. It uses the cached value when there is one, then the database, and
 * falls back to the current time when neither gives a real date.
 */
using System;
using System.Runtime.Serialization;
using clCache;
using quateBex;

namespace sellaRel.nSchoolInfo
{
    [DataContract]
    public class SchoolServerDate
    {
        [DataMember, DALColumn("testing_datetime")]
        public DateTime ServerTestDate
        {
            get;
            set;
        }
        #region static methods

        public static DateTime SchoolServerDateGet(int schoolId, int loggedInUserId)
        {
            // One key per school, e.g. school 12 uses "ServerDate_12".
            var key = "ServerDate_" + schoolId;

            var rc = new RuntimeCache();
            DateTime? result = null;

            if (rc.Contains(key))
                result = rc.Get<DateTime>(key);

            if (result == null)
            {
                using (var rdr = DbProviderFactory.GetDbProvider(schoolId).SchoolServerDateGet())
                {
                    while (rdr.Read())
                    {
                        if (rdr["testing_datetime"] != DBNull.Value)
                        {
                            result = Convert.ToDateTime(rdr["testing_datetime"]);
                        }
                        else
                        {
                            // A null column is stored as a fixed placeholder date, so it is cached
                            // like a real value and then turned into the current time below.
                            result = Convert.ToDateTime("1/1/1900");
                        }

                        // Each row overwrites result and the cache entry, so the last row wins;
                        // with no rows nothing is cached.
                        rc.Insert(key, result);
                    }
                }
            }

            // The current time replaces a missing or placeholder result on every call and is never
            // cached.
            if (result == null || result == Convert.ToDateTime("1/1/1900"))
                result = System.DateTime.Now;

            return result.Value;
        }
        #endregion
    }
}
