/*
 * Defines how topics are saved, deleted, ordered and prioritised, and how content is moved between
 * topics. Group selections and sort orders are passed as XML strings, and user ids are passed as
 * separate ints.
 */
using System.Data;

using quateBex.nBusObjInterfaces.nContent;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForTopic
    {
        int TopicSave(int loggedInUserId, string selectGroups, ITopic topic);
        /// <summary>
        /// Unlike the other calls here, delete returns an open IDataReader. The caller must read
        /// and dispose it so the connection is released.
        /// </summary>
        IDataReader TopicDelete(int topicId, string groupXML, int loggedInUserId, int option);
        void TopicContentSortSave(int topicIndexId, string contentXML, int loggedInUserId);
        void TopicIndexSave(int loggedInUserId, string topicsXml, string groupsXML);
        /// <summary>
        /// The content item is identified by three ints (contentId, contentItemId, sectionId) and
        /// the destination by topicId. The int result is returned to the caller.
        /// </summary>
        int MoveContentSave(int contentId, int topicId, int contentItemId, int sectionId, int loggedInUserId);
        void TopicSetPriorities(string sortXML, int lastModifyUserId);
    }
}
