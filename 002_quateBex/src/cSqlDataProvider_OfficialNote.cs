/*
 * Reads and writes official student notes, their types and their templates through stored
 * procedures on the shared `_db` database object. Each method builds one stored-procedure command,
 * adds its parameters, runs it and disposes the command when it returns. Most calls send
 * `SchoolId` first, so every row is scoped to the current school. Methods that return an
 * `IDataReader` hand the caller an open reader, which the caller must close to release its
 * connection. Methods that return a `DataSet` come back fully loaded in memory. No method depends
 * on another having been called first.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

using quateBex.nBusObjInterfaces.nOfficialNote;

namespace quateBex
{
    public partial class cSqlDataProvider
    {
        /// <summary>
        /// Saves a new note for one student and returns the procedure's result rows as an open
        /// reader rather than as an id. The caller must read and close it.
        /// </summary>
        public IDataReader OfficialNoteCreate(int commentTypeId, string student
            , int? sectionId, string subjectLine, string comment, byte statusInd, string accessGroup
            , int masterUserId, bool? inboxInd, int? categoryId, int? templateId, int? conversationId, bool? preview)
        {
            using (DbCommand cmd_CO = _db.GetStoredProcCommand("dbo.si_comment_save"))
            {
                _db.AddInParameter(cmd_CO, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd_CO, "@comment_type_id", DbType.Int32, commentTypeId);
                _db.AddInParameter(cmd_CO, "@student", DbType.String, student);
                // `sectionId` and `accessGroup` go through `cNull.GetNull`, while the other values
                // here are sent exactly as given.
                _db.AddInParameter(cmd_CO, "@section_id", DbType.Int32, cNull.GetNull(sectionId));
                _db.AddInParameter(cmd_CO, "@subject_line", DbType.String, subjectLine);
                _db.AddInParameter(cmd_CO, "@comment", DbType.String, comment);
                _db.AddInParameter(cmd_CO, "@status_ind", DbType.Byte, statusInd);
                _db.AddInParameter(cmd_CO, "@access_group", DbType.String, cNull.GetNull(accessGroup));
                _db.AddInParameter(cmd_CO, "@last_modify_user_id", DbType.Int32, masterUserId);
                // `inboxInd` is always added, even when it has no value, unlike the four optional
                // values below.
                _db.AddInParameter(cmd_CO, "@inbox_ind", DbType.Boolean, inboxInd);
                // Each of these four parameters is added only when it has a value. For example, a
                // null `templateId` leaves `@template_id` off the command entirely instead of
                // sending it as null.
                if (categoryId.HasValue) { _db.AddInParameter(cmd_CO, "@category_id", DbType.Int32, categoryId); }
                if (templateId.HasValue) { _db.AddInParameter(cmd_CO, "@template_id", DbType.Int32, templateId); }
                if (conversationId.HasValue) { _db.AddInParameter(cmd_CO, "@conversation_id", DbType.Int32, conversationId); }
                if (preview.HasValue) { _db.AddInParameter(cmd_CO, "@preview", DbType.Boolean, preview); }

                return _db.ExecuteReader(cmd_CO);
            }
        }

        /// <summary>
        /// Updates an existing note by `commentId` through the worklist save procedure. `reviewed`
        /// and `deleted` are always sent, so marking a note deleted goes through this same call
        /// with `deleted` true. No row count or result is returned, so failure shows only as an
        /// exception.
        /// </summary>
        public void OfficialNoteUpdate(int commentId, int commentTypeId, string subjectLine
            , string comment, byte statusInd, string accessGroup, bool reviewed
            , bool deleted, int masterUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_comment_worklist_item_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@comment_id", DbType.Int32, commentId);
                _db.AddInParameter(cmd, "@comment_type_id", DbType.Int32, commentTypeId);
                _db.AddInParameter(cmd, "@subject_line", DbType.String, subjectLine);
                _db.AddInParameter(cmd, "@comment", DbType.String, comment);
                _db.AddInParameter(cmd, "@status_ind", DbType.Byte, statusInd);
                _db.AddInParameter(cmd, "@access_group", DbType.String, cNull.GetNull(accessGroup));
                _db.AddInParameter(cmd, "@reviewed", DbType.Boolean, reviewed);
                _db.AddInParameter(cmd, "@deleted", DbType.Boolean, deleted);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, masterUserId);

                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Returns every result set of the type procedure as a `DataSet` loaded in memory, so
        /// nothing stays open after return, unlike the reader methods here.
        /// </summary>
        public DataSet OfficialNoteTypeGet(int officialNoteTypeId)
        {
            using (System.Data.Common.DbCommand cmd_CO = _db.GetStoredProcCommand("dbo.si_comment_type_get"))
            {
                _db.AddInParameter(cmd_CO, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd_CO, "@comment_type_id", DbType.Int32, officialNoteTypeId);

                return _db.ExecuteDataSet(cmd_CO);
            }
        }

        /// <summary>
        /// `status` is optional and left off the command when null, but `categoryId` is always
        /// sent. The caller owns the returned reader.
        /// </summary>
        public IDataReader OfficialNoteTypeList(int? status, int categoryId)
        {
            using (System.Data.Common.DbCommand cmd_CO = _db.GetStoredProcCommand("dbo.si_comment_types_get"))
            {
                _db.AddInParameter(cmd_CO, "@school_id", DbType.Int32, SchoolId);
                if (status.HasValue)
                { _db.AddInParameter(cmd_CO, "@status", DbType.Int32, status); }
                _db.AddInParameter(cmd_CO, "@category_id", DbType.Int32, categoryId);

                return _db.ExecuteReader(cmd_CO);
            }
        }

        /// <summary>
        /// Inserts or updates a type in one call, passing grade levels, access groups and template
        /// ids as XML parameters. The first column of the first row becomes the return value
        /// through `Convert.ToInt32`: a null scalar, as when no row comes back, gives 0, while a
        /// `DBNull` value throws `InvalidCastException`.
        /// </summary>
        public int OfficialNoteTypeSave(IOfficialNoteType officialNoteType)
        {
            using (System.Data.Common.DbCommand cmd_CO = _db.GetStoredProcCommand("dbo.si_comment_type_save"))
            {
                _db.AddInParameter(cmd_CO, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd_CO, "@comment_type_id", DbType.Int32, officialNoteType.OfficialNoteTypeId);
                _db.AddInParameter(cmd_CO, "@short_description", DbType.String, officialNoteType.ShortDescription);
                _db.AddInParameter(cmd_CO, "@sort_order", DbType.Int32, officialNoteType.SortOrder);
                _db.AddInParameter(cmd_CO, "@approval_required", DbType.Boolean, officialNoteType.ApprovalRequired);
                _db.AddInParameter(cmd_CO, "@email_on_create", DbType.Boolean, officialNoteType.EmailOnCreate);
                _db.AddInParameter(cmd_CO, "@inactive", DbType.Boolean, officialNoteType.Inactive);
                _db.AddInParameter(cmd_CO, "@current_year_only", DbType.Boolean, officialNoteType.CurrentYearOnly);
                _db.AddInParameter(cmd_CO, "@grade_level", DbType.Xml, officialNoteType.GradeLevelXml);
                _db.AddInParameter(cmd_CO, "@access_group", DbType.Xml, officialNoteType.AccessGroupXml);
                _db.AddInParameter(cmd_CO, "@last_modify_user_id", DbType.Int32, officialNoteType.last_modify_user_id);
                _db.AddInParameter(cmd_CO, "@category_id", DbType.Int32, officialNoteType.CategoryId);
                _db.AddInParameter(cmd_CO, "@template_id_list", DbType.Xml, officialNoteType.TemplateXml);

                return Convert.ToInt32(_db.ExecuteScalar(cmd_CO));
            }
        }
        
        // delete comment type from DB
        public int OfficialNoteTypeDelete(int loggedInUser, IOfficialNoteType officialNoteType)
        {
            // The modifying user sent here is loggedInUser. The method returns 0 whenever the
            // procedure runs without throwing.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_comment_type_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@comment_type_id", DbType.Int32, officialNoteType.OfficialNoteTypeId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);

                _db.ExecuteNonQuery(cmd);

                return 0;
            }
        }

        /// <summary>
        /// Saves a template with its layout flags, placeholder XML and mode. The result is always
        /// 0, so success shows only as the absence of an exception. The modifying user comes from
        /// `loggedInUser` here, not from a property of the template.
        /// </summary>
        public int OfficialNoteTemplateSave(int loggedInUser, IOfficialNoteTemplate notetemp)
        {
           using (DbCommand cmd_session = _db.GetStoredProcCommand("dbo.comm_temp_save"))
           {
               _db.AddInParameter(cmd_session, "@school_id", DbType.Int32, SchoolId);
               _db.AddInParameter(cmd_session, "@template_id", DbType.Int32, notetemp.TemplateId);
               _db.AddInParameter(cmd_session, "@description", DbType.String, notetemp.Description);
               _db.AddInParameter(cmd_session, "@template_type", DbType.Int32, notetemp.TemplateType);
               _db.AddInParameter(cmd_session, "@template_style", DbType.Int32, notetemp.TemplateStyle);
               _db.AddInParameter(cmd_session, "@status", DbType.Int32, notetemp.Status);
               _db.AddInParameter(cmd_session, "@body", DbType.String, notetemp.Body);
               _db.AddInParameter(cmd_session, "@school_logo", DbType.Boolean, notetemp.SchoolLogo);
               _db.AddInParameter(cmd_session, "@school_watermark", DbType.Boolean, notetemp.SchoolWatermark);
               _db.AddInParameter(cmd_session, "@last_modify_user_id", DbType.Int32, loggedInUser);
               
                
               // The category, placeholder, mode, new-id and subject values are all sent
               // unconditionally. `PlaceHolderXml` goes as `DbType.String`, not as `DbType.Xml` as
               // in `OfficialNoteTypeSave`.
               _db.AddInParameter(cmd_session, "@app_category_id", DbType.Int32, notetemp.AppCategoryId);
               _db.AddInParameter(cmd_session, "@placeholder_xml", DbType.String, notetemp.PlaceHolderXml);
               _db.AddInParameter(cmd_session, "@template_mode", DbType.Int32, notetemp.TemplateMode);
               _db.AddInParameter(cmd_session, "@new_template_id", DbType.Int32, notetemp.NewTemplateId);
               _db.AddInParameter(cmd_session, "@subject_line", DbType.String, notetemp.SubjectLine);

               _db.ExecuteNonQuery(cmd_session);

           }
            return 0;
        }

        /// <summary>
        /// Lists templates for `loggedInUser`, with the application category and template mode
        /// fixed at 34 and 2 rather than taken from the caller. `commentTypeId` narrows the request
        /// only when it has a value.
        /// </summary>
        public IDataReader OfficialNoteTemplateGet(int loggedInUser, int? commentTypeId)
        {
            using (DbCommand cmd_session = _db.GetStoredProcCommand("dbo.comm_temp_user_temp_get"))
            {
                _db.AddInParameter(cmd_session, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd_session, "@user_id", DbType.Int32, loggedInUser);
                _db.AddInParameter(cmd_session, "@app_category_id", DbType.Int32, 34);
                _db.AddInParameter(cmd_session, "@template_mode", DbType.Int32, 2);
                if (commentTypeId.HasValue) { _db.AddInParameter(cmd_session, "@comment_type_id", DbType.Int32, commentTypeId); }

                return _db.ExecuteReader(cmd_session);
            }
        }

        /// <summary>
        /// Deletes by school and template id alone and always returns 0 once the procedure
        /// completes.
        /// </summary>
        public int OfficialNoteTemplateDelete(int loggedInUser, IOfficialNoteTemplate notetemp)
        {
            using (DbCommand cmd_session = _db.GetStoredProcCommand("dbo.comm_temp_delete"))
            {
                _db.AddInParameter(cmd_session, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd_session, "@template_id", DbType.Int32, notetemp.TemplateId);

                _db.ExecuteNonQuery(cmd_session);

            }
            return 0;
        }

        /// <summary>
        /// Loads one template by id into a `DataSet`. In contrast, `OfficialNoteTemplateGet` lists
        /// templates per user through an open reader.
        /// </summary>
        public DataSet OfficialNoteTemplateDetailGet(int id)
        {
            using (System.Data.Common.DbCommand cmd_CO = _db.GetStoredProcCommand("dbo.comm_temp_get"))
            {
                _db.AddInParameter(cmd_CO, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd_CO, "@template_id", DbType.Int32, id);
                
                return _db.ExecuteDataSet(cmd_CO);
            }

        }

    }
}
