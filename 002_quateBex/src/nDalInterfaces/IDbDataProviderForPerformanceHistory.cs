/*
 * Declares performance history reads over a start and end date: the tasks and ranges recorded in
 * that window, history per task and range, and time history per task. The viewer is passed to the
 * per-task reads.
 */
using System;
using System.Data;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForPerformanceHistory
    {
        IDataReader PerformanceHistoryGet(int TaskID, int RangeID, DateTime StartDate, DateTime EndDate, int viewer);
        IDataReader PerformanceHistoryTasksGet(DateTime StartDate, DateTime EndDate);
        IDataReader PerformanceHistoryRangesGet(int TaskID, DateTime StartDate, DateTime EndDate);
        IDataReader PerformanceTimeHistoryGet(int TaskID, DateTime StartDate, DateTime EndDate, int viewer);
    }
}
