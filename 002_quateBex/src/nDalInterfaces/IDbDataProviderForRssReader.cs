/*
 * Keeps RSS reader settings per context, keyed by a context label and value, and returns a DataSet
 * of links filtered by RSS, iCal and podcast flags.
 */
using System.Data;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForRssReader
    {
        void RssReaderSave(int loggedInUserId, int readerId, string url, int numberOfItems, int contextLabelId, int contextValue);
        IDataReader RssReaderGet(int contextLabelId, int contextValue);
        void RssReaderDelete(int loggedInUserId, int readerId);
        DataSet RssEnabledLinks(bool rssInd, bool iCalInd, bool podcastInd, int loggedInUserId);
    }
}
