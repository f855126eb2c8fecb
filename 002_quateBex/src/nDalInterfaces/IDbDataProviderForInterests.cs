/*
 * Declares the storage calls for interest categories and interests: read, save, delete and sort
 * order.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nInterests;

namespace quateBex.nDalInterfaces {
    public interface IDbDataProviderForInterests {
        /// <summary>
        /// categoryId defaults to null, so callers may omit it and the implementation then receives
        /// null.
        /// </summary>
        DataSet InterestCategoryGet(int? categoryId = null);
        int InterestCategorySave(IInterestCategory category);
        void InterestCategoryDelete(IInterestCategory category);
        int InterestSave(IInterest interest);
        void InterestDelete(IInterest interest);
        void InterestSortSave(string sortXML, int loggedInUserId);
    }
}
