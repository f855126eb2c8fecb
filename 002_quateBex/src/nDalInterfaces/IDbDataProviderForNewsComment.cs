/*
 * Declares comment listing, saving and moderation: the approval search filters by context,
 * approval state and a date range, and approval decisions go back in bulk as one XML string.
 */
using System;
using System.Data;

using quateBex.nBusObjInterfaces.nContent;
using clEnum;

namespace quateBex.nDalInterfaces
{
    public interface  IDbDataProviderForNewsComment
    {
        IDataReader  NewsCommentListAll(int loggedInUserId, int categoryId, int sortOrder);

        void NewsCommentSave(INewsComment comment);

        IDataReader NewsCommentApprovalSearch(int contextLabelId, int contextValue, int approved, DateTime fromDate, DateTime toDate);

        void NewsCommentApprovalSave(string approvalXML);
    }
}
