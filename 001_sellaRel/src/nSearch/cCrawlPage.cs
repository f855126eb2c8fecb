/*
 * Describes a page the crawler must fetch. Rows from the search database supply the task, the role
 * and user to view it as, two site addresses and whether the page is public. A run lists the due
 * pages with SearchCrawlPagesGet, builds each fetch address with GetCrawlUrl, and hands the
 * downloaded HTML back through HtmlResponseSet. HtmlResponseSet stores the HTML against the page's
 * task, task name and role.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using quateBex;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nSearch
{
    [DataContract]
    public class cCrawlPage
    {
        [DataMember]
        [DALColumn("school_id")]
        public int SchoolID { get; set; }

        [DataMember]
        [DALColumn("task_id")]
        public int TaskID { get; set; }

        [DataMember]
        [DALColumn("task_name")]
        public string TaskName { get; set; }

        [DataMember]
        [DALColumn("role_id")]
        public int RoleID { get; set; }

        [DataMember]
        [DALColumn("user_id")]
        public int UserID { get; set; }

        [DataMember]
        [DALColumn("live_url")]
        public string LiveUrl { get; set; }

        [DataMember]
        [DALColumn("dev_url")]
        public string DevUrl { get; set; }

        [DataMember]
        [DALColumn("is_public")]
        public bool isPublic { get; set; }

        /// <summary>
        /// Retrieves all available pages to process
        /// </summary>
        /// <returns>List of cCrawlPages</returns>
        public static List<cCrawlPage> SearchCrawlPagesGet(string DBLocation, int hourToRun)
        {
            // The provider is picked by DBLocation here, while HtmlResponseSet picks it by the
            // page's SchoolID. hourToRun is passed to the query unchanged.
            return cCBO.FillList<cCrawlPage>(((IDbDataProviderForSearch)(DbProviderFactory.GetDbProvider(DBLocation))).SearchCrawlPagesGet(hourToRun));
        }

        /// <summary>
        /// Saves the html response of web request
        /// </summary>
        /// <param name="Html">html response</param>
        /// <returns>boolean</returns>
        public bool HtmlResponseSet(string Html)
        {
            // Always true once the provider call returns; an exception from that call propagates
            // instead.
            bool retVal = true;
            ((IDbDataProviderForSearch)(DbProviderFactory.GetDbProvider(this.SchoolID))).SearchCrawlPageHtmlSet(this.TaskID, this.TaskName, Html, this.RoleID);
            return retVal;
        }

        /// <summary>
        /// Forms the url the html response is downloaded from
        /// </summary>
        /// <param name="server">path of server name</param>
        /// <param name="includeSchoolId">include school id in url</param>
        /// <returns>string</returns>
        public string GetCrawlUrl(string server, bool includeSchoolId)
        {
            // Builds the query string first. The task id and crawl flag are always present,
            // dev_sid is added when requested, and dev_uid is added only for a non-public page
            // with a positive UserID. For TaskID 12, SchoolID 5, includeSchoolId true, a private
            // page with UserID 7 and server web01, the result is web01 with an http prefix and a
            // trailing slash, followed by podium/s/crawl.aspx?t=12&crawl=1&dev_sid=5&dev_uid=7.
            string localhost = "?t=" + this.TaskID.ToString() + "&" + "crawl=1";
            if (includeSchoolId)
                localhost = localhost + "&dev_sid=" + this.SchoolID.ToString();

            if (!this.isPublic && this.UserID > 0)
                localhost = localhost + "&dev_uid=" + this.UserID.ToString();

            // Any server starting with http, https included, keeps its scheme. A slash is appended
            // only when missing, so a bare host and the same host already written with scheme and
            // slash give the same base.
            if (!server.StartsWith("http")) server = "http://" + server;
            if (!server.EndsWith("/")) server += "/";

            return server + "podium/s/crawl.aspx" + localhost;
        }
    }
}
