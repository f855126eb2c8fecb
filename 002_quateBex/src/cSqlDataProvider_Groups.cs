/*
 * Reads the group page settings for one school year, level and association as an open reader,
 * scoped to the current SchoolId.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nBusObjInterfaces;
using clEnum;
using quateBex.nBusObjInterfaces.nGroups;

namespace quateBex
{
    /// <summary>
    /// Add SqlDataProvider methods here.
    /// later, split by main interface object is the right thing to do.
    /// </summary>
    public partial class cSqlDataProvider
    {
        #region Group Pages

        public System.Data.IDataReader GroupPageSettingsGet(string schoolYearLabel, int levelNum, int associationId, int associationPK)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.group_page_settings_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYearLabel);
                _db.AddInParameter(dbCommand, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(dbCommand, "@association_id", DbType.Int32, associationId);
                _db.AddInParameter(dbCommand, "@association_pk", DbType.Int32, associationPK);

                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion

    }
}
