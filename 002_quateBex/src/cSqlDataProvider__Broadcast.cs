/*
 * Stored-procedure calls behind broadcast alerts sent by email, SMS and voice. They list and read
 * broadcasts, save and delete them, read voice details and the send queue, record queue history,
 * and keep whitelist and bounce records. Optional values are mostly handled by leaving their
 * parameter out, so the procedure's declared default takes over. The list call and the single read
 * share dbo.broadcast_get_broadcasts and differ only in which filters they send. Each method that
 * returns an IDataReader hands over an open reader that the caller must close.
 */
using System;
using System.Data;
using System.Data.Common;
using quateBex.nBusObjInterfaces.nBroadcast;
using quateBex.nDalInterfaces;
using clEnum;

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProviderForBroadcast
    {
        public IDataReader BroadcastsGet(Nullable<cEnum.BroadcastStatusTypes> statusType, Nullable<int> pageNumber)
        {
            using (DbCommand db_cmd = _db.GetStoredProcCommand("dbo.broadcast_get_broadcasts"))
            {
                _db.AddInParameter(db_cmd, "@school_id", DbType.Int32, SchoolId);

                // Both filters are optional, and a null adds no parameter. For example,
                // BroadcastsGet(null, 2) sends only the school and page number 2, leaving the
                // status filter to the procedure's default.
                if (statusType.HasValue)
                {
                    _db.AddInParameter(db_cmd, "@status_filter", DbType.Int32, statusType.Value);
                }
                if (pageNumber.HasValue)
                {
                    _db.AddInParameter(db_cmd, "@page_number", DbType.Int32, pageNumber.Value);
                }

                return _db.ExecuteReader(db_cmd);
            }
        }

        public IDataReader BroadcastGet(int broadcastId)
        {
            // The same procedure as the list call, narrowed by @broadcast_id instead of by status
            // or page.
            using (DbCommand db_cmd = _db.GetStoredProcCommand("dbo.broadcast_get_broadcasts"))
            {
                _db.AddInParameter(db_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(db_cmd, "@broadcast_id", DbType.Int32, broadcastId);

                return _db.ExecuteReader(db_cmd);
            }
        }

        public int BroadcastSave(int loggedInUser, IBroadcast broadcast)
        {
            int returnVal;

            using (DbCommand db_cmd = _db.GetStoredProcCommand("dbo.broadcast_save"))
            {
                _db.AddInParameter(db_cmd, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(db_cmd, "@title", DbType.String, broadcast.Title);
                _db.AddInParameter(db_cmd, "@urgency_type_id", DbType.Int32, broadcast.UrgencyType);

                // Channel fields are sent only for the channels the broadcast carries. A broadcast
                // with Email and Sms but a null Phone sends three email parameters and one SMS
                // parameter, and no voice parameters.
                if (broadcast.Email != null)
                {
                    _db.AddInParameter(db_cmd, "@email_subject", DbType.String, broadcast.Email.Subject);
                    _db.AddInParameter(db_cmd, "@email_body", DbType.String, broadcast.Email.Text);
                    _db.AddInParameter(db_cmd, "@email_alt_text", DbType.String, broadcast.Email.AltText);
                }
                if (broadcast.Sms != null)
                {
                    _db.AddInParameter(db_cmd, "@sms_body", DbType.String, broadcast.Sms.Text);
                }
                if (broadcast.Phone != null)
                {
                    _db.AddInParameter(db_cmd, "@voice_caller_id_num", DbType.String, broadcast.Phone.From);
                    _db.AddInParameter(db_cmd, "@voice_body", DbType.String, broadcast.Phone.Text);
                    _db.AddInParameter(db_cmd, "@voice_file_name", DbType.String, broadcast.Phone.File);
                    _db.AddInParameter(db_cmd, "@voice_file_name_delete", DbType.Boolean, broadcast.Phone.RemoveFile);
                    // VoiceOption and DeliverType are declared as Int16, so their values must fit
                    // in the range -32768..32767.
                    _db.AddInParameter(db_cmd, "@voice_option_id", DbType.Int16, broadcast.Phone.VoiceOption);
                }
                _db.AddInParameter(db_cmd, "@deliver_type", DbType.Int16, broadcast.DeliverType);

                // A null SendDate omits @send_date_local, so the procedure's default decides the
                // send time.
                if (broadcast.SendDate != null)
                {
                    _db.AddInParameter(db_cmd, "@send_date_local", DbType.DateTime, broadcast.SendDate.Value);
                }

                _db.AddInParameter(db_cmd, "@user_id", DbType.Int32, loggedInUser);
                _db.AddInParameter(db_cmd, "@recip_ids", DbType.Xml, broadcast.RecipientXml);
                _db.AddInParameter(db_cmd, "@status_id", DbType.Int32, broadcast.StatusType);
                _db.AddInParameter(db_cmd, "@recip_send_type", DbType.Int32, broadcast.RecipientSendType);

                // BroadcastId is sent only when the broadcast already has one; otherwise the
                // parameter is left to the procedure's default.
                if (broadcast.BroadcastId != null)
                {
                    _db.AddInParameter(db_cmd, "@broadcast_id", DbType.Int32, broadcast.BroadcastId.Value);
                }

                // The id is the first column of the first row returned. Convert.ToInt32 yields 0
                // when no row comes back and throws on a database null.
                returnVal = Convert.ToInt32(_db.ExecuteScalar(db_cmd));
            }

            return returnVal;
        }

        public int BroadcastDelete(int loggedInUser, int broadcastId)
        {
            using (DbCommand db_cmd = _db.GetStoredProcCommand("dbo.broadcast_delete"))
            {
                _db.AddInParameter(db_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(db_cmd, "@broadcast_id", DbType.Int32, broadcastId);

                // The integer returned is the first column of the first row from
                // dbo.broadcast_delete, or 0 when the procedure selects no row.
                return Convert.ToInt32(_db.ExecuteScalar(db_cmd));
            }
        }

        /// <summary>
        /// Get the Broadcast voice info that needs to be sent to Vendor
        /// This SP will give a XML to have these details
        ///</summary>
        public IDataReader BroadcastVoiceInfoGet(int BroadcastId)
        {
            using (DbCommand db_cmd = _db.GetStoredProcCommand("dbo.broadcast_get_broadcast_voice_info"))
            {
                _db.AddInParameter(db_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(db_cmd, "@broadcast_id", DbType.Int32, BroadcastId);

                return _db.ExecuteReader(db_cmd);
            }
        }

        /// <summary>
        /// Get broadcast queue
        /// </summary>
        public IDataReader BroadcastQueueGet()
        {
            // No parameters are added, so unlike the other calls here this read is not narrowed by
            // SchoolId.
            using (DbCommand db_cmd = _db.GetStoredProcCommand("dbo.broadcast_queue_get"))
            {
                return _db.ExecuteReader(db_cmd);
            }
       }

        /// <summary>
        /// Broadcast queue save history
        /// </summary>
        public void BroadcastQueueSaveHistory(IBroadcastQueue broadCastQueue)
        {
            using (DbCommand db_cmd = _db.GetStoredProcCommand("dbo.broadcast_queue_save_history"))
            {
                // BroadcastQueueId.Value throws InvalidOperationException when the queue entry has
                // no id, before any database work.
                _db.AddInParameter(db_cmd, "@broadcast_queue_id", DbType.Int32, broadCastQueue.BroadcastQueueId.Value);
                _db.AddInParameter(db_cmd, "@school_id", DbType.Int32, SchoolId);
                // The error flag and the message are recorded as given. An entry without a
                // transmission error still sends whatever ErrorMessage holds.
                _db.AddInParameter(db_cmd, "@has_transmission_error", DbType.Boolean,
                                   broadCastQueue.HasTransmissionError);
                _db.AddInParameter(db_cmd, "@error_message", DbType.String, broadCastQueue.ErrorMessage);

                _db.ExecuteNonQuery(db_cmd);
            }
        }

        public IDataReader BroadcastWhitelistGet(Nullable<int> WhitelistId)
        {

            using (DbCommand db_cmd = _db.GetStoredProcCommand("dbo.broadcast_whitelist_get"))
            {
                _db.AddInParameter(db_cmd, "@school_id", DbType.Int32, SchoolId);
                // A null id adds no @whitelist_id, so the procedure's default applies; a value
                // narrows the read to that one entry.
                if (WhitelistId.HasValue)
                {
                    _db.AddInParameter(db_cmd, "@whitelist_id", DbType.Int32, WhitelistId.Value);
                }
                return _db.ExecuteReader(db_cmd);
            }
        }

        public void BroadcastWhitelistSave(IBroadcastWhitelist broadcastWhitelist)
        {
            using (DbCommand db_cmd = _db.GetStoredProcCommand("dbo.broadcast_whitelist_save"))
            {
                _db.AddInParameter(db_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(db_cmd, "@user_id", DbType.Int32, broadcastWhitelist.UserId);
                _db.AddInParameter(db_cmd, "@user_name", DbType.String, broadcastWhitelist.UserName);
                _db.AddInParameter(db_cmd, "@ec_user_id", DbType.Int32, broadcastWhitelist.EcUserId);
                _db.AddInParameter(db_cmd, "@ec_name", DbType.String, broadcastWhitelist.EcName);
                _db.AddInParameter(db_cmd, "@ec_relationship", DbType.String, broadcastWhitelist.EcRelationship);
                _db.AddInParameter(db_cmd, "@to_name", DbType.String, broadcastWhitelist.ToName);
                _db.AddInParameter(db_cmd, "@to_address", DbType.String, broadcastWhitelist.ToAddressOrNumber);
                // An entry without an id leaves @whitelist_id out, while the other seven fields
                // are always sent.
                if (broadcastWhitelist.WhitelistId != null)
                {
                    _db.AddInParameter(db_cmd, "@whitelist_id", DbType.Int32, broadcastWhitelist.WhitelistId.Value);
                }
                _db.ExecuteNonQuery(db_cmd);
            }
        }

        public void BroadcastBounceSave(int BroadcastQueueId, Nullable<int> BounceType, string BounceMessage, Nullable<int> BroadcastBounceId)
        {
            using (DbCommand dbCmd = _db.GetStoredProcCommand("dbo.broadcast_bounce_save"))
            {
                // Bounce records are keyed by queue entry and, unlike most calls here, carry no
                // SchoolId parameter.
                _db.AddInParameter(dbCmd, "@broadcast_queue_id", DbType.Int32, BroadcastQueueId);
                _db.AddInParameter(dbCmd, "@bounce_type_id", DbType.Int32, cNull.GetNull_Obsolete<int>(BounceType));
                // Casting to object fixes which cNull.GetNull overload handles the bounce message.
                _db.AddInParameter(dbCmd, "@bounce_message", DbType.String, cNull.GetNull((object)BounceMessage));
                _db.AddInParameter(dbCmd, "@broadcast_bounce_id", DbType.Int32, cNull.GetNull_Obsolete<int>(BroadcastBounceId));
                _db.ExecuteNonQuery(dbCmd);
            }
        }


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
    }
}
