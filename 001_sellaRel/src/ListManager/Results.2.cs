/*
 * Runs a saved list for a school and returns its rows as a DataTable. ResultsGet logs the request
 * and reads the list's details to learn whether it is basic or advanced. It then hands off to
 * ExecuteAdvancedList or ExecuteBasicList, each of which asks the school's database provider for a
 * DataSet and returns its first table. The basic path builds its query text from stored SQL before
 * running it. A list, row or table that is not found yields null instead of an exception, but a
 * null details reader is reported as an authorization failure.
 */
using System;
using System.Text;
using System.Data;
using System.Linq;
using quateBex;
using sellaRel.nBlExceptions;
using System.Security;
using sellaRel.clHelpers;
using sellaRel.nSystem;

namespace sellaRel.ListManager
{
	public class Results
	{
		/// <summary>
		/// Values match the list_type column read in ResultsGet; any other value matches no case,
		/// so ResultsGet returns null.
		/// </summary>
		private enum SavedListType : int {Basic = 0, Advanced = 1};
		public static DataTable ResultsGet(int schoolId, int loggedInUserId, int savedListId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "ResultsGet", clEnum.cEnum.ActionType.Select);
            DataTable dt = null;
            using (IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).ListDetailsGet(loggedInUserId, savedListId))
            {
                // A null reader from ListDetailsGet is treated as the user lacking rights to the
                // list, not as a missing list.
                if (dr == null) throw new cBLException("User is not authorized for this operation.");
                // With no details row, null is returned before either list query runs.
                if (!dr.Read()) return dt;
                switch ((SavedListType)dr["list_type"])
                {
                    case SavedListType.Advanced:
                        dt = ExecuteAdvancedList(schoolId, loggedInUserId, savedListId);
                        break;
                    case SavedListType.Basic:
                        dt = ExecuteBasicList(schoolId, loggedInUserId, savedListId);
                        break;
                }
                return dt;
            }
		}

        protected static DataTable ExecuteAdvancedList(int schoolId, int loggedInUserId, int savedListId)
        {           
            using (DataSet ds = DbProviderFactory.GetDbProvider(schoolId).AdvancedListRun(loggedInUserId, savedListId, 0))
            {
                if (ds.Tables.Count > 0)
                {
                    return ds.Tables[0];
                }           
            }
            return null;
        }

        protected static DataTable ExecuteBasicList(int schoolId, int loggedInUserId, int savedListId)
        {
            using (IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).BasicListSqlGet(loggedInUserId, savedListId))
            {
                if (dr != null)
                {
                    if (!dr.Read()) return null;
                    // Run the sql
                    StringBuilder sb = new StringBuilder();
                    sb.Append(dr["saved_complete"].ToString());
                    // An empty saved_complete value means there is no stored query, so nothing is
                    // run and null is returned.
                    if (sb.Length > 0)
                    {
                        // The straight sql command needs order by
                        // to sort the result set by last name
                        if (sb.ToString().Contains("[Last Name]"))
                        {
                            // Example: stored text "select [Last Name], [First Name] from ..."
                            // becomes "... order by [Last Name]  option (FORCE ORDER, RECOMPILE)".
                            // The order by has to be added before the option clause, because SQL
                            // Server requires OPTION to end the statement.
                            sb.Append(" order by [Last Name] ");
                        }
                        // Add the option syntax
                        sb.Append(" option (FORCE ORDER, RECOMPILE)");
                        DataSet ds = DbProviderFactory.GetDbProvider(schoolId).BasicListRun(sb.ToString());
                        using (ds)
                        {
                            if (ds.Tables.Count > 0)
                                return ds.Tables[0];
                        }
                    }
                }
            }
            return null;
        }
	}
}
