/*
 * Runs the stored-procedure calls for conversation messages: saving a message, archiving or
 * restoring a conversation for one user, and reading a conversation. Each method builds its
 * command in a using block and always sends the current SchoolId first, together with the acting
 * user's id, so every call is scoped to one school and one user.
 */
using System;
using System.Data;
using System.Data.Common;
using quateBex.nBusObjInterfaces.nMessage;
using quateBex.nDalInterfaces;
using clEnum;

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProviderForMessage
    {
        /// <summary>
        /// Save a message for a conversation.
        /// </summary>
        public int MessageSave(int loggedInUser, IMessage message)
        {
            int returnVal;

            using (DbCommand db_cmd = _db.GetStoredProcCommand("dbo.message_save"))
            {
                _db.AddInParameter(db_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(db_cmd, "@from_user_id", DbType.Int32, loggedInUser);
                // @recip_ids is always sent as a database null, so this call never supplies a
                // recipient list of its own.
                _db.AddInParameter(db_cmd, "@recip_ids", DbType.Xml, DBNull.Value);
                _db.AddInParameter(db_cmd, "@mc_id", DbType.String, message.ConversationId);
                _db.AddInParameter(db_cmd, "@body", DbType.String, message.Body);

                // @mpg_id is added only when the message already has an id. When it is left out,
                // SQL Server uses the procedure's declared default for it, or rejects the call if
                // the procedure declares none.
                if (message.MessageId != null)
                {
                    _db.AddInParameter(db_cmd, "@mpg_id", DbType.Int32, cNull.GetNull(message.MessageId.Value));
                }

                // The result is the first column of the first row. Convert.ToInt32 turns a missing
                // row (null) into 0 but throws on a database null.
                returnVal = Convert.ToInt32(_db.ExecuteScalar(db_cmd));
            }
            return returnVal;
        }

        /// <summary>
        /// Archive conversation for logged in user
        /// </summary>
        public int ConversationArchive(int loggedInUser, IConversation conversation, bool unArchive)
        {
            int returnVal;

            using (DbCommand db_cmd = _db.GetStoredProcCommand("dbo.message_conv_archive"))
            {
                _db.AddInParameter(db_cmd, "@school_id", DbType.Int32, SchoolId);
                // ConversationId.Value throws InvalidOperationException when the conversation has
                // no id, before any database work starts.
                _db.AddInParameter(db_cmd, "@conversation_id", DbType.Int32, conversation.ConversationId.Value);
                _db.AddInParameter(db_cmd, "@user_id", DbType.Int32, loggedInUser);
                // The flag is inverted: unArchive true sends @archive_conv false, and unArchive
                // false sends true.
                _db.AddInParameter(db_cmd, "@archive_conv", DbType.Boolean, !unArchive);

                _db.ExecuteNonQuery(db_cmd);

                // The value returned is the caller's own conversation id, read back once the
                // procedure succeeds, not a database result.
                returnVal = conversation.ConversationId.Value;
            }

            return returnVal;
        }

        public IDataReader MessageConversationGet(int conversationId, int loggedInUserId, bool markAsRead, DateTime startDate, int archiveStatus)
        {
            using (DbCommand db_cmd = _db.GetStoredProcCommand("dbo.message_conversation_get"))
            {
                _db.AddInParameter(db_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(db_cmd, "@mc_id", DbType.Int32, conversationId);
                _db.AddInParameter(db_cmd, "@to_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(db_cmd, "@mark_as_read", DbType.Boolean, markAsRead);
                
                // DateTime.MinValue means no start date. The parameter is then left out, which
                // also keeps a value below SQL Server's datetime range (year 1753) from being
                // sent.
                if (startDate != System.DateTime.MinValue)
                {
                    _db.AddInParameter(db_cmd, "@as_of", DbType.DateTime, startDate);
                }
                _db.AddInParameter(db_cmd, "@archived_status", DbType.Int32, archiveStatus);

                // The command is disposed on return, but the reader goes to the caller, who must
                // close it.
                return _db.ExecuteReader(db_cmd);
            }
        }
    }
}
