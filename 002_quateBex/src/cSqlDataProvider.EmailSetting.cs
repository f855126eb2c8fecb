/*
 * Loads and saves the newsletter email settings of the current school through a pair of procedures
 * keyed by SchoolId. The reader from EmailSettingsGet is the caller's to close.
 */
using System;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nBusObjInterfaces.nPushpage;

namespace quateBex
{
    public partial class cSqlDataProvider : nProvider.cSqlDataProviderBase
    {
        public System.Data.IDataReader EmailSettingsGet()
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pu_email_setting_get"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(dbcmd);
            }
        }

        public void EmailSettingsUpdate(int loggedInUserID, IEmailSetting emailSettings)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pu_email_setting_save"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@pu_multipart_ind", DbType.Boolean, emailSettings.SendAsHTML);
                _db.AddInParameter(dbcmd, "@pu_alt_text", DbType.String, emailSettings.AlternativeText);
                _db.AddInParameter(dbcmd, "@pu_alt_link", DbType.String, emailSettings.AlternativeLink);
                _db.AddInParameter(dbcmd, "@pu_alt_link_text", DbType.String, emailSettings.SendAsLinkText);
                _db.AddInParameter(dbcmd, "@last_modify_user_id", DbType.Int32, loggedInUserID);

                _db.ExecuteNonQuery(dbcmd);
            }
        }
    }
}
