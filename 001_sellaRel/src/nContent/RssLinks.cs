/*
 * Gathers the feed links a school has enabled, grouped as RSS feeds, announcements, iCal feeds and
 * podcasts, and builds each link's URL on demand. GetRssEnabledLinks reads four tables from one
 * DataSet and fills an RssItem list from each. It then stamps every item with the school id,
 * because the Url and WebCalUrl getters read school_id.Value. Both getters also read the current
 * request's host, so they throw outside a web request, where HttpContext.Current is null.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using quateBex;
using clEnum;
using sellaRel.nTools;

namespace sellaRel.nContent
{
    [DataContract]
    public class RssLinks : BaseObj
    {
        [DataContract]
        public class RssItem : BaseObj{
            /// <summary>
            /// Holds only the last value built by Url; every read of Url rebuilds it.
            /// </summary>
            private string _url;

            [quateBex.DALColumn("feed_type")]
            [DataMember]
            public int FeedType { get; set; }

            [quateBex.DALColumn("content")]
            [DataMember]
            public string Content { get; set; }

            /// <summary>
            /// The category's id column, passed to the link builder as the category to link.
            /// </summary>
            [quateBex.DALColumn("id")]
            [DataMember]
            public int CategoryId { get; set; }

            [quateBex.DALColumn("category_description")]
            [DataMember]
            public string CategoryDescription { get; set; }

            /// <summary>
            /// Rebuilt on every read from the current host with an http scheme, the school id, the
            /// feed type cast to cEnum.FeedType and this category id.
            /// </summary>
            [DataMember]
            public string Url {
                get
                {
                    _url = FeedLinks.GenerateFeedLink(base.school_id.Value, 0, "http://" + System.Web.HttpContext.Current.Request.Url.Host, (cEnum.FeedType)this.FeedType, this.CategoryId, cEnum.ContentEnum.None,0);
                    return _url;
                }
             }

            [DataMember]
            public string WebCalUrl
            {
                get
                {
                    string returnValue = null;
                    // Only iCal feeds get a webcal link; every other feed type returns null here.
                    if (this.FeedType == (int)cEnum.FeedType.ICal)
                    {
                        returnValue = FeedLinks.GenerateFeedLink(base.school_id.Value, 0, "webcal://" + System.Web.HttpContext.Current.Request.Url.Host, (cEnum.FeedType)this.FeedType, this.CategoryId, cEnum.ContentEnum.None, 0);
                    }
                    return returnValue;
                }
            }
        }
        [DataMember]
        public List<RssItem> RssFeeds { get; set; }

        [DataMember]
        public List<RssItem> Announcements { get; set; }

        [DataMember]
        public List<RssItem> ICalFeeds { get; set; }

        [DataMember]
        public List<RssItem> Podcasts { get; set; }


        public static RssLinks GetRssEnabledLinks(int schoolId, bool rssInd, bool iCalInd, bool podcastInd, int loggedInUserId)
        {
            RssLinks returnValue = null;
            quateBex.nDalInterfaces.IDbDataProviderForRssReader dataProvider =
               (quateBex.nDalInterfaces.IDbDataProviderForRssReader)DbProviderFactory.GetDbProvider(schoolId);
            DataSet dsRssEnabledLinks = dataProvider.RssEnabledLinks(rssInd, iCalInd, podcastInd, loggedInUserId);
            // A null DataSet, or one with no tables, returns null rather than an empty RssLinks.
            // Otherwise tables 0 to 3 are read in a fixed order: RSS, announcements, iCal,
            // podcasts.
            if (dsRssEnabledLinks != null && dsRssEnabledLinks.Tables.Count > 0)
            {
                returnValue = new RssLinks();
                returnValue.school_id = schoolId;
                returnValue.RssFeeds = cCBO.FillList<RssLinks.RssItem>(dsRssEnabledLinks.Tables[0].CreateDataReader());
                returnValue.Announcements = cCBO.FillList<RssLinks.RssItem>(dsRssEnabledLinks.Tables[1].CreateDataReader());
                returnValue.ICalFeeds = cCBO.FillList<RssLinks.RssItem>(dsRssEnabledLinks.Tables[2].CreateDataReader());
                returnValue.Podcasts = cCBO.FillList<RssLinks.RssItem>(dsRssEnabledLinks.Tables[3].CreateDataReader());

                // Each item gets the school id here so that its Url and WebCalUrl getters, which
                // read school_id.Value, have a value to use.
                foreach (RssItem ri in returnValue.RssFeeds)
                {
                    ri.school_id = schoolId;
                }
                foreach (RssItem ri in returnValue.Announcements)
                {
                    ri.school_id = schoolId;
                }
                foreach (RssItem ri in returnValue.ICalFeeds)
                {
                    ri.school_id = schoolId;
                }
                foreach (RssItem ri in returnValue.Podcasts)
                {
                    ri.school_id = schoolId;
                }

            }

            return returnValue;
        }
       
    }

}
