/*
 * Declares occupation reads by user or business, and writes that add, update or delete a user's
 * occupation. The update takes propertiesToUpdate, a string array naming the properties to change.
 */
using quateBex.nBusObjInterfaces.nUserManagement;
using System.Data;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForOccupation
    {
        IDataReader OccupationGet(int? userId, int? businessId);
        IDataReader OccupationPlusTypeGetByUser(int userId);

		int OccupationAddCurrent(int modifyUserId, IOccupation sObj);
		int OccupationUpdate(int modifyUserId, IOccupation sObj, string[] propertiesToUpdate);
		void OccupationDeleteCurrent(int modifyUserId, int userId, int businessId, bool current);
    }
}
