/*
 * Wraps stored procedures for video categories, form fields, form answers and form category lists,
 * each scoped to the school in SchoolId. Every method follows one pattern: it builds a
 * stored-procedure command from _db, adds @school_id first, adds the call's own inputs, then
 * either runs the command for an output @return_id or hands back an open data reader. Save methods
 * read the saved key from that output parameter after ExecuteNonQuery. The delete and list methods
 * return the reader for the caller to consume and close. No state is kept between calls beyond _db
 * and SchoolId.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;

using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using clEnum;

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProviderForCM
    {
        /// <summary>
        /// Saves the category.
        /// </summary>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <param name="categoryId">The category id.</param>
        /// <param name="category">The category.</param>
        public int VideoCategorySave(int loggedInUserId, int categoryId, IVideoCategory category)
        {
            // The category name is taken from group_name and the display flags from the category
            // object, but the image size limits are not taken from it.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_category_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                // The content id is fixed at 167, the same value VideoCategoryDelete sends, so
                // save and delete address the same content id.
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, (int)clEnum.cEnum.ContentEnum.VIDEO_CATEGORY);
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, categoryId);
                _db.AddInParameter(dbCommand, "@short_description", DbType.String, category.group_name);
                _db.AddInParameter(dbCommand, "@long_description_ind", DbType.Int32, category.LongDescriptionInd);
                // Photo limits are not set by this save: the photo count is always zero, and every
                // size bound and the preview URL below are passed as null whatever the category
                // holds.
                _db.AddInParameter(dbCommand, "@max_photo", DbType.Int32, 0);
                _db.AddInParameter(dbCommand, "@standard_max_height", DbType.Int32, null);
                _db.AddInParameter(dbCommand, "@standard_max_width", DbType.Int32, null);
                _db.AddInParameter(dbCommand, "@zoom_max_height", DbType.Int32, null);
                _db.AddInParameter(dbCommand, "@zoom_max_width", DbType.Int32, null);
                _db.AddInParameter(dbCommand, "@thumb_max_height", DbType.Int32, null);
                _db.AddInParameter(dbCommand, "@thumb_max_width", DbType.Int32, null);
                _db.AddInParameter(dbCommand, "@photo_title_ind", DbType.Int32, category.TitleInd);
                _db.AddInParameter(dbCommand, "@photo_caption_ind", DbType.Int32, category.CaptionInd);
                _db.AddInParameter(dbCommand, "@photo_description_ind", DbType.Int32, category.DescriptionInd);
                _db.AddInParameter(dbCommand, "@used_in", DbType.Int32, category.UsedIn);
                _db.AddInParameter(dbCommand, "@preview_url", DbType.String, null);
                _db.AddInParameter(dbCommand, "@public_group_ind", DbType.Boolean, category.PublicGroupInd);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@is_public", DbType.Int16, category.IsPublic);
                _db.AddInParameter(dbCommand, "@security_roles_xml", DbType.String, category.SecurityRolesXml);
                // Size 4 is the byte width of an Int32; the procedure writes the saved category's
                // id here, and the method reads it back as its result.
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);
                // ExecuteNonQuery must finish before the output parameter is read; if the
                // procedure leaves @return_id null, Convert.ToInt32 on the DBNull value throws
                // InvalidCastException.
                _db.ExecuteNonQuery(dbCommand);

                // Return the value of category id, returned from the call
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));
            }
        }

        /// <summary>
        /// Deletes the category.
        /// </summary>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <param name="categoryId">The category id.</param>
        public IDataReader VideoCategoryDelete(int loggedInUserId, int categoryId)
        {
            // The delete runs the album category procedure, keyed by school, the same fixed
            // content id 167 used by VideoCategorySave, and the category id.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_album_category_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, (int)clEnum.cEnum.ContentEnum.VIDEO_CATEGORY);
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, categoryId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                // Returns whatever result set the delete procedure produces; the caller owns the
                // reader and must dispose it so its connection is released.
                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader FormFieldsGetPC(int userId, int formId, bool? queryType)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_form_fields_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@form_id", DbType.Int32, formId);
                // A null queryType is treated as false, so callers may omit the choice.
                _db.AddInParameter(dbCommand, "@query_type", DbType.Int32, queryType ?? false);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, userId);

                // The reader is handed back still open, and the caller must read and close it.
                IDataReader dataReader = _db.ExecuteReader(dbCommand);

                return dataReader;
            }
        }

        public int FormDataSavePC(int userId, int formId, string xmlData)
        {

            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_form_data_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@form_id", DbType.Int32, formId);
                // The answers arrive as one XML string that is passed on unchanged, with no
                // checking here, so its shape must already match what the procedure expects.
                _db.AddInParameter(dbCommand, "@form_xml_data", DbType.String, xmlData);
                _db.AddInParameter(dbCommand, "@entered_user_id", DbType.Int32, userId);
                // The procedure reports the id of the stored form answers through this Int32
                // output, which becomes the return value.
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(dbCommand);

                // Return the value of form_data_id, returned from the call
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));
            }
        }

        /// <summary>
        /// Gets the category list.
        /// </summary>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <param name="search">Search text for category name.</param>
        /// <param name="rowsPerPage">The Number of rows listed per page.</param>
        /// <param name="pageNumber">The page number.</param>
        public IDataReader FormContentCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            // Search text, page size and page number are optional, and each is added only when
            // given.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pm_get_forms"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);

                // Both null and empty search text leave @cat_name out, so the procedure falls back
                // to its own default for it; for example, search "" sends no name filter.
                if (!String.IsNullOrEmpty(search))
                {
                    _db.AddInParameter(dbCommand, "@cat_name", DbType.String, search);
                }

                // Page size and page number are checked independently. For example, rowsPerPage 20
                // with pageNumber null adds @rows_per_page alone.
                if (rowsPerPage != null)
                {
                    _db.AddInParameter(dbCommand, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                }

                if (pageNumber != null)
                {
                    _db.AddInParameter(dbCommand, "@page_number", DbType.Int32, pageNumber.Value);
                }

                return _db.ExecuteReader(dbCommand);
            }
        }
    }
}
