/*
 * Reads one user's report data for a school, and reportType may be null.
 */
using System.Data;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// Data Access Layer - IDbDataProviderForReport Interface
    /// </summary>
    public interface IDbDataProviderForReport
    {
        IDataReader ReportUserGet(int schoolId, int userId, int? reportType);

        IDataReader ReportUserGet(int userId, int? reportType);
    }
}
