/*
 * Saves, reads and deletes RSS readers tied to a context label and value. It also lists links by
 * their RSS, iCal and podcast flags as a DataSet.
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
