#region Namespace/USING directives
using System;
using System.Data;
using clEnum.cEnum;
using quateBex.nBusObjInterfaces.nEmergencyBulletin;
#endregion
namespace quateBex.nDalInterfaces {
	public interface IDbDataProviderForEmergencyBulletin {

        #region EmergencyBulletin

        #region HomePage
        IDataReader EmergencyBulletinGet();
        #endregion

        #region EmergencyBulletin_Mgmt

        #region Save EmergencyBulletins
        /// <summary>
        /// Save all Emergency Bulletins
        /// </summary>
        /// <param name="loggedInUser">The logged in user.</param>
        /// <param name="emergencyBulletin">A Emergency Bulletin Interface object.</param>
        /// <returns>0 for success, otherwise failure.</returns>
        Int32 EmergencyBulletinSave(Int32 loggedInUser, IEmergencyBulletin emergencyBulletin);
        #endregion

        #region Delete EmergencyBulletins
        /// <summary>
        /// Delete all Emergency Bulletins
        /// </summary>
        /// <param name="loggedInUser">The logged in user.</param>
        /// <param name="emergencyBulletin">A Emergency Bulletin Interface object.</param>
        /// <returns>0 for success, otherwise failure.</returns>
        Int32 EmergencyBulletinDelete(Int32 loggedInUser, IEmergencyBulletin emergencyBulletin);
        #endregion

        #endregion

        #region My Emergency Notifications
        /// <summary>
        /// Gets the logged in user's active Emergency Notifications.
        /// </summary>
        /// <param name="userId">The user's Id.</param>
        /// <returns>Active Emergency Bulletin DataReader.</returns>
        IDataReader EmergencyBulletinActiveView(Int32 userId);
        #endregion

        #region iCharter View Active Bulletin
        /// <summary>
        /// Gets the any active emergency bulletins for the site
        /// </summary>
        /// <param name="siteId">The cpAccount Id.</param>
        /// <returns>Active Emergency Bulletin DataReader.</returns>
        IDataReader EmergencyBulletinActiveViewSite(Int32 siteId);
        #endregion

        #region EmergencyBulletin_Deactivate

        /// <summary>
        /// Deactivate emergency bulletins
        /// </summary>
        /// <param name="broadcastId">The booadcast Id of the emergency bulletin.</param>
        /// <param name="userId">The user Id.</param>
        void EmergencyBulletinDeactivate(Int32 broadcastId, Int32 userId);

        #endregion

        #endregion
	}
}
