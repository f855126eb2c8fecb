/*
 * Reads newsletter content for the current school: polls and announcements, picked either by a
 * date window or by an XML content description, plus the theme list and each theme's detail,
 * content and style. Every method builds a stored-procedure command on the shared _db, adds its
 * parameters, and returns an open IDataReader. The using block disposes only the command. The
 * reader belongs to the caller, who must close or dispose it to release its connection. Poll and
 * announcement calls send @school_id from SchoolId, but the four theme calls send no school at
 * all.
 */
using System;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace quateBex
{
    public partial class cSqlDataProvider : nProvider.cSqlDataProviderBase
    {
        /// <summary>
        /// Filters polls by a context label and value within a date range. StartDate and EndDate
        /// are sent as DbType.Date, so the time of day is dropped: a start of 14:30 on a given day
        /// reaches the procedure as that calendar day only.
        /// </summary>
        public System.Data.IDataReader PushpagePollsGet(int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pu_poll_get"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@context_label_id", DbType.Int32, ContextLabelID);
                _db.AddInParameter(dbcmd, "@context_value", DbType.Int32, ContextValue);
                _db.AddInParameter(dbcmd, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(dbcmd, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(dbcmd);
            }
        }


        /// <summary>
        /// Same name as the method above but a different procedure, pu_poll_data_get. The content
        /// description goes as a typed Xml parameter, so text that is not well-formed XML makes the
        /// call fail when the command runs.
        /// </summary>
        public System.Data.IDataReader PushpagePollsGet(string ContentXML)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pu_poll_data_get"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@content_xml", DbType.Xml, ContentXML);
                return _db.ExecuteReader(dbcmd);
            }
        }


        public System.Data.IDataReader PushpageAnnouncementGet(int CategoryID, DateTime StartDate, DateTime EndDate)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pu_announcement_get"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@category_id", DbType.Int32, CategoryID);
                _db.AddInParameter(dbcmd, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(dbcmd, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(dbcmd);
            }
        }


        public System.Data.IDataReader PushpageAnnouncementGet(int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pu_announcement_get"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@context_label_id", DbType.Int32, ContextLabelID);
                _db.AddInParameter(dbcmd, "@context_value", DbType.Int32, ContextValue);
                _db.AddInParameter(dbcmd, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(dbcmd, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(dbcmd);
            }
        }


        /// <summary>
        /// Mirrors the XML poll overload: it calls its own _data_get procedure with a typed Xml
        /// parameter, which must be well-formed.
        /// </summary>
        public System.Data.IDataReader PushpageAnnouncementGet(string ContentXML)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pu_announcement_data_get"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@content_xml", DbType.Xml, ContentXML);
                return _db.ExecuteReader(dbcmd);
            }
        }


        public System.Data.IDataReader PushpageThemesGet()
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pu_themes_get"))
            {
                return _db.ExecuteReader(dbcmd);
            }
        }


        /// <summary>
        /// Detail, content and style each come from their own procedure, keyed only by ThemeID.
        /// Assembling a whole theme takes three calls, each returning a reader the caller must
        /// close.
        /// </summary>
        public System.Data.IDataReader PushpageThemeGet(int ThemeID)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pu_theme_detail_get"))
            {
                _db.AddInParameter(dbcmd, "@theme_id", DbType.Int32, ThemeID);
                return _db.ExecuteReader(dbcmd);
            }
        }


        public System.Data.IDataReader PushpageThemeContentGet(int ThemeID)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pu_theme_detail_content_get"))
            {
                _db.AddInParameter(dbcmd, "@theme_id", DbType.Int32, ThemeID);
                return _db.ExecuteReader(dbcmd);
            }
        }


        public System.Data.IDataReader PushpageThemeStyleGet(int ThemeID)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pu_theme_detail_style_get"))
            {
                _db.AddInParameter(dbcmd, "@theme_id", DbType.Int32, ThemeID);
                return _db.ExecuteReader(dbcmd);
            }
        }
    }
}
