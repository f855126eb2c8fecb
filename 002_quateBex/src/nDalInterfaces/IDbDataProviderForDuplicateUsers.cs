using quateBex.nBusObjInterfaces.nUserManagement;
using System.Data;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// All data provider methods for the schema 'DuplicateUser'
    /// </summary>
    public interface IDbDataProviderForDuplicateUsers
    {
        /// <summary>
        /// Get a list of Potential Duplicate User Groups
        /// </summary>
        /// <returns></returns>
        IDataReader DuplicateUsersGet();

        /// <summary>
        /// Gets all potential duplicate user details that belong to the duplicateGroup if one was passed or all duplicate user detail information
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="dupGroup"></param>
        /// <returns></returns>
        IDataReader PotentialDuplicateUserDetailGet(int userId, int loggedInUserId, int? dupGroup);

        /// <summary>
        /// Merges the two Potential Duplicate Users
        /// </summary>
        /// <param name="lastModifyUserId"></param>
        /// <param name="removeUserId"></param>
        /// <param name="KeepUser"></param>
        void DuplicateUserManage(int lastModifyUserId, int removeUserId, IPotentialDuplicateUserDetail KeepUser);

        void DuplicateUserManage(int lastModifyUserId, int userId1, int userId2);
    }
}
