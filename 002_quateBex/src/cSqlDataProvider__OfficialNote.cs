/*
 * Reads official student notes through three stored procedures: a filtered inbox list, the detail
 * of one note, and the note types for a student. Every call is scoped by SchoolId and returns an
 * open IDataReader that the caller must close. The inbox call takes many optional filters, each
 * sent either through cNull.GetNull or as the caller's nullable value.
 */
using System;
using System.Data;
using System.Data.Common;
using quateBex.nDalInterfaces;

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProviderForOfficialNote
    {
        /// <summary>
        /// Gets the inbox of Official Notes
        /// </summary>
        /// <param name="lastDate">Grid is displaying all records before this date. If this value has not value, the grid will display the most records.</param>
        /// <param name="commentId">User wants to view detail of this comment.</param>
        /// <param name="currentInd">Standard flag</param>
        public IDataReader OfficialNoteInboxGet(
            int loggedInUserId,
            Nullable<DateTime> lastDate,
            Nullable<int> commentId,
            byte currentInd,
            string statusXml,
            string commentTypeXml,
            Nullable<DateTime> fromDate,
            Nullable<DateTime> toDate,
            string searchText,
            Nullable<int> studentUserId, 
            Nullable<int> categoryId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_comment_inbox_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // Dates, XML filters and the search text go through cNull.GetNull. commentId and
                // studentUserId, by contrast, are passed as the nullable values themselves.
                _db.AddInParameter(dbCommand, "@view_date", DbType.DateTime, cNull.GetNull(lastDate));
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@view_comment_id", DbType.Int32, commentId);
                _db.AddInParameter(dbCommand, "@current_ind", DbType.Byte, currentInd);
                // The status and comment-type filters are declared as String rather than Xml, so
                // their XML reaches the procedure as plain text.
                _db.AddInParameter(dbCommand, "@status_xml", DbType.String, cNull.GetNull((object)statusXml));
                _db.AddInParameter(dbCommand, "@comment_type_xml", DbType.String, cNull.GetNull((object)commentTypeXml));
                _db.AddInParameter(dbCommand, "@from_date", DbType.DateTime, cNull.GetNull(fromDate));
                _db.AddInParameter(dbCommand, "@to_date", DbType.DateTime, cNull.GetNull(toDate));
                _db.AddInParameter(dbCommand, "@search_text", DbType.String, cNull.GetNull((object)searchText));
                _db.AddInParameter(dbCommand, "@student_user_id", DbType.Int32, studentUserId);
                // @category_id is added only when a category is given; otherwise the procedure's
                // declared default applies.
                if(categoryId.HasValue){
                    _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, categoryId);
                }

                return _db.ExecuteReader(dbCommand);
            }
        }
        public IDataReader OfficialNoteInboxDetail(
                int commentId, 
                int loggedInUserId,
                Nullable<int> conversationId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_comment_inbox_detail"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@comment_id", DbType.Int32, commentId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                // conversationId is optional in the same way: a null leaves @conversation_id out
                // of the call.
                if (conversationId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@conversation_id", DbType.Int32, conversationId);
                }

                return _db.ExecuteReader(dbCommand);
            }
        }
        public IDataReader OfficialNoteTypeByStudentGet(string student)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_comment_types_get_bystudent"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // Casting to object selects the object overload of cNull.GetNull for the student
                // text.
                _db.AddInParameter(dbCommand, "@student", DbType.String, cNull.GetNull((object)student));

                return _db.ExecuteReader(dbCommand);
            }
        }

    }
}
