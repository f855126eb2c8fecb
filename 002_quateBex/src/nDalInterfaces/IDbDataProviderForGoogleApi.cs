/*
 * Data calls of the Google API integration. The integration reads its settings through the
 * school-info and vendor calls, so nothing is added here.
 */
namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForGoogleApi
    {
    }
}
