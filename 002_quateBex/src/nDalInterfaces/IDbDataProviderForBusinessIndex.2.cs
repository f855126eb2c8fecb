#region Namespace/USING directives
using System;
using System.Data;
using System.Data.SqlClient;
using clEnum.cEnum;
#endregion
namespace quateBex.nDalInterfaces {
	public interface IDbDataProviderForBusinessIndex {

        #region BusinessListing

        IDataReader BusinessIndexItemsViewPC(int groupId, bool? bySubCategory, int? loggedInUserId);

        /// <summary>
        /// Gets Business Index Category List depending on their Security Level; also calls Business Index Category Search.
        /// </summary>
        /// <param name="loggedInUserId">The user's Id.</param>
        /// <param name="search">Can be a search string or an empty string.</param>
        /// <param name="rowsPerPage">If there are rows per page.</param>
        /// <param name="pageNumber">If there is a start page.</param>
        /// <returns>Business Index Category DataReader.</returns>
        IDataReader BusinessIndexCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);

        #endregion
	}
}
