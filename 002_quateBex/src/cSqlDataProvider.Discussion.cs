/*
 * Runs the discussion-message stored procedures against _db for the current SchoolId: deleting a
 * message within a context, saving a message with its attachments, and reading a single message or
 * a thread. DiscussionThreadSave is the only method that consumes its results in place. It drains
 * the returned rows into the caller's dictionary, closes the reader, and only then reads the
 * @return_id output parameter. The two thread readers bind the same parameters, except that
 * DiscussionItemsGet substitutes the current time when no view date is given, while
 * DiscussionItemsRefresh requires one.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;

namespace quateBex
{
    public partial class cSqlDataProvider
    {
        public void DiscussionThreadDelete(int loggedInUserId, int messageId, int contextLabelId, int contextValue)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.cm_message_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@message_id", DbType.Int32, messageId);
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, contextLabelId);
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, contextValue);
                _db.ExecuteNonQuery(cmd);
            }
        }

        public int DiscussionThreadSave(int loggedInUserId, nBusObjInterfaces.nContent.IDiscussionThread discussion, string attachmentXML, ref Dictionary<string, int> insertedDownloads)
        {
            int messageId = 0;
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.cm_message_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, discussion.UserId);

                _db.AddInParameter(cmd, "@message_type", DbType.Int32, discussion.MessageType);
                _db.AddInParameter(cmd, "@message_id", DbType.Int32, cNull.GetNull(discussion.MessageId));

                _db.AddInParameter(cmd, "@parent_message_id", DbType.Int32, discussion.ParentMessageId);

                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, discussion.ContextLabelId);
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, discussion.ContextValue);

                _db.AddInParameter(cmd, "@message_text", DbType.String, discussion.Message);
                // The insert time is the web server's local clock at the moment of the call, not a
                // time taken by the database.
                _db.AddInParameter(cmd, "@insert_date", DbType.DateTime, DateTime.Now);

                _db.AddInParameter(cmd, "@approval_ind", DbType.Boolean, discussion.ApprovalInd);
                _db.AddInParameter(cmd, "@publish_ind", DbType.Boolean, discussion.PublishInd);
                _db.AddInParameter(cmd, "@email_ind", DbType.Boolean, discussion.EmailInd);

                // The size 4 matches the four bytes of an Int32 output value.
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);

                // @section_id is bound only for a positive SectionId; a zero or negative value
                // leaves the parameter off the command.
                if (discussion.SectionId > 0)
                {
                    _db.AddInParameter(cmd, "@section_id", DbType.Int32, discussion.SectionId);
                }

                _db.AddInParameter(cmd, "@attachment_xml", DbType.Xml, attachmentXML);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                using (IDataReader tempUploads = _db.ExecuteReader(cmd))
                {
                    insertedDownloads = new Dictionary<string, int>();
                    while (tempUploads.Read())
                    {
                        // Each row maps column 1, as text, to column 0 as an int id. For example,
                        // rows (15, "a.pdf") and (16, "b.pdf") give {"a.pdf": 15, "b.pdf": 16}.
                        // Dictionary.Add throws ArgumentException if two rows share the same
                        // column-1 text, and the (int) cast requires column 0 to be an Int32.
                        insertedDownloads.Add(tempUploads[1].ToString(), (int)tempUploads[0]);
                    }
                    tempUploads.Close();
                }

                // With SqlClient, output parameters are filled only after the reader is closed,
                // which is why this read comes after the using block above. A DBNull value here
                // makes Convert.ToInt32 throw InvalidCastException.
                messageId = Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
                return messageId;
            }
        }
        
        public IDataReader DiscussionMessageGet(int messageId, bool topicMessage, int viewerId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.cm_message_view_detail"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@message_id", DbType.Int32, messageId);
                _db.AddInParameter(cmd, "@topic_message", DbType.Boolean, topicMessage);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerId);

                return _db.ExecuteReader(cmd);
            }
        }

        public IDataReader DiscussionItemsGet(int contentId, int contentIndexId, int viewerId, DateTime? viewDate, int? userId, bool? sectionView)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.cm_discussion_thread_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
                _db.AddInParameter(cmd, "@content_index_id", DbType.Int32, contentIndexId);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerId);
                // A missing viewDate becomes the server's DateTime.Now, so @view_date is always
                // bound in this method.
                if (viewDate.HasValue)
                {
                    _db.AddInParameter(cmd, "@view_date", DbType.DateTime, viewDate.Value);
                }
                else
                {
                    _db.AddInParameter(cmd, "@view_date", DbType.DateTime, DateTime.Now);
                }
                // A null, zero or negative userId omits @user_id entirely, so userId = 0 behaves
                // exactly like null.
                if (userId.HasValue && userId.Value > 0)
                {
                    _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId.Value);
                }
                // sectionView is bound as @teacher_view whenever it has a value, so false is sent
                // and only null leaves the parameter off.
                if (sectionView.HasValue)
                {
                    _db.AddInParameter(cmd, "@teacher_view", DbType.Boolean, sectionView.Value);
                }
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Binds the same parameters as DiscussionItemsGet but calls the refresh procedure, and
        /// viewDate is a required argument rather than being defaulted to now.
        /// </summary>
        public IDataReader DiscussionItemsRefresh(int contentId, int contentIndexId, int viewerId, DateTime viewDate, int? userId, bool? sectionView)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.cm_discussion_thread_refresh_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
                _db.AddInParameter(cmd, "@content_index_id", DbType.Int32, contentIndexId);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerId);
                _db.AddInParameter(cmd, "@view_date", DbType.DateTime, viewDate);
                if (userId.HasValue && userId.Value > 0)
                {
                    _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId.Value);
                }
                if (sectionView.HasValue)
                {
                    _db.AddInParameter(cmd, "@teacher_view", DbType.Boolean, sectionView.Value);
                }
                return _db.ExecuteReader(cmd);
            }
        }
    }
}
