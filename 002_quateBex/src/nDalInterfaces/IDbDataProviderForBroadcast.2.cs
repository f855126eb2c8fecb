/*
 * Covers broadcast data calls: paged lists with an optional status filter, single reads, save and
 * delete by user, queue reads with history, bounce records and a whitelist.
 */
#region Namespace/USING directives
using System;
using System.Data;
using clEnum.cEnum;
using quateBex.nBusObjInterfaces.nBroadcast;
#endregion
namespace quateBex.nDalInterfaces {
	public interface IDbDataProviderForBroadcast {

        #region Broadcast

        IDataReader BroadcastsGet(BroadcastStatusTypes? statusType, Int32? pageNumber);

        IDataReader BroadcastGet(Int32 BroadcastId);

        Int32 BroadcastSave(Int32 loggedInUser, IBroadcast broadcast);

        Int32 BroadcastDelete(Int32 loggedInUser, Int32 broadcastId);

        /// <summary>
        /// BroadcastVoiceInfoGet is declared twice. This overload adds schoolId, and the one
        /// outside the region takes only the broadcast id.
        /// </summary>
        IDataReader BroadcastVoiceInfoGet(Int32 schoolId, Int32 BroadcastId);

        IDataReader BroadcastQueueGet();

        void BroadcastQueueSaveHistory(IBroadcastQueue broadCastQueue);

        /// <summary>
        /// BounceType and BroadcastBounceId are nullable; the queue id is required.
        /// </summary>
        void BroadcastBounceSave(Int32 BroadcastQueueId, Int32? BounceType, string BounceMessage, Int32? BroadcastBounceId);

        IDataReader BroadcastWhitelistGet(Int32? WhitelistId);

        void BroadcastWhitelistSave(IBroadcastWhitelist broadcastWhitelist);


        #endregion

        IDataReader BroadcastVoiceInfoGet(int BroadcastId);
	}
}
