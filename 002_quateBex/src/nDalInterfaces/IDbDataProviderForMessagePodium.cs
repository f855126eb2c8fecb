/*
 * Declares list, detail, save and delete calls for podium messages; the list takes an optional
 * context value, row count and year as nullable ints.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nContent;
using clEnum.cEnum;

namespace quateBex.nDalInterfaces {
    public interface IDbDataProviderForMessagePodium {
        IDataReader MessagePodiumList(int loggedInUserId, int contextLabelId, int? contextValue, int messageType, int? numRows, int? year);
        IDataReader MessagePodiumDetail(int loggedInUserId, int messageId);
        int MessagePodiumSave(int loggedInUser, IMessagePodium message);
        void MessagePodiumDelete(int loggedInUser, IMessagePodium message);
    }
}
