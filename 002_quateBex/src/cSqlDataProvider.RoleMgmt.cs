/*
 * Supplies role audit rows, a role overview dataset and a full role list for the current school.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace quateBex
{
    public partial class cSqlDataProvider
    {
        public IDataReader RoleAuditList(int loggedInUserId, string roles, System.DateTime startDate)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.app_role_audit_records_get"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@role_id", DbType.String, roles);
                _db.AddInParameter(dbCommand, "@start_date", DbType.Date, startDate);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public DataSet RoleView()
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.app_role_view2"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@role_id", DbType.Int32, DBNull.Value);
                _db.AddInParameter(dbCommand, "@active_only_ind", DbType.Boolean, 1);
                _db.AddInParameter(dbCommand, "@with_gradyears", DbType.Int32, 0);

                return _db.ExecuteDataSet(dbCommand);
            }
        }

        public IDataReader RoleAll()
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.ddlb_roles"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(dbCommand);
            }
        }
    }
}
