/*
 * Two content calls scoped to SchoolId: one reads the sub-categories of a category for a content
 * type and an optional context, and the other copies existing content into sections from two XML
 * documents.
 */
using System;
using System.Data;

using clEnum;

namespace quateBex
{
    public partial class cSqlDataProvider
    {
        public IDataReader GetSubCategories(int categoryId, cEnum.ContentEnum contentId, int? contextLabelId, int? contextValue)
        {
            using (System.Data.Common.DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_subcategory_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                // The ContentEnum value passed in is sent as the content id.
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, contentId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, categoryId);
                // Context label and context value are independent: either can be given alone, and
                // a null one is left out so the procedure uses its default.
                if( contextLabelId != null) _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, contextLabelId.Value);
                if( contextValue != null) _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, contextValue.Value);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public void ImportExistingContent(string sectionXml, string contentXml, int lastModifiedUserId)
        {
            using (System.Data.Common.DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_group_content_copy_save "))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                // Both documents are bound as DbType.Xml rather than as strings, so they must be
                // well-formed XML for the call to succeed.
                _db.AddInParameter(dbCommand, "@section_xml", DbType.Xml, sectionXml);
                _db.AddInParameter(dbCommand, "@content_xml", DbType.Xml, contentXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifiedUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }
    }
}
