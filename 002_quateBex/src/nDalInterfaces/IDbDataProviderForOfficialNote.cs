/*
 * Declares official note calls: an inbox read filtered by status and type XML lists, dates, search
 * text, student and category, a detail read, note create and update, and upkeep of note types and
 * templates. Type and template detail reads return DataSet, which is filled in memory and can hold
 * several tables, while the lists return forward-only IDataReader streams.
 */
using System;
using System.Data;

using quateBex.nBusObjInterfaces.nOfficialNote;


namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForOfficialNote
    {
        IDataReader OfficialNoteInboxGet(int loggedInUserId, DateTime? lastDate, int? commentId, byte currentInd, string statusXml, string commentTypeXml, DateTime? fromDate, DateTime? toDate, string searchText, int? studentUserId, int? categoryId);
      
        IDataReader OfficialNoteInboxDetail(int commentId, int loggedInUserId, int? conversationId);

        IDataReader OfficialNoteTypeByStudentGet(string student);

        /// <summary>
        /// Create returns an IDataReader rather than an id, and takes a nullable preview flag
        /// alongside the note fields.
        /// </summary>
        IDataReader OfficialNoteCreate(int commentTypeId, string student, int? sectionId, string subjectLine, string comment,
         byte statusInd, string accessGroup, int masterUserId, bool? inboxInd, int? categoryId, int? templateId, int? conversationId, bool? preview);

        void OfficialNoteUpdate(int commentId, int commentTypeId, string subjectLine, string comment, byte statusInd, string accessGroup, bool reviewed, bool deleted, int masterUserId);

        IDataReader OfficialNoteTypeList(int? status, int categoryId);
        DataSet OfficialNoteTypeGet(int officialNoteTypeId);

        int OfficialNoteTypeSave(IOfficialNoteType officialNoteType);

        int OfficialNoteTypeDelete(int loggedInUser, IOfficialNoteType officialNoteType);

        int OfficialNoteTemplateSave(int loggedInUser, IOfficialNoteTemplate notetemp);

        IDataReader OfficialNoteTemplateGet(int loggedInUser, int? commentTypeId);

        int OfficialNoteTemplateDelete(int loggedInUser, IOfficialNoteTemplate notetemp);

        DataSet OfficialNoteTemplateDetailGet(int id);              
    }
}
