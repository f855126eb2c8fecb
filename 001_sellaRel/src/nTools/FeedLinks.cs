/*
 * Builds subscription links for RSS, podcast and calendar feeds. Each link is a base URL plus a
 * feed page path, then ?q= and an encrypted query string carrying the school, user, content and
 * filter values. The short GenerateFeedLink overload picks a content type and fills default values
 * before calling the full overload. GetBaseURL chooses the base URL by server level, and
 * GenerateCalendarFeedLink builds the calendar variant with a preset and a custom filter.
 */
namespace sellaRel.nTools
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Text;
    using quateBex;
    using sellaRel;
    using sellaRel.nSchoolInfo;
    using clEnum;

    /// <summary>Represents the sellaRel.nTools.FeedLinks.</summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Not error at this moment.")]
    public class FeedLinks
    {
        public static string GenerateFeedLink(int schoolId, int userId, string baseUrl, cEnum.FeedType pFeedType, int pNewsGroupID, cEnum.ContentEnum content = cEnum.ContentEnum.None, int memberLevel = 0)
        {
            int contentType = 0;
            // When no content is given, the content type comes from the feed type, and a feed type
            // not listed leaves it at 0. Otherwise the enum's numeric value is used.
            if (content == cEnum.ContentEnum.None)
            {
                switch (pFeedType)
                {
                    case cEnum.FeedType.Calendar:
                        contentType = 5;
                        break;
                    case cEnum.FeedType.Podcast:
                        contentType = 165;
                        break;
                    case cEnum.FeedType.Rss:
                        contentType = 6;
                        break;
                }
            }
            else
            {
                contentType = (int)content;
            }

            // The defaults passed on are section 0, group type 0, no school year, currentOnly
            // false and no viewer.
            return GenerateFeedLink(schoolId, userId, baseUrl, pFeedType, pNewsGroupID, 0, 0, contentType, string.Empty, false, memberLevel,  0);
        }

        /// <summary>
        /// Example: a Calendar feed with school 7, group 3, user 9, content type 5 and member level
        /// 2 gives the plain query
        /// sid=7&amp;cgid=3&amp;uid=9&amp;ot=0&amp;s=0&amp;ct=5&amp;co=0&amp;ml=2. That query is
        /// encrypted and appended after baseUrl/podium/feed/iCal.aspx?q=. schoolYearLabel must not
        /// be null, because its Length is read.
        /// </summary>
        public static string GenerateFeedLink(int schoolId, int userId, string baseUrl, cEnum.FeedType feed, int contentGroupID, int sectionID, int groupType, int contentType, string schoolYearLabel, bool currentOnly, int memberLevel, int viewerID)
        {
            StringBuilder sbFeedURL = new StringBuilder("");
            StringBuilder sqQueryString = new StringBuilder("");

            sbFeedURL.Append(baseUrl);

            //page
            switch (feed)
            {
                case cEnum.FeedType.Rss:
                    sbFeedURL.Append("/podium/feed/rss.rss");
                    break;
                case cEnum.FeedType.Calendar:
                    sbFeedURL.Append("/podium/feed/iCal.aspx");
                    break;
                case cEnum.FeedType.Podcast:
                    sbFeedURL.Append("/podium/feed/podcast.rss");
                    break;
            }

            // For a feed type outside the three cases above, no page path is added, so the link is
            // baseUrl?q= followed by the query.
            sbFeedURL.Append("?q=");

            // Only RSS and podcast links carry the base URL inside the query, as a leading bu=
            // pair.
            if (feed == cEnum.FeedType.Rss || feed == cEnum.FeedType.Podcast)
            {
                sqQueryString.Append("bu=");
                sqQueryString.Append(baseUrl);
                sqQueryString.Append("&");
            }
            //all pages
            sqQueryString.Append("sid=");
            sqQueryString.Append(schoolId.ToString());
            sqQueryString.Append("&cgid=");
            sqQueryString.Append(contentGroupID.ToString());
            sqQueryString.Append("&uid=");
            sqQueryString.Append(userId.ToString());
            sqQueryString.Append("&ot=");
            sqQueryString.Append(groupType.ToString());
            sqQueryString.Append("&s=");
            sqQueryString.Append(sectionID.ToString());
            sqQueryString.Append("&ct=");
            sqQueryString.Append(contentType.ToString());

            if (schoolYearLabel.Length > 0)
            {
                sqQueryString.Append("&sy=");
                sqQueryString.Append(schoolYearLabel.ToString());
            }

            if (currentOnly)
            {
                sqQueryString.Append("&co=1");
            }
            else
            {
                sqQueryString.Append("&co=0");
            }

            // Podcast links leave out the member level.
            if (feed != cEnum.FeedType.Podcast)
            {
                sqQueryString.Append("&ml=");
                sqQueryString.Append(memberLevel.ToString());
            }

            if (viewerID > 0)
            {
                sqQueryString.Append("&vid=");
                sqQueryString.Append(viewerID.ToString());
            }

            // Only the query is encrypted, while the base URL and page path stay readable. The
            // values are appended without URL encoding before encryption.
            sbFeedURL.Append(cEncryption.EncryptQueryString(sqQueryString.ToString()));

            return sbFeedURL.ToString();
        }

        /// <summary>
        /// Returns an empty string when either argument is null or when serverLevel is not 0, 1 or
        /// 2. Level 0 always uses http and the request host without its port.
        /// </summary>
        public static string GetBaseURL(int serverLevel, Uri currentUrl, SchoolUrl schoolUrl)
        {
            string baseUrl = string.Empty;

            if (currentUrl == null || schoolUrl == null)
            {
                return string.Empty;
            }

            switch (serverLevel)
            {
                case 0: //local 
                    baseUrl = "http://" + currentUrl.Host;
                    break;
                case 1: //stage
                    baseUrl = schoolUrl.dev_url;
                    break;
                case 2: //prod
                    baseUrl = schoolUrl.live_url;
                    break;
            }

            return baseUrl;
        }

        /// <summary>
        /// generate the url for the calendar ics file link.
        /// </summary>
        public static string GenerateCalendarFeedLink(int schoolId, int userId, string baseUrl, int presetId, string customFilter)
        {
            StringBuilder sbFeedURL = new StringBuilder("");
            StringBuilder sqQueryString = new StringBuilder("");

            sbFeedURL.Append(baseUrl);

            //page
            sbFeedURL.Append("/podium/feed/iCal.aspx");

            sbFeedURL.Append("?q=");

            //all pages querystring
            sqQueryString.Append("sid=");
            sqQueryString.Append(schoolId.ToString());
            sqQueryString.Append("&uid=");
            sqQueryString.Append(userId.ToString());
            sqQueryString.Append("&ct=");
            // The content type is fixed to the EventCalendar enum value, written as decimal
            // digits. Unlike GenerateFeedLink, this query has no cgid, ot, s, co or ml pairs.
            sqQueryString.Append(((int)cEnum.ContentEnum.EventCalendar).ToString("D"));
            sqQueryString.Append("&psid=");
            sqQueryString.Append(presetId.ToString());
            sqQueryString.Append("&cf=");
            // customFilter is added exactly as given, and a null value appends nothing, leaving
            // cf= empty.
            sqQueryString.Append(customFilter);

            //the url
            sbFeedURL.Append(cEncryption.EncryptQueryString(sqQueryString.ToString()));

            return sbFeedURL.ToString();
        }
    }
}
