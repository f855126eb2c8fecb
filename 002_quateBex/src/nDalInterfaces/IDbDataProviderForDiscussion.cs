using quateBex.nBusObjInterfaces.nContent;
using System;
using System.Collections.Generic;
using System.Data;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// All data provider methods for the schema 'Discussion'
    /// </summary>
    public interface IDbDataProviderForDiscussion
    {
        /// <summary>
        /// Deletes a DiscussionThread
        /// </summary>
        /// <param name="loggedInUserId"></param> 
        /// <param name="messageId"></param>
        /// <param name="contextLabelId"></param>
        /// <param name="contextValue"></param>
        void DiscussionThreadDelete(int loggedInUserId, int messageId, int contextLabelId, int contextValue);

        /// <summary>
        /// Saves a DiscussionThread
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="discussion"></param>
        /// <param name="attachmentXML"></param>
        /// <param name="insertedDownloads"></param>
        /// <returns></returns>
        int DiscussionThreadSave(int loggedInUserId, IDiscussionThread discussion, string attachmentXML, ref Dictionary<string, int> insertedDownloads);

        /// <summary>
        /// Gets discussion message view
        /// </summary>
        /// <param name="messageId"></param>
        /// <param name="topicMessage"></param>
        /// <param name="viewerId"></param>
        /// <returns></returns>
        IDataReader DiscussionMessageGet(int messageId, bool topicMessage, int viewerId);

        /// <summary>
        /// Gets list of DiscussionThreads as a MiniCorTable
        /// </summary>
        /// <param name="contentId"></param>
        /// <param name="contentIndexId"></param>
        /// <param name="viewerId"></param>
        /// <param name="viewDate"></param>
        /// <param name="userId"></param>
        /// <param name="sectionView"></param>
        /// <returns></returns>
        IDataReader DiscussionItemsGet(int contentId, int contentIndexId, int viewerId, DateTime? viewDate, int? userId, bool? sectionView);

        /// <summary>
        /// Retrieves an updated list of DiscussionThreads as a table, using a post date of the last retrieved record
        /// </summary>
        /// <param name="contentId"></param>
        /// <param name="contentIndexId"></param>
        /// <param name="viewerId"></param>
        /// <param name="viewDate"></param>
        /// <param name="userId"></param>
        /// <param name="sectionView"></param>
        /// <returns></returns>
        IDataReader DiscussionItemsRefresh(int contentId, int contentIndexId, int viewerId, DateTime viewDate, int? userId, bool? sectionView);
    }
}
