/*
 * Offers a single per-user report read whose report type may be null.
 */
using System.Data;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForReport
    {
        IDataReader ReportUserGet(int userId, int? reportType);
    }
}
