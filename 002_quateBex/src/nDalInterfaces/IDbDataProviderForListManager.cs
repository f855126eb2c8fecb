/*
 * Declares reads of saved list details and two ways to run a list: by saved list id, or from text
 * the caller supplies.
 */
using System.Data;

namespace quateBex.nDalInterfaces {
    public interface IDbDataProviderForListManager {
        IDataReader ListDetailsGet(int userID, int savedListID);
        DataSet AdvancedListRun(int userID, int savedListID, int numberOfRows);
        IDataReader BasicListSqlGet(int userID, int savedListID);
        DataSet BasicListRun(string listSql);
    }
}
