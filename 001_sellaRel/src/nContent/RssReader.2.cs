/*
 * Stores one RSS feed setting, a URL and an item count, for a context identified by a label id and
 * a value. Creation saves with reader id 0 and updates save with ReaderId, both through the same
 * provider call. Deletion uses ReaderId alone, and lookup uses the context pair.
 */
namespace sellaRel.nContent
{
    public class RssReader : BaseObj
    {
        private int _ctxLabelId;
        private int _ctxValue;
        private int _rssReaderId;
        private string _url;
        private int _items;

        [quateBex.DALColumn("context_label_id")]
        [System.Runtime.Serialization.DataMemberAttribute]
        public int ContextLabelId { get { return _ctxLabelId; } set { _ctxLabelId = value; } }

        [quateBex.DALColumn("context_value")]
        [System.Runtime.Serialization.DataMemberAttribute]
        public int ContextValue { get { return _ctxValue; } set { _ctxValue = value; } }
        
        [quateBex.DALColumn("rss_reader_id")]
        [System.Runtime.Serialization.DataMemberAttribute]
        public int ReaderId { get { return _rssReaderId; } set { _rssReaderId = value; } }
        
        [quateBex.DALColumn("url")]
        [System.Runtime.Serialization.DataMemberAttribute]
        public string Url { get { return _url; } set { _url = value; } }

        [System.Runtime.Serialization.DataMemberAttribute]
        [quateBex.DALColumn("num_items")]
        public int NumberOfItems { get { return _items; } set { _items = value; } }

        /// <summary>
        /// Returns 0 rather than a new id, so creation does not set ReaderId. school_id.Value
        /// throws InvalidOperationException when no school id is set.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            
            DbProviderFactory.GetDbProvider(school_id.Value).RssReaderSave(
                loggedInUserId,
                0,
                this.Url,
                this.NumberOfItems,
                this.ContextLabelId,
                this.ContextValue);

            return 0;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
           
            DbProviderFactory.GetDbProvider(school_id.Value).RssReaderSave(
                loggedInUserId,
                this.ReaderId,
                this.Url,
                this.NumberOfItems,
                this.ContextLabelId,
                this.ContextValue);

            return 0;
        }

        /// <summary>
        /// Takes contextValue before contextLabelId but passes them to the provider in the opposite
        /// order, so callers must follow this method's order.
        /// </summary>
        public static RssReader ReaderGet(int schoolId, int contextValue, int contextLabelId)
        {
            return cCBO.FillType<RssReader>(DbProviderFactory.GetDbProvider(schoolId).RssReaderGet(contextLabelId, contextValue));
        }


        /// <summary>
        /// Removes the reader by ReaderId only; the context fields are not sent.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            
           DbProviderFactory.GetDbProvider(school_id.Value).RssReaderDelete(loggedInUserId, this.ReaderId);
            return 0;
        }
    }
}
