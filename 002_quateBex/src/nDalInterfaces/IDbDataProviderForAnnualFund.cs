using System.Data;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForAnnualFund
    {
        IDataReader AnnualFundCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);
        IDataReader AnnualFundItemsViewPC(int groupId);
        
    }
}
