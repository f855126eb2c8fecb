/*
 * Returns the date a school should treat as "now": a testing date stored for the school, or the
 * real current time. The value read from the provider is cached per school under the key
 * ServerDate_ followed by the id, so later calls skip the database. A missing testing date is
 * cached as the 1/1/1900 value, which is then swapped for DateTime.Now on every call, so the
 * current time itself is never cached.
 */
#region Namespaces
using System;
using System.Data;
using quateBex;
using quateBex.nDalInterfaces;
using clCache;
using clEnum;
#endregion

namespace sellaRel.nSchoolInfo
{

    public class SchoolServerDate
    {
        [DALColumn("testing_datetime")]
        public DateTime ServerTestDate { get; set; }

        /// <summary>
        /// Returns the school's server test date, or the current time if none is set
        /// </summary>
        /// <returns></returns>
        public static DateTime SchoolServerDateGet(int schoolId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "SchoolServerDateGet", cEnum.ActionType.BllFetch);

            DateTime? defaultDate = new DateTime?();

            string keyStr = "ServerDate_" + schoolId.ToString();
            CacheManager cacheManager = new CacheManager();
            if (cacheManager.Contains(keyStr))
            {
                defaultDate = new DateTime?(cacheManager.Get<DateTime>(keyStr));
            }
            if (!defaultDate.HasValue)
            {
                using (IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).SchoolServerDateGet(schoolId))
                {
                    // Each row read overwrites defaultDate and the cache entry, so the last row
                    // wins; with no rows nothing is cached and the next call queries again.
                    while (reader.Read())
                    {
                        if (reader["testing_datetime"] != DBNull.Value)
                        {
                            defaultDate = Convert.ToDateTime(reader["testing_datetime"]);
                        }
                        else
                        {
                            defaultDate = Convert.ToDateTime("1/1/1900");
                        }
                        cacheManager.Insert(keyStr, defaultDate);
                    }
                }
            }

            // Both sides of the comparison are parsed the same way, so the check matches whatever
            // the sentinel string parses to; a stored testing date equal to that value also falls
            // back to the current time.
            if (!defaultDate.HasValue || defaultDate.Value == Convert.ToDateTime("1/1/1900"))
            {
                defaultDate = DateTime.Now;
            }
            return defaultDate.Value;
        }
    }
}
