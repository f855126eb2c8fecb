#region Namespace/USING directives
using System;
using System.Data;
using System.Data.SqlClient;
using clEnum.nEnum;
using clEnum.cEnum;

#endregion
namespace quateBex.nDalInterfaces {
	public interface IDbDataProviderForFormContentType {

        #region Form Input

        IDataReader FormFieldsGetPC(int userId, int formId, bool? queryType);
        Int32 FormDataSavePC(int userId, int formId, string xmlData);

        #endregion

        #region Form Content Category

        /// <summary>
        /// Gets Form Content Category List depending on their Security Level; also calls Form Content Category Search.
        /// </summary>
        /// <param name="loggedInUserId">The user's Id.</param>
        /// <param name="search">Can be a search string or an empty string.</param>
        /// <param name="rowsPerPage">If there are rows per page.</param>
        /// <param name="pageNumber">If there is a start page.</param>
        /// <returns>Form Content Category DataReader.</returns>
        IDataReader FormContentCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);
        #endregion
	}
}
