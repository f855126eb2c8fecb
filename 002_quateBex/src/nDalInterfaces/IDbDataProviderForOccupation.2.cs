using System.Data;
using quateBex.nBusObjInterfaces.nUserManagement;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForOccupation
    {
        /// <summary>
        /// Gets the occupations.
        /// </summary>
        /// <returns>a IDataReader</returns>
        System.Data.IDataReader OccupationGet(int? userId, int? businessId);

        /// <summary>
        /// Returns Occupation data for P2 Generics. This will ensure that we return OccupationTypeLink values for the user.
        /// </summary>
        /// <param name="userId">User Id</param>
        /// <returns>IDataReader</returns>
        System.Data.IDataReader OccupationPlusTypeGetByUser(int userId);

        /// <summary>
        /// Adds a occupation
        /// </summary>
        /// <param name="modifyUserId"></param>
        /// <param name="sObj"></param>
        /// <returns>occupation data id</returns>
        int OccupationAddCurrent(int modifyUserId, IOccupation sObj);
        /// <summary>
        /// Updates a occupation
        /// </summary>
        /// <param name="modifyUserId"></param>
        /// <param name="sObj"></param>
        int OccupationUpdate(int modifyUserId, IOccupation sObj, string[] propertiesToUpdate);
        /// <summary>
        /// Deletes a current occupation
        /// </summary>
        /// <param name="modifyUserId"></param>
        /// <param name="userId"></param>
        /// <param name="businessId"></param>
        /// <param name="current"></param>
        void OccupationDeleteCurrent(int modifyUserId, int userId, int businessId, bool current);
    }
}
