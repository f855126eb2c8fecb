/*
 * Handles class-note messages: listing them by context and type, reading one, saving one, deleting
 * one, and reading the recipient source for a school year. Every call carries SchoolId. Messages
 * are placed by a context label and a context value alongside their id. MessagePodiumSave returns
 * the id the procedure reports through @return_id. The list, detail and recipient calls return
 * open readers the caller must close.
 */
using System;
using System.Data;


using quateBex.nBusObjInterfaces.nContent;
using clEnum;

namespace quateBex
{
    public partial class cSqlDataProvider
    {
        /// <summary>
        /// Unlike most list methods here, the nullable context value, row count and year are always
        /// added, even when null, instead of being left out.
        /// </summary>
        public IDataReader MessagePodiumList(int loggedInUserId, int contextLabelId, int? contextValue, int messageType, int? numRows, int? year)
        {
            using (System.Data.Common.DbCommand dbCommand = _db.GetStoredProcCommand("dbo.vClassNotes"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, contextLabelId);
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, contextValue);
                _db.AddInParameter(dbCommand, "@message_type", DbType.Int32, messageType);
                _db.AddInParameter(dbCommand, "@num_rows", DbType.Int32, numRows);
                _db.AddInParameter(dbCommand, "@year", DbType.Int32, year);

                return _db.ExecuteReader(dbCommand);
            }
        }
        /// <summary>
        /// Looks up one message by school and message id.
        /// </summary>
        public IDataReader MessagePodiumDetail(int loggedInUserId, int messageId)
        {
            using (System.Data.Common.DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_message_view_detail"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@message_id", DbType.Int32, messageId);
                return _db.ExecuteReader(dbCommand);
            }
        }
        /// <summary>
        /// Builds the save call from the message object; several inputs are sent only under a
        /// condition, so an unset one falls back to the procedure's default.
        /// </summary>
        public int MessagePodiumSave(int loggedInUser, IMessagePodium message)
        {
            using (System.Data.Common.DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_message_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUser);
                _db.AddInParameter(dbCommand, "@message_type", DbType.Int32, message.Type);
                // An Id of 0 or less leaves @message_id out, and a ParentMessageId of 0 or less
                // leaves @parent_message_id out; for example, Id 0 with ParentMessageId 12 sends
                // only the parent id.
                if (message.Id > 0) _db.AddInParameter(dbCommand, "@message_id", DbType.Int32, message.Id);
                if (message.ParentMessageId > 0) _db.AddInParameter(dbCommand, "@parent_message_id", DbType.Int32, message.ParentMessageId);
                _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, message.ContextLabelId);
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, message.ContextValue);
                _db.AddInParameter(dbCommand, "@message_text", DbType.String, cNull.GetNull(message.Text));
                _db.AddInParameter(dbCommand, "@insert_date", DbType.DateTime, cNull.GetNull(message.insert_date));
                // The three flags are added only when true and are bound as Int32; a false flag is
                // not sent as false but left to the procedure's default.
                if (message.ApprovalInd) _db.AddInParameter(dbCommand, "@approval_ind", DbType.Int32, message.ApprovalInd);
                if (message.PublishInd) _db.AddInParameter(dbCommand, "@publish_ind", DbType.Int32, message.PublishInd);
                if (message.EmailInd) _db.AddInParameter(dbCommand, "@email_ind", DbType.Int32, message.EmailInd);
                _db.AddInParameter(dbCommand, "@photos_xml", DbType.String, cNull.GetNull(message.PhotoXml));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.String, loggedInUser);
                // The procedure writes the saved message's id here; it is read after
                // ExecuteNonQuery and converted, which throws if the value comes back null.
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(dbCommand);
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));
            }
        }
        /// <summary>
        /// Deletes a message identified by its id together with its context label and value, all
        /// taken from the message object; nothing is returned.
        /// </summary>
        public void MessagePodiumDelete(int loggedInUser, IMessagePodium message)
        {
            using (System.Data.Common.DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_message_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUser);
                _db.AddInParameter(dbCommand, "@message_id", DbType.Int32, message.Id);
                _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, message.ContextLabelId);
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, message.ContextValue);
                _db.ExecuteNonQuery(dbCommand);
            }
        }
        /// <summary>
        /// Reads recipient sources for a user in one school year, chosen by its label text.
        /// </summary>
        public IDataReader MessageRecipSource(int loggedInUserId, string schoolYearLabel)
        {
            using (System.Data.Common.DbCommand dbCommand = _db.GetStoredProcCommand("dbo.message_recip_source"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYearLabel);

                return _db.ExecuteReader(dbCommand);
            }
        }    
    }
}
