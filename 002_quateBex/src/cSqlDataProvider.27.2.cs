/*
 * Runs stored procedures for messaging, content topics, broadcasts with their whitelist, queue
 * history and bounces, and official notes about students. Each method builds one command from the
 * shared _db object, fills in its parameters and runs it once. Nearly every call stamps the
 * provider's SchoolId on the command, so one instance reads and writes rows for a single school;
 * the exceptions are BroadcastVoiceInfoGet, which takes the school as an argument, and the queue
 * and bounce calls, which send no school at all. Read methods return an open IDataReader that the
 * caller owns, while saves run as non-queries or read back one scalar id. Optional inputs either
 * pass through the cNull helpers or are left off the command, and a left-off parameter falls back
 * to the procedure's own default. No method keeps state between calls, so they can be called in
 * any order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Data.Common;
using System.Xml;
using System.IO;

using Microsoft.Practices.EnterpriseLibrary.Data;

using clEnum;

using quateBex.nDalInterfaces;

using cNull = quateBex.nHelpers.cNullData; 

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProvider,  IDbDataProviderForAthletics, IDbDataProviderForAuthorization,
                                        IDbDataProviderForCalendar, IDbDataProviderForAddress, IDbDataProviderForEducation,
                                        IDbDataProviderForEmergencyContact, IDbDataProviderForMedia, IDbDataProviderForOccupation,
                                        IDbDataProviderForPhone, IDbDataProviderForRelationship, IDbDataProviderForRole,
                                        IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity, IDbDataProviderForUser,
                                        IDbDataProviderForVendor, IDbDataProviderForCM, IDbDataProviderForCMPhoto,
                                        IDbDataProviderForAudio, IDbDataProviderForVideo, IDbDataProviderForPoll,
                                        IDbDataProviderForTrivia, IDbDataProviderForListManager, IDbDataProviderForPushpage,
                                        IDbDataProviderForStyle, IDbDataProviderForUserFiles, IDbDataProviderForGroups,
                                        IDbDataProviderForNotification, IDbDataProviderForSearch, IDbDataProviderForAssignment,
                                        IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory, IDbDataProviderForMessagePodium,
                                        IDbDataProviderForMessage,
                                        IDbDataProviderForText, IDbDataProviderForNews, IDbDataProviderForEvents,
                                        IDbDataProviderForMobile, IDbDataProviderForSchedule, IDbDataProviderForAnnouncement,
                                        IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory, IDbDataProviderForAttendance,
                                        IDbDataProviderForLink, IDbDataProviderForDownload, IDbDataProviderForImpersonate,
                                        IDbDataProviderForWhConsole, IDbDataProviderForP3Engine, IDbDataProviderForGradeBook,
                                        IDbDataProviderForReport, IDbDataProviderForDV, IDbDataProviderForAssignmentType,
                                        IDbDataProviderForGrading, IDbDataProviderForDataDirect, IDbDataProviderForSyllabus,
                                        IDbDataProviderForGradingRubric, IDbDataProviderForExpectations,  IDbDataProviderForNewsComment, 
                                        IDbDataProviderForTopic, IDbDataProviderForBroadcast, IDbDataProviderForOfficialNote,
                                        IDbDataProviderForWidget, IDbDataProviderForPageEngine, IDbDataProviderForDiscussion,
                                        IDbDataProviderForAdmissions, IDbDataProviderForRssReader, IDbDataProviderForGuidedTour,
                                        IDbDataProviderForOnlineSignup, IDbDataProviderForOnlineApplication, IDbDataProviderForList,
                                        IDbDataProviderForFaq, IDbDataProviderForOffer, IDbDataProviderForContent, 
                                        IDbDataProviderForFormContentType, IDbDataProviderForAffinity, IDbDataProviderForAnnualFund,
                                        IDbDataProviderForBusinessIndex, IDbDataProviderForSchool, IDbDataProviderForResourceBoard,
                                        IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam,
                                        IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile,
                                        IDbDataProviderForAssessnent, IDbDataProviderForEnrollmentContract, IDbDataProviderForAward, 
                                        IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker, IDbDataProviderForDuplicateUsers, 
                                        IDbDataProviderForLogging, IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester,
                                        IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry, 
                                        IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter, IDbDataProviderForGroupPageAccess,
                                        IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores, IDbDataProviderForInterests, 
                                        IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting,IDbDataProviderForAdmProcessFile,
                                        IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue,
                                        IDbDataProviderForSchoolForm, IDbDataProviderForMedical, IDbDataProviderForTransferSchool
    {

        #region Messaging

        // Records a view of messages from fromUserId by the logged-in user through
        // message_log_update_time. The row count from ExecuteNonQuery is discarded, and the method
        // returns the fromUserId argument unchanged, so the result reports nothing about what the
        // database did.
        public int MessageLogSave(int loggedInUser, int fromUserId)
        {
            using (DbCommand dbcmd = _db.GetStoredProcCommand("dbo.message_log_update_time"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, SchoolId);
                // The direction matters: the other party is sent as the sender and the logged-in
                // user as the receiver, so swapping the two arguments would update the log for the
                // wrong side of the exchange.
                _db.AddInParameter(dbcmd, "@from_user_id", DbType.Int32, fromUserId);
                _db.AddInParameter(dbcmd, "@to_user_id", DbType.Int32, loggedInUser);

                _db.ExecuteNonQuery(dbcmd);

                return fromUserId;
            }
        }

        // Archives or restores one conversation for one user only, keyed by school, conversation
        // id and user id. ConversationId must hold a value, or reading .Value throws
        // InvalidOperationException before the command runs. On success the method returns that
        // same conversation id, not a value from the database.
        public int ConversationArchive(int loggedInUser, quateBex.nBusObjInterfaces.nMessage.IConversation conversation, bool unArchive)
        {

            using (DbCommand dbcmd = _db.GetStoredProcCommand("dbo.message_conv_archive"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbcmd, "@conversation_id", DbType.Int32, conversation.ConversationId.Value);
                _db.AddInParameter(dbcmd, "@user_id", DbType.Int32, loggedInUser);
                // The flag is inverted: unArchive false sends @archive_conv true, which archives,
                // and unArchive true sends false, which restores.
                _db.AddInParameter(dbcmd, "@archive_conv", DbType.Boolean, !unArchive);

                _db.ExecuteNonQuery(dbcmd);

                return conversation.ConversationId.Value;
            }

        }

        // Returns a reader over one conversation as seen by loggedInUserId. markAsRead and
        // archiveStatus go to the procedure unchanged, so a call with markAsRead true is not
        // guaranteed to be a pure read.
        public IDataReader MessageConversationGet(int conversationId, int loggedInUserId, bool markAsRead, DateTime startDate, int archiveStatus)
        {
            // Disposing the command at the end of the using block does not close the reader that
            // is returned. The caller owns that reader and must close it to release its
            // connection, as with every reader-returning method here.
            using (DbCommand dbcmd = _db.GetStoredProcCommand("dbo.message_conversation_get"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbcmd, "@mc_id", DbType.Int32, conversationId);
                _db.AddInParameter(dbcmd, "@to_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbcmd, "@mark_as_read", DbType.Boolean, markAsRead);
                // DateTime.MinValue serves as the "no start date" marker. It falls in year 1,
                // below the 1753 floor of SQL Server datetime, so sending it would fail. Leaving
                // @as_of off lets the procedure's default apply instead.
                if (startDate != DateTime.MinValue) { _db.AddInParameter(dbcmd, "@as_of", DbType.DateTime, startDate); }
                _db.AddInParameter(dbcmd, "@archived_status", DbType.Int32, archiveStatus);

                return _db.ExecuteReader(dbcmd);
            }
        }

        #endregion

        #region Topics

        // Inserts or updates a topic and returns the id the procedure selects. The topic's fields
        // come from topicObj, while its group links arrive already serialized as groupXML, so the
        // caller must build that XML before calling.
        public int TopicSave(int loggedInUserId, string groupXML, quateBex.nBusObjInterfaces.nContent.ITopic topicObj)
        {

            using (DbCommand dbcmd = _db.GetStoredProcCommand("dbo.cm_topic_save"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbcmd, "@topic_id", DbType.Int32, topicObj.TopicId);
                _db.AddInParameter(dbcmd, "@topic_name", DbType.String, topicObj.ShortDescription);
                _db.AddInParameter(dbcmd, "@topic_description", DbType.String, cNull.GetNull(topicObj.LongDescription));
                _db.AddInParameter(dbcmd, "@groups_xml", DbType.String, groupXML);
                // @has_photo is true exactly when ThumbFilename is non-empty, and the extension is
                // sent only in that same case, so the two parameters always agree with each other.
                _db.AddInParameter(dbcmd, "@has_photo", DbType.String, !string.IsNullOrEmpty(topicObj.ThumbFilename));
                // Path.GetExtension keeps the leading dot and drops the folder and base name. For
                // example, "thumbs/topic12.jpg" gives ".jpg", so the procedure receives only the
                // extension and never the full file name.
                if (!string.IsNullOrEmpty(topicObj.ThumbFilename)) { _db.AddInParameter(dbcmd, "@photo_extension", DbType.String, Path.GetExtension(topicObj.ThumbFilename)); }
                _db.AddInParameter(dbcmd, "@layout_id", DbType.Int32, topicObj.LayoutId);
                _db.AddInParameter(dbcmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddOutParameter(dbcmd, "@return_id", DbType.Int32, 4);

                // The result is the first column of the first row the procedure returns.
                // Convert.ToInt32 turns a null result into 0, and a DBNull result throws
                // InvalidCastException.
                return Convert.ToInt32(_db.ExecuteScalar(dbcmd));
            }

        }

        // Deletes a topic for the groups in groupXML and returns the procedure's result set as a
        // reader rather than as a count. option is forwarded as a plain int, so its meaning is set
        // by the procedure.
        public IDataReader TopicDelete(int topicId, string groupXML, int loggedInUserId, int option)
        {
            using (DbCommand dbcmd = _db.GetStoredProcCommand("dbo.cm_topic_delete"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbcmd, "@topic_id", DbType.Int32, topicId);
                _db.AddInParameter(dbcmd, "@groups_xml", DbType.Xml, groupXML);
                _db.AddInParameter(dbcmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbcmd, "@option", DbType.Int32, option);

                return _db.ExecuteReader(dbcmd);
            }
        }

        // Saves the order of content within one topic. contentXML goes in an Xml-typed parameter,
        // so the server rejects text that is not well-formed XML, and the whole call then fails.
        public void TopicContentSortSave(Int32 topicId, string contentXML, int loggedInUserId)
        {
            using (DbCommand dbcmd = _db.GetStoredProcCommand("dbo.cm_topic_content_sort_save"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbcmd, "@topic_id", DbType.Int32, topicId);
                _db.AddInParameter(dbcmd, "@layout_xml", DbType.Xml, contentXML);
                _db.AddInParameter(dbcmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbcmd);
            }
        }

        // Saves the topic index in one call, with both the topic list and the group list
        // travelling as Xml-typed documents. The acting user is sent as @user_id here rather than
        // as a last-modify user.
        public void TopicIndexSave(int loggedInUserId, string topicsXml, string groupsXML)
        {
            using (DbCommand dbcmd = _db.GetStoredProcCommand("dbo.cm_topic_index_save"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbcmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbcmd, "@topics_xml", DbType.Xml, topicsXml);
                _db.AddInParameter(dbcmd, "@groups_xml", DbType.Xml, groupsXML);

                _db.ExecuteNonQuery(dbcmd);
            }
        }

        // Switches the discussion-thread flag on one topic index entry. It is keyed by
        // topicIndexId, the index entry, not by a topic id, so passing a topic id would target the
        // wrong row.
        public void TopicDiscussionThreadUpdate(int topicIndexId, bool discussionInd, int loggedInUserId)
        {
            using (DbCommand dbcmd = _db.GetStoredProcCommand("dbo.cm_topic_discussion_thread_update"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbcmd, "@topics_index_id", DbType.Int32, topicIndexId);
                _db.AddInParameter(dbcmd, "@discussion_thread_ind", DbType.Boolean, discussionInd);
                _db.AddInParameter(dbcmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbcmd);
            }
        }

        // Places a content item in a topic section by naming the content, topic, item and section
        // ids together. It always returns 0 whatever the procedure does, so the result carries
        // neither an id nor a status.
        public int MoveContentSave(int contentId, int topicId, int contentItemId, int sectionId, int loggedInUserId)
        {
            using (DbCommand dbcmd = _db.GetStoredProcCommand("dbo.cm_topic_movable_content_save"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbcmd, "@content_id", DbType.Int32, contentId);
                _db.AddInParameter(dbcmd, "@topic_id", DbType.Int32, topicId);
                _db.AddInParameter(dbcmd, "@content_item_id", DbType.Int32, contentItemId);
                _db.AddInParameter(dbcmd, "@section_Id", DbType.Int32, sectionId);
                _db.AddInParameter(dbcmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbcmd);

                return 0;
            }
        }

        // Reorders topics for the whole school from sortXML in one call. Unlike
        // TopicContentSortSave, which orders the content inside one topic, this call takes no
        // topic id.
        public void TopicSetPriorities(string sortXML, int lastModifyUserId)
        {
            using (DbCommand dbCmd = _db.GetStoredProcCommand("dbo.cm_topic_sort_save"))
            {
                _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCmd, "@topic_sort", DbType.Xml, sortXML);
                _db.AddInParameter(dbCmd, "@last_modify_user_id", DbType.Int32, lastModifyUserId);

                _db.ExecuteNonQuery(dbCmd);
            }

        }

        #endregion

        #region Broadcast

        // Lists broadcasts through the same procedure that BroadcastGet uses. With both arguments
        // null only @school_id is sent, and each non-null argument adds one filter. For example, a
        // status with no page number sends the school and the status only.
        public IDataReader BroadcastsGet(cEnum.BroadcastStatusTypes? statusType, int? pageNumber)
        {
            using (DbCommand dbcmd = _db.GetStoredProcCommand("dbo.broadcast_get_broadcasts"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, SchoolId);
                // The enum travels as an Int32 parameter, so the database sees its numeric value
                // rather than its name.
                if (statusType.HasValue) _db.AddInParameter(dbcmd, "@status_filter", DbType.Int32, statusType.Value);
                if (pageNumber.HasValue) _db.AddInParameter(dbcmd, "@page_number", DbType.Int32, pageNumber.Value);

                return _db.ExecuteReader(dbcmd);
            }
        }

        // Reuses broadcast_get_broadcasts with @broadcast_id set and no status or page filter, so
        // the single broadcast and the list are read through the same procedure.
        public IDataReader BroadcastGet(int broadcastId)
        {
            using (DbCommand dbcmd = _db.GetStoredProcCommand("dbo.broadcast_get_broadcasts"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbcmd, "@broadcast_id", DbType.Int32, broadcastId);

                return _db.ExecuteReader(dbcmd);
            }
        }

        // Creates or updates a broadcast for this school and returns the scalar the procedure
        // selects, converted to int. The same edge cases hold as for TopicSave: a null result
        // becomes 0, and DBNull throws.
        public int BroadcastSave(int loggedInUser, quateBex.nBusObjInterfaces.nBroadcast.IBroadcast broadcast)
        {
            using (DbCommand dbcmd = _db.GetStoredProcCommand("dbo.broadcast_save"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbcmd, "@title", DbType.String, broadcast.Title);
                _db.AddInParameter(dbcmd, "@urgency_type_id", DbType.Int32, broadcast.UrgencyType);
                // Each channel's fields are sent only when that channel's object is present. For
                // example, Email set with Sms and Phone null sends the three email parameters and
                // no sms or voice ones, so those fall to the procedure's defaults.
                if (broadcast.Email != null)
                {
                    _db.AddInParameter(dbcmd, "@email_subject", DbType.String, broadcast.Email.Subject);
                    _db.AddInParameter(dbcmd, "@email_body", DbType.String, broadcast.Email.Text);
                    _db.AddInParameter(dbcmd, "@email_alt_text", DbType.String, broadcast.Email.AltText);
                }
                if (broadcast.Sms != null)
                {
                    _db.AddInParameter(dbcmd, "@sms_body", DbType.String, broadcast.Sms.Text);
                }
                if (broadcast.Phone != null)
                {
                    // Once Phone is present, all five voice parameters are sent together,
                    // including the delete flag, even when some of their values are empty.
                    _db.AddInParameter(dbcmd, "@voice_caller_id_num", DbType.String, broadcast.Phone.From);
                    _db.AddInParameter(dbcmd, "@voice_body", DbType.String, broadcast.Phone.Text);
                    _db.AddInParameter(dbcmd, "@voice_file_name", DbType.String, broadcast.Phone.File);
                    _db.AddInParameter(dbcmd, "@voice_file_name_delete", DbType.Boolean, broadcast.Phone.RemoveFile);
                    // VoiceOption here, and DeliverType below, go out as Int16, so their values
                    // must fit the signed 16-bit range or the parameter conversion throws.
                    _db.AddInParameter(dbcmd, "@voice_option_id", DbType.Int16, broadcast.Phone.VoiceOption);
                }
                _db.AddInParameter(dbcmd, "@deliver_type", DbType.Int16, broadcast.DeliverType);
                // SendDate is optional; with no value, @send_date_local is omitted and the
                // procedure's default for it applies.
                if (broadcast.SendDate.HasValue) { _db.AddInParameter(dbcmd, "@send_date_local", DbType.DateTime, broadcast.SendDate.Value); }
                _db.AddInParameter(dbcmd, "@user_id", DbType.Int32, loggedInUser);
                // RecipientXml is sent as Xml, so it must be well-formed or the whole save is
                // rejected by the server.
                _db.AddInParameter(dbcmd, "@recip_ids", DbType.Xml, broadcast.RecipientXml);
                _db.AddInParameter(dbcmd, "@status_id", DbType.Int32, broadcast.StatusType);
                _db.AddInParameter(dbcmd, "@recip_send_type", DbType.Int32, broadcast.RecipientSendType);
                // A broadcast without an id sends no @broadcast_id at all, while a saved one sends
                // its id. The same procedure therefore receives both first saves and later ones.
                if (broadcast.BroadcastId.HasValue) _db.AddInParameter(dbcmd, "@broadcast_id", DbType.Int32, broadcast.BroadcastId.Value);
                
                return Convert.ToInt32(_db.ExecuteScalar(dbcmd));
            }
        }

        // Deletes one broadcast of this school and returns the scalar the procedure selects, with
        // the same null and DBNull conversion rules as the other scalar calls.
        public int BroadcastDelete(int loggedInUser, int broadcastId)
        {
            using (DbCommand dbcmd = _db.GetStoredProcCommand("dbo.broadcast_delete"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbcmd, "@broadcast_id", DbType.Int32, broadcastId);

                return Convert.ToInt32(_db.ExecuteScalar(dbcmd));
            }
        }

        // Uses the schoolId argument rather than the provider's SchoolId property, so the caller
        // chooses which school's voice details are read.
        public IDataReader BroadcastVoiceInfoGet(int schoolId, int BroadcastId)
        {
            using (DbCommand dbcmd = _db.GetStoredProcCommand("dbo.broadcast_get_broadcast_voice_info"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(dbcmd, "@broadcast_id", DbType.Int32, BroadcastId);
                return _db.ExecuteReader(dbcmd);
            }
        }

        // Reads the broadcast queue with no parameters at all, so nothing sent from here limits
        // the result to the provider's school.
        public IDataReader BroadcastQueueGet()
        {
            using (DbCommand dbcmd = _db.GetStoredProcCommand("dbo.broadcast_queue_get"))
            {
                return _db.ExecuteReader(dbcmd);
            }
        }

        // Writes the outcome of one queue entry. BroadcastQueueId must hold a value, or .Value
        // throws before the command runs. The error flag and the error message are always sent
        // together.
        public void BroadcastQueueSaveHistory(quateBex.nBusObjInterfaces.nBroadcast.IBroadcastQueue broadCastQueue)
        {
            using (DbCommand dbcmd = _db.GetStoredProcCommand("dbo.broadcast_queue_save_history"))
            {
                _db.AddInParameter(dbcmd, "@broadcast_queue_id", DbType.Int32, broadCastQueue.BroadcastQueueId.Value);
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbcmd, "@has_transmission_error", DbType.Boolean, broadCastQueue.HasTransmissionError);
                // ErrorMessage is sent as it is, without the cNull wrapping that
                // BroadcastBounceSave applies to its message.
                _db.AddInParameter(dbcmd, "@error_message", DbType.String, broadCastQueue.ErrorMessage);

                _db.ExecuteNonQuery(dbcmd);
            }
        }

        #endregion

        #region Broadcast White List

        // Reads whitelist entries for this school; when WhitelistId is null, only the school
        // parameter is sent.
        public IDataReader BroadcastWhitelistGet(int? WhitelistId)
        {
            using (DbCommand dbcmd = _db.GetStoredProcCommand("dbo.broadcast_whitelist_get"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, SchoolId);
                if (WhitelistId.HasValue) { _db.AddInParameter(dbcmd, "@whitelist_id", DbType.Int32, WhitelistId.Value); }

                return _db.ExecuteReader(dbcmd);
            }
        }

        // Saves one whitelist entry: the user, the emergency contact's user id, name and
        // relationship, and the recipient's name. The single @to_address parameter carries
        // whatever ToAddressOrNumber holds.
        public void BroadcastWhitelistSave(quateBex.nBusObjInterfaces.nBroadcast.IBroadcastWhitelist broadcastWhitelist)
        {
            using (DbCommand dbcmd = _db.GetStoredProcCommand("dbo.broadcast_whitelist_save"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbcmd, "@user_id", DbType.Int32, broadcastWhitelist.UserId);
                _db.AddInParameter(dbcmd, "@user_name", DbType.String, broadcastWhitelist.UserName);
                _db.AddInParameter(dbcmd, "@ec_user_id", DbType.Int32, broadcastWhitelist.EcUserId);
                _db.AddInParameter(dbcmd, "@ec_name", DbType.String, broadcastWhitelist.EcName);
                _db.AddInParameter(dbcmd, "@ec_relationship", DbType.String, broadcastWhitelist.EcRelationship);
                _db.AddInParameter(dbcmd, "@to_name", DbType.String, broadcastWhitelist.ToName);
                _db.AddInParameter(dbcmd, "@to_address", DbType.String, broadcastWhitelist.ToAddressOrNumber);
                // With no WhitelistId, the id parameter is left off and the procedure's default
                // applies; with an id, it is sent so the procedure can find that entry.
                if (broadcastWhitelist.WhitelistId.HasValue)
                    _db.AddInParameter(dbcmd, "@whitelist_id", DbType.Int32, broadcastWhitelist.WhitelistId.Value);

                _db.ExecuteNonQuery(dbcmd);

            }
        }

        #endregion

        #region Broadcast bounces

        // Records a bounce against a queue entry. It sends no school id, so the row is identified
        // only by the queue and bounce ids passed in. All four parameters are always present: the
        // nullable ids go through cNull.GetNull_Obsolete and the message through cNull.GetNull.
        public void BroadcastBounceSave(int BroadcastQueueId, int? BounceType, string BounceMessage, int? BroadcastBounceId)
        {
            using (DbCommand dbcmd = _db.GetStoredProcCommand("dbo.broadcast_bounce_save"))
            {
                _db.AddInParameter(dbcmd, "@broadcast_queue_id", DbType.Int32, BroadcastQueueId);
                _db.AddInParameter(dbcmd, "@bounce_type_id", DbType.Int32, cNull.GetNull_Obsolete(BounceType));
                _db.AddInParameter(dbcmd, "@bounce_message", DbType.String, cNull.GetNull(BounceMessage));
                _db.AddInParameter(dbcmd, "@broadcast_bounce_id", DbType.Int32, cNull.GetNull_Obsolete(BroadcastBounceId));

                _db.ExecuteNonQuery(dbcmd);
            }

        }

        #endregion

        #region OfficialNote

        // Returns the official-note inbox for loggedInUserId. It is filtered by status and type
        // lists passed as XML strings, a date range, search text, a student and a category. Most
        // optional filters are always sent, several through cNull.GetNull, while the category is
        // added only when it has a value.
        public IDataReader OfficialNoteInboxGet(int loggedInUserId, DateTime? lastDate, int? commentId, byte currentInd, string statusXml, 
            string commentTypeXml, DateTime? fromDate, DateTime? toDate, string searchText, int? studentUserId, int? categoryId)
        {
            using (DbCommand dbcmd = _db.GetStoredProcCommand("dbo.si_comment_inbox_view"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbcmd, "@view_date", DbType.DateTime, cNull.GetNull(lastDate));
                _db.AddInParameter(dbcmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbcmd, "@view_comment_id", DbType.Int32, commentId);
                // currentInd is sent as a Byte, so the procedure receives a value between 0 and
                // 255.
                _db.AddInParameter(dbcmd, "@current_ind", DbType.Byte, currentInd);
                _db.AddInParameter(dbcmd, "@status_xml", DbType.String, cNull.GetNull(statusXml));
                _db.AddInParameter(dbcmd, "@comment_type_xml", DbType.String, cNull.GetNull(commentTypeXml));
                _db.AddInParameter(dbcmd, "@from_date", DbType.DateTime, cNull.GetNull(fromDate));
                _db.AddInParameter(dbcmd, "@to_date", DbType.DateTime, cNull.GetNull(toDate));
                _db.AddInParameter(dbcmd, "@search_text", DbType.String, cNull.GetNull(searchText));
                _db.AddInParameter(dbcmd, "@student_user_id", DbType.Int32, studentUserId);
                // The category is the only inbox filter added conditionally; when it is null,
                // @category_id is absent and the procedure's default applies.
                if (categoryId.HasValue) _db.AddInParameter(dbcmd, "@category_id", DbType.Int32, categoryId);

                return _db.ExecuteReader(dbcmd);
            }
        }

        // Returns the detail of one note for one user. The conversation id is added only when it
        // is given, so its absence leaves the procedure's default in force.
        public IDataReader OfficialNoteInboxDetail(int commentId, int loggedInUserId, int? conversationId)
        {
            using (DbCommand dbcmd = _db.GetStoredProcCommand("dbo.si_comment_inbox_detail"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbcmd, "@comment_id", DbType.Int32, commentId);
                _db.AddInParameter(dbcmd, "@user_id", DbType.Int32, loggedInUserId);
                if (conversationId.HasValue) { _db.AddInParameter(dbcmd, "@conversation_id", DbType.Int32, conversationId); }

                return _db.ExecuteReader(dbcmd);
            }
        }

        // Reads the note types available for a student. The student is passed as a string through
        // cNull.GetNull, so the caller decides its form.
        public IDataReader OfficialNoteTypeByStudentGet(string student)
        {
            using (DbCommand dbcmd = _db.GetStoredProcCommand("dbo.si_comment_types_get_bystudent"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbcmd, "@student", DbType.String, cNull.GetNull(student));

                return _db.ExecuteReader(dbcmd);
            }
        }

        // Saves a new official note through si_comment_save and returns the procedure's result as
        // a reader, which the caller must close. Category, template, conversation and preview are
        // added only when they have values. For example, categoryId 5 with preview null sends
        // @category_id and leaves @preview to the procedure's default.
        public IDataReader OfficialNoteCreate(int commentTypeId, string student, int? sectionId, string subjectLine, string comment,
            byte statusInd, string accessGroup, int masterUserId, bool? inboxInd, int? categoryId, int? templateId, int? conversationId, bool? preview)
        {
            using (DbCommand dbcmd = _db.GetStoredProcCommand("dbo.si_comment_save"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbcmd, "@comment_type_id", DbType.Int32, commentTypeId);
                _db.AddInParameter(dbcmd, "@student", DbType.String, student);
                _db.AddInParameter(dbcmd, "@section_id", DbType.Int32, cNull.GetNull(sectionId));
                _db.AddInParameter(dbcmd, "@subject_line", DbType.String, subjectLine);
                _db.AddInParameter(dbcmd, "@comment", DbType.String, comment);
                _db.AddInParameter(dbcmd, "@status_ind", DbType.Byte, statusInd);
                _db.AddInParameter(dbcmd, "@access_group", DbType.String, cNull.GetNull(accessGroup));
                // The acting user, masterUserId, is recorded as the note's last modifier.
                _db.AddInParameter(dbcmd, "@last_modify_user_id", DbType.Int32, masterUserId);
                _db.AddInParameter(dbcmd, "@inbox_ind", DbType.Boolean, inboxInd);
                if (categoryId.HasValue) { _db.AddInParameter(dbcmd, "@category_id", DbType.Int32, categoryId); }
                if (templateId.HasValue) { _db.AddInParameter(dbcmd, "@template_id", DbType.Int32, templateId); }
                if (conversationId.HasValue) { _db.AddInParameter(dbcmd, "@conversation_id", DbType.Int32, conversationId); }
                if (preview.HasValue) { _db.AddInParameter(dbcmd, "@preview", DbType.Boolean, preview); }

                return _db.ExecuteReader(dbcmd);
            }
        }

        // Updates an existing note through si_comment_worklist_item_save, a different procedure
        // from the one used to create notes. The reviewed and deleted flags are sent on every
        // call, so each update states both alongside any edits to the subject, text, status or
        // access group.
        public void OfficialNoteUpdate(int commentId, int commentTypeId, string subjectLine, string comment, byte statusInd, 
            string accessGroup, bool reviewed, bool deleted, int masterUserId)
        {
            using (DbCommand dbcmd = _db.GetStoredProcCommand("dbo.si_comment_worklist_item_save"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbcmd, "@comment_id", DbType.Int32, commentId);
                _db.AddInParameter(dbcmd, "@comment_type_id", DbType.Int32, commentTypeId);
                _db.AddInParameter(dbcmd, "@subject_line", DbType.String, subjectLine);
                _db.AddInParameter(dbcmd, "@comment", DbType.String, comment);
                _db.AddInParameter(dbcmd, "@status_ind", DbType.Byte, statusInd);
                _db.AddInParameter(dbcmd, "@access_group", DbType.String, cNull.GetNull(accessGroup));
                _db.AddInParameter(dbcmd, "@reviewed", DbType.Boolean, reviewed);
                _db.AddInParameter(dbcmd, "@deleted", DbType.Boolean, deleted);
                _db.AddInParameter(dbcmd, "@last_modify_user_id", DbType.Int32, masterUserId);

                _db.ExecuteNonQuery(dbcmd);
            }
        }

        #endregion

    }
}
