using quateBex.nBusObjInterfaces.nEmergencyBulletin;
using System.Data;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// All of the data provider methods for the schema 'EmergencyBulletin'
    /// </summary>
    public interface IDbDataProviderForEmergencyBulletin
    {
        /// <summary>
        /// Gets a list of EmergencyBulletins
        /// </summary>
        /// <returns></returns>
        IDataReader EmergencyBulletinGet();

        /// <summary>
        /// Saves an EmergencyBulletin
        /// </summary>
        /// <param name="loggedInUser"></param>
        /// <param name="emergencyBulletin"></param>
        /// <returns></returns>
        int EmergencyBulletinSave(int loggedInUser, IEmergencyBulletin emergencyBulletin);

        /// <summary>
        /// Deletes an EmergencyBulletin
        /// </summary>
        /// <param name="loggedInUser"></param>
        /// <param name="emergencyBulletin"></param>
        /// <returns></returns>
        int EmergencyBulletinDelete(int loggedInUser, IEmergencyBulletin emergencyBulletin);

        /// <summary>
        /// Gets active EmergencyBulletins
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        IDataReader EmergencyBulletinActiveView(int userId);

        /// <summary>
        /// Gets active EmergencyBulletins by site
        /// </summary>
        /// <param name="siteId"></param>
        /// <returns></returns>
        IDataReader EmergencyBulletinActiveViewSite(int siteId);

        /// <summary>
        /// Deactivates an EmergencyBulletin
        /// </summary>
        /// <param name="broadcastId"></param>
        /// <param name="userId"></param>
        void EmergencyBulletinDeactivate(int broadcastId, int userId);
    }
}
