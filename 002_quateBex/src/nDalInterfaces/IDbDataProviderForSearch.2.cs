/*
 * Runs site search: results for a user and content type from a search XML, crawl pages and their
 * captured HTML, word suggestions, search logging and history, content types, and featured links.
 */
using System;
using System.Data;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// Data Access Layer - IDbDataProviderForSearch Interface
    /// 
    /// Programmer Notes : Data Access Layer - Interface to be used with the Provider Layer to wrap functionality of the BPProvider which uses the
    /// Enterprise Library 
    /// </summary>
    public interface IDbDataProviderForSearch
    {
        IDataReader SearchResultsGet(int UserID, int ContentType, string SearchXml);
        /// <summary>
        /// The longer overload adds a nullable SiteId, an application string, a server level and a
        /// this-year switch.
        /// </summary>
        IDataReader SearchResultsGet(int UserID, int ContentType, string SearchXml, int? SiteId, string application, int ServerLevel, bool ThisYearOnly);

        IDataReader SearchCrawlPagesGet(int hourToRun);
        /// <summary>
        /// Stores a page's title and data for a school and task, together with a role ID.
        /// </summary>
        void SearchCrawlPageHtmlSet(int SchoolID, int TaskID, string PageTitle, string PageData, int RoleID);

        IDataReader SuggestWordsGet(string Query, int NumberResults);

        /// <summary>
        /// Logs the search text and XML along with the result count and IP address.
        /// </summary>
        void SearchResultsLog(string SearchString, string SearchXML, int ContentID, int NumberResults, string IPAddress, int LastModifyUserID);
        /// <summary>
        /// Both history reads take a date range and a content ID, and this one adds a search string
        /// and an indicator.
        /// </summary>
        IDataReader SearchHistoryGet(DateTime StartDate, DateTime EndDate, int ContentID, string searchString, int searchIndicator);
        IDataReader SearchHistoryGraphGet(DateTime StartDate, DateTime EndDate, int ContentID);

        IDataReader SearchContentTypesGet();

        IDataReader FeaturedLinksGet(int userID, int priority, string keywords);
        /// <summary>
        /// Priorities for many links go as one XML string.
        /// </summary>
        void FeaturedLinksPrioritySave(string priorityXML, int lastModifyUserID);
        void FeaturedLinkDelete(int featuredLinkID, int lastModifyUserID);
        IDataReader FeaturedLinkGet(int userID, int featuredLinkID);
        void FeaturedLinkSave(quateBex.nBusObjInterfaces.nSearch.IFeaturedLink featuredLink, int lastModifyUserID);
        IDataReader FeaturedLinkSearchGet(string SearchXml);

        void SearchCrawlPageHtmlSet(int TaskID, string PageTitle, string PageData, int RoleID);
    }
}
