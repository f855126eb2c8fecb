/*
 * Declares the lookup of users to impersonate, within one role or across all roles, and the
 * logging of each impersonation.
 */
using System.Data;

namespace quateBex.nDalInterfaces {
    public interface IDbDataProviderForImpersonate {
        IDataReader ImpersonateGetList(string searchType, string searchValue, int roleId);
        IDataReader ImpersonateGetListAllRole(string searchType, string searchValue);
        void LogImpersonate(int userid, int impUserId);
    }
}
