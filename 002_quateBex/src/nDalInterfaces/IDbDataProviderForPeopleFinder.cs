/*
 * Declares reads of role, group and task lists for a finder type and of the user's saved
 * selection, and a save of that selection that returns an int.
 */
using System.Data;

using quateBex.nBusObjInterfaces.nPeopleFinder;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForPeopleFinder
    {

        DataSet RoleGroupTaskListGet(int finderTypeId, int loggedInUserId);
        IDataReader UserSelectionGet(int pfTypeId, int loggedInUserId);
        int UserSelectionSave(IUserSelection selection);
    }
}
