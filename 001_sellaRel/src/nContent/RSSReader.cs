/*
 * Stores the feed-reader settings tied to one context label and value: a feed URL and how many
 * items to show. The base class's create, update and delete hooks each make one call to the
 * school's RSS reader provider and return 0.
 */
using System.Runtime.Serialization;
using System.Web;
using quateBex;

namespace sellaRel.nContent
{
    [DataContract()]
    public class RssReader : BaseObj
    {
        [DataMember,DALColumn("context_label_id")]
        public int ContextLabelId { get; set; }
        [DataMember,DALColumn("context_value")]
        public int ContextValue { get; set; }
        [DataMember,DALColumn("rss_reader_id")]
        public int ReaderId { get; set; }
        [DataMember,DALColumn("url")]
        public string Url { get; set; }
        [DataMember,DALColumn("num_items")]
        public int NumberOfItems { get; set; }

        /// <summary>
        /// Always passes 0 as the reader id, whereas UpdateObject passes ReaderId.
        /// </summary>
        protected override int CreateObject(int loggedInUserId) {
            (sellaRel.DbProviderFactory.GetDbProvider((int)school_id) as quateBex.nDalInterfaces.IDbDataProviderForRssReader).RssReaderSave(loggedInUserId, 0, this.Url, this.NumberOfItems, this.ContextLabelId, this.ContextValue);
            return 0;
        }
        protected override int UpdateObject(int loggedInUserId)
        {
            (sellaRel.DbProviderFactory.GetDbProvider((int)school_id) as quateBex.nDalInterfaces.IDbDataProviderForRssReader).RssReaderSave(loggedInUserId, this.ReaderId, this.Url, this.NumberOfItems, this.ContextLabelId, this.ContextValue);
            return 0;
        }
        /// <summary>
        /// The parameters arrive as contextValue then contextLabelId but are passed on as
        /// contextLabelId then contextValue, so keep that order when editing either side.
        /// </summary>
        public static RssReader ReaderGet(int schoolId, int contextValue, int contextLabelId) {
            return cCBO.FillType<RssReader>((sellaRel.DbProviderFactory.GetDbProvider(schoolId) as quateBex.nDalInterfaces.IDbDataProviderForRssReader).RssReaderGet(contextLabelId, contextValue));
        }
        protected override int DeleteObject(int loggedInUserId) {
            (sellaRel.DbProviderFactory.GetDbProvider((int)school_id) as quateBex.nDalInterfaces.IDbDataProviderForRssReader).RssReaderDelete(loggedInUserId, this.ReaderId);
            return 0;
        }
    }
}
