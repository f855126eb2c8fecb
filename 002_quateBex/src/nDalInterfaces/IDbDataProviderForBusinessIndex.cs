/*
 * Declares two business-index reads. bySubCategory, loggedInUserId and the paging arguments are
 * nullable.
 */
using System.Data;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForBusinessIndex
    {
        IDataReader BusinessIndexItemsViewPC(int groupId, bool? bySubCategory, int? loggedInUserId);

        IDataReader BusinessIndexCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);
    }
}
