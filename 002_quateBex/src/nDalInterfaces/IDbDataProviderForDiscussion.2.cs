/*
 * Covers discussion threads: a delete and a save on the write side, and message and item reads for
 * viewing.
 */
#region Namespace/USING directives
using System;
using System.Data;
using System.Data.SqlClient;
using clEnum.nEnum;
using clEnum.cEnum;
using quateBex.nBusObjInterfaces.nContent;
using System.Collections.Generic;
#endregion
namespace quateBex.nDalInterfaces {
	public interface IDbDataProviderForDiscussion {
        #region Discussion

        void DiscussionThreadDelete(int loggedInUserId, Int32 messageId, int contextLabelId, int contextValue);
        /// <summary>
        /// insertedDownloads is passed by ref, so the implementation may replace the caller's
        /// dictionary as well as fill it. Attachments arrive as an XML string, and an Int32 comes
        /// back.
        /// </summary>
        Int32 DiscussionThreadSave(Int32 loggedInUserId, IDiscussionThread discussion, string attachmentXML, ref Dictionary<string, int> insertedDownloads);

        #endregion

        #region "Discussion View"
        IDataReader DiscussionMessageGet(Int32 messageId, bool topicMessage, Int32 viewerId);
        IDataReader DiscussionItemsGet(Int32 contentId, Int32 contentIndexId, Int32 viewerId, DateTime? viewDate, Int32? userId, bool? sectionView);
        /// <summary>
        /// Takes the same arguments as DiscussionItemsGet, except that viewDate is required here
        /// but nullable there.
        /// </summary>
        IDataReader DiscussionItemsRefresh(Int32 contentId, Int32 contentIndexId, Int32 viewerId, DateTime viewDate, Int32? userId, bool? sectionView);
        #endregion 
    }
}
