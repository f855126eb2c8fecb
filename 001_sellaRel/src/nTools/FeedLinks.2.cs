/*
 * Builds feed URLs for RSS, podcast and iCal feeds. Each link is a base URL, a feed-specific path
 * and a single q parameter. That parameter's value is the whole query string passed through
 * cEncryption.EncryptQueryString, so the individual parameters are not readable in the link. The
 * short GenerateFeedLink overload derives a content type and delegates to the full one, and
 * GetBaseURL chooses the base URL callers pass in.
 */
namespace sellaRel.nTools
{
    using System;
    using System.Text;
    using System.Web;

    using sellaRel.nSchoolInfo;
    using clEnum;

    using quateBex;

    public class FeedLinks
    { 
        #region Class Methods and Functions

        /// <summary>
        /// When content is Null, the content type follows the feed type; for example, Podcast gives
        /// the numeric value of ContentEnum.Podcast. Any other feed type leaves it at 0. Section,
        /// group type and viewer are passed as 0, the year label as empty and currentOnly as false.
        /// </summary>
        public static string GenerateFeedLink(int schoolId, int userId, string baseUrl, cEnum.FeedType pFeedType, int pNewsGroupID, cEnum.ContentEnum content, int memberLevel)
        {
            int contentTypeId = 0;

            if (content == cEnum.ContentEnum.Null)
            {
                switch (pFeedType)
                {
                    case cEnum.FeedType.iCal:
                        contentTypeId = (int)cEnum.ContentEnum.iCal;
                        break;
                    case cEnum.FeedType.Podcast:
                        contentTypeId = (int)cEnum.ContentEnum.Podcast;
                        break;
                    case cEnum.FeedType.RSS:
                        contentTypeId = (int)cEnum.ContentEnum.RSS;
                        break;
                }
            }
            else
            {
                contentTypeId = (int)content;
            }

            return GenerateFeedLink(schoolId, userId, baseUrl, pFeedType, pNewsGroupID, 0, 0, contentTypeId, string.Empty, false, memberLevel, 0);
        }

        /// <summary>
        /// schoolYearLabel must not be null, because its Length is read.
        /// </summary>
        public static string GenerateFeedLink(int schoolId, int userId, string baseUrl, cEnum.FeedType feed, int contentGroupID, int sectionID, int groupType, int contentType, string schoolYearLabel, bool currentOnly, int memberLevel, int viewerID)
        {
            StringBuilder tempLink = new StringBuilder("");
            StringBuilder queryString = new StringBuilder("");

            tempLink.Append(baseUrl);
            // A feed value other than the three listed adds no path, so the base URL is followed
            // directly by ?q=.
            switch (feed)
            {
                case cEnum.FeedType.RSS:
                    tempLink.Append("/podium/feed/rss.rss");
                    break;
                case cEnum.FeedType.iCal:
                    tempLink.Append("/podium/feed/iCal.aspx");
                    break;
                case cEnum.FeedType.Podcast:
                    tempLink.Append("/podium/feed/podcast.rss");
                    break;
            }
            tempLink.Append("?q=");

            // Only RSS and podcast links carry the base URL inside the encrypted query; iCal links
            // do not.
            if (feed == cEnum.FeedType.RSS | feed == cEnum.FeedType.Podcast)
            {
                queryString.Append("bu=");
                queryString.Append(baseUrl);
                queryString.Append("&");
            }

            //queryString used for feeds
            queryString.Append("sid=");
            queryString.Append(schoolId.ToString());
            queryString.Append("&cgid=");
            queryString.Append(contentGroupID.ToString());
            queryString.Append("&uid=");
            queryString.Append(userId.ToString());
            queryString.Append("&ot=");
            queryString.Append(groupType.ToString());
            queryString.Append("&s=");
            queryString.Append(sectionID.ToString());
            queryString.Append("&ct=");
            queryString.Append(contentType.ToString());

            if (schoolYearLabel.Length > 0)
            {
                queryString.Append("&sy=");
                queryString.Append(schoolYearLabel.ToString());
            }

            if (currentOnly)
            {
                queryString.Append("&co=1");
            }
            else
            {
                queryString.Append("&co=0");
            }

            // Member level is written for every feed except podcasts.
            if (feed != cEnum.FeedType.Podcast)
            {
                queryString.Append("&ml=");
                queryString.Append(memberLevel.ToString());
            }

            // The viewer id is included only when positive, so 0 omits it. For an RSS link with
            // school 5, group 9, user 12 and defaults otherwise, the plain query before encryption
            // is bu=<baseUrl>&sid=5&cgid=9&uid=12&ot=0&s=0&ct=<type>&co=0&ml=<level>.
            if (viewerID > 0)
            {
                queryString.Append("&vid=");
                queryString.Append(viewerID.ToString());
            }
         
            tempLink.Append(cEncryption.EncryptQueryString(queryString.ToString()));

            return tempLink.ToString();
        }

        /// <summary>
        /// Returns an empty string when either argument is null or serverLevel is not 0, 1 or 2.
        /// Level 0 builds an http URL from currentUrl's host, while levels 1 and 2 take the
        /// school's dev_url and live_url.
        /// </summary>
        public static string GetBaseURL(int serverLevel, Uri currentUrl, SchoolUrl schoolUrl)
        {
            string baseUrl = string.Empty;

            if (currentUrl == null || schoolUrl == null)
            {
                return string.Empty;
            }
            else
            {
                switch (serverLevel)
                {
                    case 0:
                        baseUrl = "http://" + currentUrl.Host;
                        break;

                    case 1:
                        baseUrl = schoolUrl.dev_url;
                        break;

                    case 2:
                        baseUrl = schoolUrl.live_url;
                        break;
                }
            }

            return baseUrl;
        }
        
        /// <summary>
        /// Always targets the iCal page with the PortalCalendar content type; ToString("D") writes
        /// that enum as its number rather than its name. customFilter is appended as given, so any
        /// &amp; or = in it becomes part of the query before encryption.
        /// </summary>
        public static string GenerateCalendarFeedLink(int schoolId, int userId, string baseUrl, int presetId, string customFilter)
        {
            StringBuilder tempLink = new StringBuilder("");
            StringBuilder queryString = new StringBuilder("");

            tempLink.Append(baseUrl);
            tempLink.Append("/podium/feed/iCal.aspx");
            tempLink.Append("?q=");

            //queryString used for feeds
            queryString.Append("sid=");
            queryString.Append(schoolId.ToString());
            queryString.Append("&uid=");
            queryString.Append(userId.ToString());

            queryString.Append("&ct=");
            queryString.Append(clEnum.cEnum.ContentEnum.PortalCalendar.ToString("D"));

            queryString.Append("&psid=");
            queryString.Append(presetId.ToString());

            queryString.Append("&cf=");
            queryString.Append(customFilter);
            
            tempLink.Append(cEncryption.EncryptQueryString(queryString.ToString()));

            return tempLink.ToString();
        }

        #endregion
    }
}
