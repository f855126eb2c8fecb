using quateBex.nBusObjInterfaces.nContent;
using System;
using System.Data;
using clEnum;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForNewsComment
    {

        #region Management
        /// <summary>
        /// Gets list of comments for all item in category and item
        /// </summary>
        /// <param name="categoryId">id of category</param>
        /// <param name="sortOrder">0 - Most Recent, 1 - Oldest,3 - Most Liked</param>
        /// <returns></returns>
        System.Data.IDataReader NewsCommentListAll(int loggedInUserId, int categoryId, int sortOrder);

        void NewsCommentSave(INewsComment comment);

        IDataReader NewsCommentApprovalSearch(int contextLabelId, int contextValue, int approved, DateTime fromDate, DateTime toDate);
        void NewsCommentApprovalSave(string approvalXML);
        #endregion
    }
}
