/*
 * Lists, reads, saves and deletes video categories, with optional paging. Every call takes the
 * logged-in user's id.
 */
using System.Data;

using quateBex.nBusObjInterfaces.nContent;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForVideo
    {
        // Video Category
        IDataReader VideoCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);
        IDataReader VideoCategoryDetail(int loggedInUserId, int categoryId);
        /// <summary>
        /// categoryId is passed alongside the IVideoCategory object.
        /// </summary>
        int VideoCategorySave(int loggedInUserId, int categoryId, IVideoCategory category);
        /// <summary>
        /// Delete returns an open reader, which the caller must read and dispose.
        /// </summary>
        IDataReader VideoCategoryDelete(int loggedInUserId, int categoryId);
    }
}
