/*
 * Builds four lists of feed links for a school from one DataSet: RSS feeds, announcements, iCal
 * feeds and podcasts. GetRssEnabledLinks fills each list from its own table in that fixed order,
 * then stamps every item with the school id. RssItem needs that id to build its links. The links
 * are built on each property read from the host of the current HTTP request, so they can only be
 * read inside a web request.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Data;
using System.Runtime.Serialization;


using sellaRel;
using sellaRel.nCommon;
using sellaRel.nBlExceptions;
using sellaRel.nTools;
using quateBex;
using quateBex.SqlProvider;
using clEnum.cEnum;


namespace sellaRel.nContent
{
    public class RssLinks: BaseObj
    {
        public List<RssItem> RssFeeds { get; set; }
        public List<RssItem> Announcements { get; set; }
        public List<RssItem> ICalFeeds { get; set; }
        public List<RssItem> Podcasts { get; set; }

        #region Methods

        /// <summary>
        /// Returns null when the provider gives no DataSet or an empty one. If there are between
        /// one and three tables, the indexes below throw IndexOutOfRangeException.
        /// </summary>
        public static RssLinks GetRssEnabledLinks(int schoolId, bool rssInd, bool iCalInd, bool podcastInd, int loggedInUserId)
        {
            RssLinks rssLinkList = null;

            DataSet ds = ((quateBex.nDalInterfaces.IDbDataProviderForRssReader)DbProviderFactory.GetDbProvider(schoolId)).RssEnabledLinks(rssInd, iCalInd, podcastInd, loggedInUserId);

            if (ds != null)
            {
                if (ds.Tables.Count > 0)
                {
                    rssLinkList = new RssLinks();

                    // The school id is copied to the container and, in the loops below, to each
                    // item. Url and WebCalUrl read school_id.Value, which throws if it was never
                    // set.
                    rssLinkList.school_id = schoolId;
                    rssLinkList.RssFeeds = cCBO.FillList<RssItem>(ds.Tables[0].CreateDataReader());
                    rssLinkList.Announcements = cCBO.FillList<RssItem>(ds.Tables[1].CreateDataReader());
                    rssLinkList.ICalFeeds = cCBO.FillList<RssItem>(ds.Tables[2].CreateDataReader());
                    rssLinkList.Podcasts = cCBO.FillList<RssItem>(ds.Tables[3].CreateDataReader());

                    foreach (RssItem rss in rssLinkList.RssFeeds)
                    {
                        rss.school_id = schoolId;
                    }

                    foreach (RssItem rss in rssLinkList.Announcements)
                    {
                        rss.school_id = schoolId;
                    }

                    foreach (RssItem rss in rssLinkList.ICalFeeds)
                    {
                        rss.school_id = schoolId;
                    }

                    foreach (RssItem rss in rssLinkList.Podcasts)
                    {
                        rss.school_id = schoolId;
                    }

                }
            }

            return rssLinkList;
        }
        #endregion Methods

        /// <summary>
        /// Url and WebCalUrl have no DALColumn and no setter. They are built from FeedType and
        /// CategoryId, which come from the row.
        /// </summary>
        public class RssItem : BaseObj
        {
            private string _url;
            public string Url
            {
                get
                {
                    _url = FeedLinks.GenerateFeedLink(school_id.Value, 0, "http://" + System.Web.HttpContext.Current.Request.Url.Host, (clEnum.cEnum.FeedType)FeedType, CategoryId, clEnum.cEnum.ContentEnum.None, 0);
                    return _url;
                }
            }

            public string WebCalUrl
            {
                get
                {
                    if (FeedType == (int)clEnum.cEnum.FeedType.ICal)
                    {
                        return FeedLinks.GenerateFeedLink(school_id.Value, 0, "webcal://" + System.Web.HttpContext.Current.Request.Url.Host, (clEnum.cEnum.FeedType)FeedType, CategoryId, clEnum.cEnum.ContentEnum.None, 0);
                    }
                    else return null;
                }
            }



            private int _feedType;
            [DataMember]
            [DALColumn("feed_type")]
            public int FeedType
            {
                get { return _feedType; }
                set { _feedType= value; }
            }

            private string _content;
            [DataMember]
            [DALColumn("content")]
            public string Content
            {
                get { return _content; }
                set { _content= value; }
            }

            private int _categoryId;
            /// <summary>
            /// Filled from the row's "id" column, and passed as the category argument when building
            /// links.
            /// </summary>
            [DALColumn("id")]
            [DataMember]
            public int CategoryId
            {
                get { return _categoryId; }
                set { _categoryId = value; }
            }

            private string _categoryDescription;
            [DataMember]
            [DALColumn("category_description")]
            public string CategoryDescription
            {
                get { return _categoryDescription; }
                set { _categoryDescription = value; }
            }
        }
    }
}
