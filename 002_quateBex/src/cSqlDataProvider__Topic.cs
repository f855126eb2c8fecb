/*
 * Writes content topics and their ordering through stored procedures. It saves a topic with its
 * groups and an optional new thumbnail, deletes a topic, and saves the order of topics, of the
 * contents inside one topic, and of the topic index. Every call sends the current SchoolId and the
 * acting user. The ordering calls pass their sequence as an XML string that the procedure
 * interprets. Moving a single content item and setting a discussion-thread flag each work on one
 * row per call.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProviderForTopic
    {
        /// <summary>
        /// Saves a topic
        /// </summary>
        /// <returns>Returns topic id of the saved topic</returns>
        public int TopicSave(int loggedInUserId, string groupXML, ITopic topicObj)
        {
            using (DbCommand db_cmd = _db.GetStoredProcCommand("dbo.cm_topic_save"))
            {
                _db.AddInParameter(db_cmd, "@school_id", DbType.Int32, SchoolId);
                // TopicId is sent exactly as the topic object holds it; the procedure decides what
                // that value means for insert or update.
                _db.AddInParameter(db_cmd, "@topic_id", DbType.Int32, topicObj.TopicId);
                _db.AddInParameter(db_cmd, "@topic_name", DbType.String, topicObj.ShortDescription);

                // Holding the description as object fixes which cNull.GetNull overload the call
                // binds to.
                object longDesc = topicObj.LongDescription;
                _db.AddInParameter(db_cmd, "@topic_description", DbType.String, cNull.GetNull(longDesc));

                _db.AddInParameter(db_cmd, "@groups_xml", DbType.String, groupXML);
                _db.AddInParameter(db_cmd, "@has_thumb", DbType.Boolean, topicObj.HasThumb);

                // The thumbnail stamp and extension are sent together, and only when a new stamp
                // is set. A null or empty stamp leaves both out, so the procedure's defaults apply
                // to them.
                if (string.IsNullOrEmpty(topicObj.NewThumbStamp) == false)
                {
                    _db.AddInParameter(db_cmd, "@new_thumb_stamp", DbType.String, topicObj.NewThumbStamp);
                    // Path.GetExtension keeps only the extension with its dot: "photo.JPG" becomes
                    // ".JPG", ".png" stays ".png", and a bare "png" with no dot becomes an empty
                    // string.
                    _db.AddInParameter(db_cmd, "@new_thumb_ext", DbType.String,
                                       Path.GetExtension(topicObj.NewThumbExt));
                }
                _db.AddInParameter(db_cmd, "@layout_id", DbType.Int32, topicObj.LayoutId);
                _db.AddInParameter(db_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // @return_id is registered as a 4-byte output parameter, but the id handed back
                // below comes from ExecuteScalar.
                _db.AddOutParameter(db_cmd, "@return_id", DbType.Int32, 4);

                // The saved topic id is the first column of the first row the procedure selects.
                // With no row, Convert.ToInt32(null) yields 0.
                return Convert.ToInt32(_db.ExecuteScalar(db_cmd));
            }
        }

        /// <summary>
        /// Deletes a topic
        /// </summary>
        public IDataReader TopicDelete(int topicId, string groupXML, int loggedInUserId, int option)
        {
            using (DbCommand db_cmd_w = _db.GetStoredProcCommand("dbo.cm_topic_delete"))
            {
                _db.AddInParameter(db_cmd_w, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(db_cmd_w, "@topic_id", DbType.Int32, topicId);
                _db.AddInParameter(db_cmd_w, "@groups_xml", DbType.Xml, groupXML);
                _db.AddInParameter(db_cmd_w, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // option is passed through unchanged; what each value does is decided inside
                // dbo.cm_topic_delete.
                _db.AddInParameter(db_cmd_w, "@option", DbType.Int32, option);

                // The reader carries whatever rows the delete procedure selects, and the caller
                // must close it.
                return _db.ExecuteReader(db_cmd_w);
            }
        }

        /// <summary>
        /// Update the sorting order for the contents in a certain topic, base on sequence numbers.
        /// </summary>
        public void TopicContentSortSave(int topicId, string contentXML, int loggedInUserId)
        {
            using (DbCommand db_cmd = _db.GetStoredProcCommand("dbo.cm_topic_content_sort_save"))
            {
                _db.AddInParameter(db_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(db_cmd, "@topic_id", DbType.Int32, topicId);
                // contentXML is typed as Xml, so it must be well-formed XML before SQL Server
                // accepts the parameter and the procedure can read the sequence numbers from it.
                _db.AddInParameter(db_cmd, "@layout_xml", DbType.Xml, contentXML);
                _db.AddInParameter(db_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(db_cmd);
            }
        }

        /// <summary>
        /// cm_topic_index_save
        /// </summary>
        public void TopicIndexSave(int loggedInUserId, string topicsXml, string groupsXML)
        {
            using (DbCommand db_cmd = _db.GetStoredProcCommand("dbo.cm_topic_index_save"))
            {
                _db.AddInParameter(db_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(db_cmd, "@user_id", DbType.Int32, loggedInUserId);
                // Both lists are Xml-typed parameters, so each must be well-formed XML; a
                // malformed string fails the call before any change is saved.
                _db.AddInParameter(db_cmd, "@topics_xml", DbType.Xml, topicsXml);
                _db.AddInParameter(db_cmd, "@groups_xml", DbType.Xml, groupsXML);

                _db.ExecuteNonQuery(db_cmd);
            }
        }

        /// <summary>
        /// cm_topic_discussion_thread_update
        /// </summary>
        public void TopicDiscussionThreadUpdate(int topicIndexId, bool discussionInd, int loggedInUserId)
        {
            using (DbCommand db_cmd = _db.GetStoredProcCommand("dbo.cm_topic_discussion_thread_update"))
            {
                _db.AddInParameter(db_cmd, "@school_id", DbType.Int32, SchoolId);
                // This call targets a topic index entry by its own id, not by topic id, and sets
                // only its discussion-thread flag.
                _db.AddInParameter(db_cmd, "@topics_index_id", DbType.Int32, topicIndexId);
                _db.AddInParameter(db_cmd, "@discussion_thread_ind", DbType.Boolean, discussionInd);
                _db.AddInParameter(db_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(db_cmd);
            }
        }

        /// <summary>
        /// Move content single save
        /// </summary>
        public int MoveContentSave(int contentId, int topicId, int contentItemId, int sectionId, int loggedInUserId)
        {
            using (DbCommand db_cmd = _db.GetStoredProcCommand("dbo.cm_topic_movable_content_save"))
            {
                _db.AddInParameter(db_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(db_cmd, "@content_id", DbType.Int32, contentId);
                _db.AddInParameter(db_cmd, "@topic_id", DbType.Int32, topicId);
                _db.AddInParameter(db_cmd, "@content_item_id", DbType.Int32, contentItemId);
                _db.AddInParameter(db_cmd, "@section_Id", DbType.Int32, sectionId);
                _db.AddInParameter(db_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(db_cmd);

                // The result is always 0. A failing procedure surfaces as an exception from
                // ExecuteNonQuery, not as a different return value.
                return 0;
            }
        }

        /// <summary>
        /// Update the sorting order for topics.
        /// </summary>
        /// <param name="sortXML">XML document of the topic sort order.</param>
        public void TopicSetPriorities(string sortXML, int lastModifyUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_topic_sort_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // The whole topic order travels in one Xml parameter, so one call saves the order
                // for all topics it lists.
                _db.AddInParameter(dbCommand, "@topic_sort", DbType.Xml, sortXML);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }
    }
}
