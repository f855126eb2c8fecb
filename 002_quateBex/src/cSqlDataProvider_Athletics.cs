/*
 * Reads and saves the current school's scoreboard settings through two stored procedures. The read
 * hands back an open reader that the caller must dispose.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using clEnum;
using quateBex.nBusObjInterfaces;

namespace quateBex
{
    /// <summary>
    /// Add SqlDataProvider methods relevant to athletics here.
    /// later, split by main interface object is the right thing to do.
    /// </summary>
    public partial class cSqlDataProvider
    {
        #region Athletics

        #region Scoreboard

        public IDataReader ScoreboardSettingsGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.athletic_scoreboard_settings_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public void ScoreboardSettingsSave(bool defaultGrid, int logoId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.athletic_scoreboard_settings_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(dbCommand, "@default_view", DbType.Boolean, defaultGrid);
                _db.AddInParameter(dbCommand, "@logo_id", DbType.Int32, logoId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }
        #endregion
        #endregion

    }

}
