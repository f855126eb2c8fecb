/*
 * Wraps four stored procedures that read task performance data for the current school. Each method
 * builds a command, binds this.SchoolId first, adds the caller's task, category, date-window or
 * viewer arguments, and hands back an open data reader. The two ddlb procedures take the same date
 * window as the history queries, and the category list also takes a task id, so their rows can
 * supply the @task_id and @perf_category_id values the history calls expect.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using quateBex.nDalInterfaces;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProvider
    {
        public IDataReader PerformanceHistoryGet(int TaskID, int RangeID, DateTime StartDate, DateTime EndDate, int viewer)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.task_performance_history_get"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@task_id", DbType.Int32, TaskID);
                this._db.AddInParameter(cmd, "@perf_category_id", DbType.Int32, RangeID);
                this._db.AddInParameter(cmd, "@from_date", DbType.DateTime, StartDate);
                this._db.AddInParameter(cmd, "@to_date", DbType.DateTime, EndDate);
                this._db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewer);
                // The using block disposes only the command. The returned reader keeps its
                // connection open until the caller closes or disposes it, and the same holds for
                // every method here.
                return this._db.ExecuteReader(cmd);
            }
        }

        public IDataReader PerformanceHistoryTasksGet(DateTime StartDate, DateTime EndDate)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.ddlb_perf_task"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@from_date", DbType.DateTime, StartDate);
                this._db.AddInParameter(cmd, "@to_date", DbType.DateTime, EndDate);
                return this._db.ExecuteReader(cmd);
            }
        }

        public IDataReader PerformanceHistoryRangesGet(int TaskID, DateTime StartDate, DateTime EndDate)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.ddlb_task_perf_catg"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@task_id", DbType.Int32, TaskID);
                this._db.AddInParameter(cmd, "@from_date", DbType.DateTime, StartDate);
                this._db.AddInParameter(cmd, "@to_date", DbType.DateTime, EndDate);
                return this._db.ExecuteReader(cmd);
            }
        }

        public IDataReader PerformanceTimeHistoryGet(int TaskID, DateTime StartDate, DateTime EndDate, int viewer)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.task_performance_time_history_get"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@task_id", DbType.Int32, TaskID);
                this._db.AddInParameter(cmd, "@from_date", DbType.DateTime, StartDate);
                this._db.AddInParameter(cmd, "@to_date", DbType.DateTime, EndDate);
                this._db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewer);
                return this._db.ExecuteReader(cmd);
            }
        }
    }
}
