/*
 * Saves and deletes topics against group selections, saves topic indexes and content sort orders,
 * and moves content to a topic, each stamped with the logged-in user.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nContent;

namespace quateBex.nDalInterfaces
{
	/// <summary>
	/// Topic data calls
	/// </summary>
	public interface IDbDataProviderForTopic
	{
		int TopicSave(int loggedInUserId, string selectGroups, ITopic topic);
        /// <summary>
        /// Delete returns a reader rather than void, and option is an int passed through as is.
        /// </summary>
        IDataReader TopicDelete(int topicId, string groupXML, int loggedInUserId, int option);
        void TopicContentSortSave(int topicIndexId, string contentXML, int loggedInUserId);
        void TopicIndexSave(int loggedInUserId, string topicsXml, string groupsXML);
        int MoveContentSave(int contentId, int topicId, int contentItemId, int sectionId, int loggedInUserId);
        void TopicSetPriorities(string sortXML, int lastModifyUserId);
	}
}
