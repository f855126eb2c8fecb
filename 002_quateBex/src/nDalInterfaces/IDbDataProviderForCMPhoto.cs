/*
 * Declares photo-category and album calls. PhotoItemAdd takes album fields plus group and photo
 * XML strings and returns a DataSet, and the category save returns an int.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nMedia;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForCMPhoto
    {
        IDataReader PhotoCategoryGet(int loggedInUserId, int? categoryId, string search, int? rowsPerPage, int? pageNumber);
        IDataReader AlbumGetList(int loggedInUserId, int groupId, int albumId);
        IDataReader AlbumLogView(int albumId);
        DataSet PhotoItemAdd(int loggedInUserId, int albumId, string albumTitle, string albumDescription, System.DateTime publishDate, System.DateTime purgeDate, string groupXML, string photoXML);
        IDataReader PhotoCategoryDetail(int loggedInUserId, int categoryId);
        int PhotoCategorySave(int loggedInUserId, int categoryId, IPhotoCategory category);
        /// <summary>
        /// Delete takes a contentId as well as the category id and returns a reader that the caller
        /// must close.
        /// </summary>
        IDataReader PhotoCategoryDelete(int loggedInUserId, int categoryId, int contentId);
    }
}
