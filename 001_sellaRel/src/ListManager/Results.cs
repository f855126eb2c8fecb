/*
 * Runs a saved list for a user and returns the first table of its results. The saved list's
 * details decide which kind it is. Advanced lists are run by the provider from their id. Basic
 * lists come back as stored query text, which is extended with ordering and query hints and then
 * run. Every path returns null when there is no table to give back.
 */
using System;
using System.Data;
using System.Text;
using quateBex.nDalInterfaces;
using sellaRel.nBlExceptions;

namespace sellaRel.ListManager
{
    public class Results
    {
        public static DataTable ResultsGet(int schoolId, int loggedInUserId, int savedListId)
        {
            DataTable dt = null;

            using (IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).ListDetailsGet(loggedInUserId, savedListId))
            {
                // A null reader is treated as a refusal and raised as an authorization error.
                if (rdr == null)
                    throw new cBLException("User is not authorized for this operation.", ExceptionCode.Authorization);

                if (!rdr.Read())
                    return null;

                // Only the first row's list_type is read: 0 runs the basic path, 1 the advanced
                // path, and any other value returns null.
                switch ((SavedListType)rdr["list_type"])
                {
                    case SavedListType.Advanced:
                        dt = ExecuteAdvancedList(schoolId, loggedInUserId, savedListId);
                        break;
                    case SavedListType.Basic:
                        dt = ExecuteBasicList(schoolId, loggedInUserId, savedListId);
                        break;
                    default:
                        break;
                }
                return dt;
            }
        }

        protected static DataTable ExecuteAdvancedList(int schoolId, int loggedInUserId, int savedListId)
        {
            // The third argument is always 0 from here.
            using (DataSet ds = DbProviderFactory.GetDbProvider(schoolId).AdvancedListRun(loggedInUserId, savedListId, 0))
            {
                if (ds.Tables.Count > 0)
                    return ds.Tables[0];
                else
                    return null;
            }
        }

        protected static DataTable ExecuteBasicList(int schoolId, int loggedInUserId, int savedListId)
        {
            using (IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).BasicListSqlGet(loggedInUserId, savedListId))
            {
                if (rdr == null)
                {
                    return null;
                }

                if (!rdr.Read())
                    return null;
                StringBuilder sb = new StringBuilder();
                // A stored text containing [Last Name] gets " order by [Last Name] " and then the
                // option clause; text without that column gets only the option clause. T-SQL
                // requires OPTION to come last, so the ordering is appended first.
                sb.Append(rdr["saved_complete"].ToString());

                // Empty stored text returns null without running anything.
                if (sb.Length > 0)
                {
                    if (sb.ToString().Contains("[Last Name]"))
                    {
                        sb.Append(" order by [Last Name] ");
                    }
                    sb.Append(" option (FORCE ORDER, RECOMPILE)");
                    using (DataSet ds = DbProviderFactory.GetDbProvider(schoolId).BasicListRun(sb.ToString()))
                    {
                        if (ds.Tables.Count > 0)
                            return ds.Tables[0];
                        else
                            return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        private enum SavedListType
        {
            Basic = 0,
            Advanced = 1
        }
    }
}
