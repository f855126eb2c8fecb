/*
 * Loads portal navigation for the current school and the controls for one task page. Each is
 * returned as an open reader that the caller must close.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace quateBex
{
    public partial class cSqlDataProvider
    {
        public IDataReader PodiumPagesGet()
        {
            using (DbCommand cmd_podium = _db.GetStoredProcCommand("dbo.pd_school_nav"))
            {
                _db.AddInParameter(cmd_podium, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(cmd_podium);
            }
        }

        public IDataReader PodiumPageControlsGet(int masterUserId, int userId, int taskId)
        {
            using (DbCommand cmd_task = _db.GetStoredProcCommand("dbo.app_task_load"))
            {
                _db.AddInParameter(cmd_task, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd_task, "@master_user_id", DbType.Int32, masterUserId);
                _db.AddInParameter(cmd_task, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd_task, "@task_id", DbType.Int32, taskId);
                _db.AddInParameter(cmd_task, "@task_school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd_task, "@task_user_id", DbType.Int32, 0);

                return _db.ExecuteReader(cmd_task);
            }
        }
    }
}
