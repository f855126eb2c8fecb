/*
 * Declares the search data calls. It covers running saved searches, fetching crawl pages by hour
 * and storing their page data, suggesting words, logging searches and reading their history, and
 * managing featured links. Reads come back as open IDataReader objects that the caller must close,
 * while saves and deletes return nothing.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nSearch;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// Search data calls
    /// </summary>
    public interface IDbDataProviderForSearch
    {
        
        IDataReader SearchResultsGet(int UserID, int ContentType, string SearchXml);
        /// <summary>
        /// This is the wider overload of the call above. SiteId is nullable, so it can be left
        /// unset. ThisYearOnly has no default, so every caller must choose it.
        /// </summary>
        IDataReader SearchResultsGet(int UserID, int ContentType, string SearchXml, int? SiteId, string application, int ServerLevel, bool ThisYearOnly);

        IDataReader SearchCrawlPagesGet(int hourToRun);
        void SearchCrawlPageHtmlSet(int TaskID, string PageTitle, string PageData, int RoleID);
        IDataReader SuggestWordsGet(string Query, int NumberResults);
        void SearchResultsLog(string SearchString, string SearchXML, int ContentID, int NumberResults, string IPAddress, int LastModifyUserID);

        IDataReader SearchHistoryGet(System.DateTime StartDate, System.DateTime EndDate,
            int ContentID, string searchString, int searchIndicator);

        IDataReader SearchHistoryGraphGet(System.DateTime StartDate, System.DateTime EndDate,
            int ContentID);

        IDataReader SearchContentTypesGet();


        IDataReader FeaturedLinksGet(int userID, int priority, string keywords);
        void FeaturedLinksPrioritySave(string priorityXML, int lastModifyUserID);
        void FeaturedLinkDelete(int featuredLinkID, int lastModifyUserID);
        IDataReader FeaturedLinkGet(int userID, int featuredLinkID);
        /// <summary>
        /// Save takes the whole IFeaturedLink plus the editing user, while delete needs only the
        /// link id.
        /// </summary>
        void FeaturedLinkSave(IFeaturedLink featuredLink, int lastModifyUserID);
        IDataReader FeaturedLinkSearchGet(string SearchXml);

    }
}
