/*
 * Covers photo data calls: a category read with optional id, search and paging, an album list, an
 * add that returns a DataSet, and category detail, save and delete.
 */
#region Namespace/USING directives
using System;
using System.Data;
using System.Data.SqlClient;
using clEnum.nEnum;
using clEnum.cEnum;
using quateBex.nBusObjInterfaces.nMedia;

#endregion
namespace quateBex.nDalInterfaces {
	public interface IDbDataProviderForCMPhoto {

        #region Photo Category

        IDataReader PhotoCategoryGet(int loggedInUserId, int? categoryId, string search, int? rowsPerPage, int? pageNumber);
        IDataReader AlbumGetList(int loggedInUserId, int groupId, int albumId);
        /// <summary>
        /// Album fields go in as separate arguments, while the groups and photos go in as two XML
        /// strings; the result comes back as a DataSet.
        /// </summary>
        DataSet PhotoItemAdd(int loggedInUserId, int albumId, string albumTitle, string albumDescription, DateTime publishDate, DateTime purgeDate, string groupXML, string photoXML);
        IDataReader PhotoCategoryDetail(int loggedInUserId, int categoryId);
        Int32 PhotoCategorySave(int loggedInUserId, int categoryId, IPhotoCategory category);
        /// <summary>
        /// Delete takes a contentId as well as the category id, and returns a reader.
        /// </summary>
        IDataReader PhotoCategoryDelete(int loggedInUserId, int categoryId, int contentId);
        #endregion
	}
}
