/*
 * Reads and saves Ssatb school requests by job id, saves API and Sao log entries that return an
 * int, and reads a log's folios.
 */
using System.Data;
using System.Data.SqlClient;
using quateBex.nBusObjInterfaces.nSsatb;

namespace quateBex.nDalInterfaces
{
	/// <summary>
	/// Ssatb data calls
	/// </summary>
	public interface IDbDataProviderForSsatb
	{
        IDataReader SsatbSchoolRequestGet(int jobId);
        void SsatbSchoolRequestSave(ISchoolRequest request);
        int SsatbApiLogSave(IApiLogEntry logEntry);
        IDataReader SsatbLogFoliosGet(int logId);
        int SsatbSaoLogSave(IStudentSao entry);
	}
}
