/*
 * Two context lookups for grouped text. GroupTextGet returns a reader over a category's text
 * within a content type and context. TextGroupIDGet resolves the group id for a context label and
 * a content type.
 */
using System;
using System.Data;
using clEnum;

using quateBex.nBusObjInterfaces.nContent;

namespace quateBex
{
    public partial class cSqlDataProvider
    {
        public IDataReader GroupTextGet(int contentID, int categoryID, int contextLabelID, int contextValue)
        {
            // All four ids are required and sent as given; the reader comes from the album
            // category manage procedure and must be closed by the caller.
            using (System.Data.Common.DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_album_category_manage"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, contentID);
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, categoryID);
                _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, contextLabelID);
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, contextValue);

                return _db.ExecuteReader(dbCommand);
            }
        }
        public int TextGroupIDGet(int contextLabelID, string contentType)
        {
            using (System.Data.Common.DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_get_context_group"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, contextLabelID);
                _db.AddInParameter(dbCommand, "@content_type", DbType.String, contentType);
                // The group id comes back through this Int32 output parameter, not as a row, and
                // is read once ExecuteNonQuery has run; a null result makes Convert.ToInt32 throw.
                _db.AddOutParameter(dbCommand, "@group_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(dbCommand);
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@group_id"));
            }
        }
    }
}
