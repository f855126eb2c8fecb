/*
 * Declares filterable-view calls: running a view query with SqlParameter filters, and listing,
 * reading, saving and deleting saved view lists.
 */
using quateBex.nBusObjInterfaces.nFilterableView;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForFilterableViews
    {
        IDataReader GetFilterableViewResults(string query, int? userId, List<SqlParameter> filterParameters);
        /// <summary>
        /// Overload that adds a nullable viewerId; the filter values still arrive as SqlParameter
        /// objects alongside the query text.
        /// </summary>
        IDataReader GetFilterableViewResults(string query, int? userId, int? viewerId, List<SqlParameter> filterParameters);
        IDataReader FilterableViewListList(int loggedInUserId, int listType);
        /// <summary>
        /// item defaults to null, so callers may pass only the id.
        /// </summary>
        IDataReader FilterableViewListGet(int loggedInUserId, int id, IFilterableViewList item = null);
        int FilterableViewListSave(int loggedInUserId, IFilterableViewList item);
        void FilterableViewListDelete(int loggedInUserId, IFilterableViewList item);
    }
}
