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
