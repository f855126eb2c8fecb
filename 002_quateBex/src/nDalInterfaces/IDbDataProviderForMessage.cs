/*
 * Declares the data calls for user messaging: inbox settings, an inbox page with optional dates
 * and search, saving and archiving conversations and messages, reading one conversation, and
 * recipient sources.
 */
using System;
using System.Data;
using quateBex.nBusObjInterfaces.nMessage;

namespace quateBex.nDalInterfaces {
    public interface IDbDataProviderForMessage {
        IDataReader InboxSettingsGet(int userId);
        IDataReader MessageInboxGet(int loggedInUserId, int archiveStatus, int? pageNumber, DateTime? fromDate, DateTime? toDate, string searchTerm);
        Int32 ConversationSave(int loggedInUser, IConversation conversation, IMessage message);
        Int32 MessageSave(int loggedInUser, IMessage message);
        Int32 ConversationArchive(int loggedInUser, IConversation conversation, Boolean unArchive);
        /// <summary>
        /// startDate is not nullable here, unlike the inbox dates, so a conversation read always
        /// supplies one.
        /// </summary>
        IDataReader MessageConversationGet(int conversationId, int loggedInUserId, Boolean markAsRead, DateTime startDate, int archiveStatus);
        IDataReader MessageRecipSource(int loggedInUserId, String schoolYearLabel);

        int MessageLogSave(int loggedInUser, int fromUserId);
    }
}
