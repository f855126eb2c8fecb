/*
 * Declares broadcast list, detail, save and delete calls, queue and bounce handling, and whitelist
 * access. statusType and pageNumber are nullable, as are the bounce fields and WhitelistId, so
 * BroadcastWhitelistGet can be called with null in place of an id.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nBroadcast;
using clEnum;

namespace quateBex.nDalInterfaces
{

    public interface IDbDataProviderForBroadcast
    {
        IDataReader BroadcastsGet(cEnum.BroadcastStatusTypes? statusType, int? pageNumber);
        IDataReader BroadcastGet(int BroadcastId);
        int BroadcastSave(int loggedInUser, IBroadcast broadcast);
        int BroadcastDelete(int loggedInUser, int broadcastId);
        IDataReader BroadcastVoiceInfoGet(int BroadcastId);
        IDataReader BroadcastQueueGet();
        void BroadcastQueueSaveHistory(IBroadcastQueue broadCastQueue);
        void BroadcastBounceSave(int BroadcastQueueId, int? BounceType, string BounceMessage, int? BroadcastBounceId);
        IDataReader BroadcastWhitelistGet(int? WhitelistId);
        void BroadcastWhitelistSave(IBroadcastWhitelist broadcastWhitelist);
    }
}
