/*
 * Sends a whole publish-settings XML document for the current school to one stored procedure. It
 * is typed `DbType.Xml`, so the value is bound as an XML parameter rather than plain text.
 */
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace quateBex
{
    public partial class cSqlDataProvider
    {
        public void PublishSettingsUpdate(string settingsXml)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_publish_settings_update"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@xml_update", DbType.Xml, settingsXml);

                _db.ExecuteNonQuery(dbCommand);
            }
        }
    }
}
