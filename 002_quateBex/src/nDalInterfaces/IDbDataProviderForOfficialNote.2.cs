/*
 * Declares the database contract for official notes: inbox listing and detail, note creation and
 * update, and note types and templates. Reads return IDataReader, or DataSet for single type and
 * template detail. Saves and deletes of types and templates return an int.
 */
using System;
using System.Data;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForOfficialNote
    {
        /// <summary>
        /// The status and comment type filters arrive as XML strings; lastDate and commentId are
        /// nullable, as are the date range, student and category.
        /// </summary>
        IDataReader OfficialNoteInboxGet(int loggedInUserId, 
            DateTime? lastDate, 
            int? commentId, 
            byte currentInd,
            string statusXml, 
            string commentTypeXml, 
            DateTime? fromDate, 
            DateTime? toDate,
            string searchText, 
            int? studentUserId, 
            int? categoryId);

        IDataReader OfficialNoteInboxDetail(int commentId, int loggedInUserId, int? conversationId);

        IDataReader OfficialNoteTypeByStudentGet(string student);

        /// <summary>
        /// student is a string, as in OfficialNoteTypeByStudentGet; creation returns an
        /// IDataReader, while OfficialNoteUpdate returns nothing.
        /// </summary>
        IDataReader OfficialNoteCreate(int commentTypeId, 
            string student, 
            int? sectionId, 
            string subjectLine, 
            string comment, 
            byte statusInd, 
            string accessGroup,
            int masterUserId, 
            bool? inboxInd, 
            int? categoryId, 
            int? templateId, 
            int? conversationId, 
            bool? preview);

        void OfficialNoteUpdate(int commentId,
            int commentTypeId,
            string subjectLine, 
            string comment, 
            byte statusInd, 
            string accessGroup, 
            bool reviewed, 
            bool deleted,
            int masterUserId);

        IDataReader OfficialNoteTypeList(int? status, int categoryId);

        DataSet OfficialNoteTypeGet(int officialNoteTypeId);

        int OfficialNoteTypeSave(nBusObjInterfaces.nOfficialNote.IOfficialNoteType officialNoteType);

        int OfficialNoteTypeDelete(int loggedInUser, nBusObjInterfaces.nOfficialNote.IOfficialNoteType officialNoteType);

        int OfficialNoteTemplateSave(int loggedInUser, nBusObjInterfaces.nOfficialNote.IOfficialNoteTemplate notetemp);

        IDataReader OfficialNoteTemplateGet(int loggedInUser, int? commentTypeId);

        int OfficialNoteTemplateDelete(int loggedInUser, nBusObjInterfaces.nOfficialNote.IOfficialNoteTemplate notetemp);

        DataSet OfficialNoteTemplateDetailGet(int id);
    }
}
