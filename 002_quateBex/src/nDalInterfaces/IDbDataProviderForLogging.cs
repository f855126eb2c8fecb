/*
 * Declares reads of school logs, OnMessage logs and pending items, and the save of one log entry;
 * the log list takes nullable start and end dates.
 */
using System;
using System.Data;
using quateBex.nBusObjInterfaces.nLog;

namespace quateBex.nDalInterfaces {
    public interface IDbDataProviderForLogging {
        IDataReader SchoolLogsGet();
        int OnMessageLogSave(IOnMessageLog onMessageLog);
        IDataReader OnMessageLogList(int siteId, string filter, DateTime? startDate, DateTime? endDate, string typeList, string actionList);
        IDataReader onMessagePendingList(int pk, int type);
    }
}
