/*
 * Provides the duplicate-user calls: a list of duplicates, a detail read for one user with an
 * optional dupGroup, and a manage call that takes two user ids.
 */
using System.Data;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForDuplicateUsers
    {
        #region DuplicateUsers
        IDataReader DuplicateUsersGet();

        IDataReader PotentialDuplicateUserDetailGet(int userId, int loggedInUserId, int? dupGroup);

        void DuplicateUserManage(int lastModifyUserId, int userId1, int userId2);
        #endregion
    }
}
