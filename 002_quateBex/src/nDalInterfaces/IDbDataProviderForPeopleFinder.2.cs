using System.Data;
using quateBex.nBusObjInterfaces.nPeopleFinder;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForPeopleFinder
    {
        /// <summary>
        /// Gets the role group tasks.
        /// </summary>
        /// <param name="finderTypeId">The People finder type id.</param>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <returns></returns>
        DataSet RoleGroupTaskListGet(int finderTypeId, int loggedInUserId);

        /// <summary>
        /// Gets the user selection.
        /// </summary>
        /// <param name="pfTypeId">The People finder type id.</param>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <returns></returns>
        IDataReader UserSelectionGet(int pfTypeId, int loggedInUserId);

        /// <summary>
        /// Saves the user selection.
        /// </summary>
        /// <param name="selection">The selection.</param>
        /// <returns></returns>
        int UserSelectionSave(IUserSelection selection);
    }
}
