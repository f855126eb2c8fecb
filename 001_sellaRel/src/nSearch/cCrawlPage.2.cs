/*
 * Describes one page to crawl and builds the crawl URL for it. It also stores the HTML fetched
 * from that URL back through a search data provider. SearchCrawlPagesGet picks its provider from a
 * database location string, while HtmlResponseSet picks one from the page's own SchoolID. A list
 * read from one location can therefore write each page's HTML to that page's school provider.
 */
using System;
using System.Collections.Generic;

using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nSearch
{
    public class cCrawlPage
    {
        #region private properties
        private int _SchoolID;
        private int _TaskID;
        private string _TaskName;
        private int _RoleID;
        private int _UserID;
        private string _LiveUrl;
        private string _DevUrl;
        private bool _isPublic;
        #endregion

        #region properties
        [DALColumn("school_id")]
        public int SchoolID { get { return _SchoolID; } set { _SchoolID = value; } }
        [DALColumn("task_id")]
        public int TaskID { get { return _TaskID; } set { _TaskID = value; } }
        [DALColumn("task_name")]
        public string TaskName { get { return _TaskName; } set { _TaskName = value; } }
        [DALColumn("role_id")]
        public int RoleID { get { return _RoleID; } set { _RoleID = value; } }
        [DALColumn("user_id")]
        public int UserID { get { return _UserID; } set { _UserID = value; } }
        [DALColumn("live_url")]
        public string LiveUrl { get { return _LiveUrl; } set { _LiveUrl = value; } }
        [DALColumn("dev_url")]
        public string DevUrl { get { return _DevUrl; } set { _DevUrl = value; } }
        [DALColumn("is_public")]
        public bool isPublic { get { return _isPublic; } set { _isPublic = value; } }
        #endregion

        /// <summary>
        /// hourToRun goes straight to the provider query. The rows are mapped to cCrawlPage objects
        /// by cCBO.FillList through the DALColumn names above.
        /// </summary>
        public static List<cCrawlPage> SearchCrawlPagesGet(string DBLocation, int hourToRun)
        {
            IDbDataProviderForSearch provider = (IDbDataProviderForSearch)DbProviderFactory.GetDbProvider(DBLocation);
            
            return cCBO.FillList<cCrawlPage>(provider.SearchCrawlPagesGet(hourToRun));
        }

        /// <summary>
        /// Returns true whenever the provider call does not throw, since result starts as true and
        /// is never changed.
        /// </summary>
        public bool HtmlResponseSet(string Html)
        {
            bool result = true;
            IDbDataProviderForSearch provider = (IDbDataProviderForSearch)DbProviderFactory.GetDbProvider(SchoolID);

            provider.SearchCrawlPageHtmlSet(SchoolID, TaskID, TaskName, Html, RoleID);

            return result;
        }

        /// <summary>
        /// Always adds t and crawl=1. dev_sid is added only when includeSchoolId is set, and
        /// dev_uid only for a non-public page with UserID above 0. For TaskID 42, SchoolID 7,
        /// UserID 15, isPublic false and includeSchoolId true, the tail is
        /// ?t=42&amp;crawl=1&amp;dev_sid=7&amp;dev_uid=15.
        /// </summary>
        public string GetCrawlUrl(string server, bool includeSchoolId)
        {
            string urlTail = "?t=" + TaskID.ToString() + "&crawl=1";

            if (includeSchoolId)
            {
                urlTail += "&dev_sid=" + SchoolID.ToString();
            }
            if (!isPublic && UserID > 0)
            {
                urlTail += "&dev_uid=" + UserID.ToString();
            }
            if (!server.StartsWith("http"))
            {
                server = "http://" + server;
            }
            if (!server.EndsWith("/"))
            {
                server += "/";
            }

            return server + "podium/s/crawl.aspx" + urlTail;
        }

    }
}
