/*
 * Saves, deletes and lists content widgets through stored procedures scoped to `SchoolId`. Save
 * and delete both take a caller-built groups XML string and pass it through unchanged as a plain
 * string parameter. The listing returns an open reader that the caller must close.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

using quateBex.nBusObjInterfaces.nContent;

namespace quateBex
{
    public partial class cSqlDataProvider
    {
        /// <summary>
        /// The returned id is the first column of the first row, converted with `Convert.ToInt32`:
        /// a null scalar yields 0 and `DBNull` throws. `ShortDescription` is sent as the widget
        /// name, and `LongDescription` passes through `cNull.GetNull`.
        /// </summary>
        public int WidgetSave(int loggedInUserId, string groupXml, IWidget widgetObj)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_widget_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@widget_id", DbType.Int32, widgetObj.WidgetId);
                _db.AddInParameter(cmd, "@widget_name", DbType.String, widgetObj.ShortDescription);
                _db.AddInParameter(cmd, "@widget_description", DbType.String, cNull.GetNull(widgetObj.LongDescription));
                _db.AddInParameter(cmd, "@groups_xml", DbType.String, groupXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);

                return Convert.ToInt32(_db.ExecuteScalar(cmd));
            }
        }

        /// <summary>
        /// `needApproval` and `option` are passed as given. Nothing is returned, so failure shows
        /// only as an exception.
        /// </summary>
        public void WidgetDelete(int loggedInUserId, string groupXml, int needApproval, int option, IWidget widgetObj)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_widget_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@widget_id", DbType.Int32, widgetObj.WidgetId);
                _db.AddInParameter(cmd, "@groups_xml", DbType.String, groupXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@need_approval", DbType.Boolean, needApproval);
                _db.AddInParameter(cmd, "@option", DbType.Int32, option);

                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Filters widgets by group and by a context label and value pair; all three are always
        /// sent.
        /// </summary>
        public IDataReader WidgetGet(int groupId, int contextLabelId, int contextValue)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_widgets_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, contextLabelId);
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, contextValue);

                return _db.ExecuteReader(cmd);
            }
        }
    }
}
