/*
 * Holds a broadcast's email content (subject, body, alternate text and sender address) as a data
 * contract. Each property reads and writes its own backing field, and DALColumn tags each property
 * with a column name.
 */
using System.Runtime.Serialization;

namespace quateBex.nBusObjInterfaces.nBroadcast {
    [DataContract]
    public class BroadcastEmail : IBroadcastEmail {

        private int _broadcastId; // must be held by the interface for business layer processing
        private string _subject;
        private string _text;
        private string _altText;
        private string _from;

        /// <summary>
        /// BroadcastId is mapped to a column but marked IgnoreDataMember, so it never appears in
        /// the serialized contract.
        /// </summary>
        [DALColumn("broadcast_id")]
        [IgnoreDataMember]
        public int BroadcastId {
            get { return _broadcastId; }
            set { _broadcastId = value; }
        }

        [DALColumn("email_subject")]
        [DataMember]
        public string Subject {
            get { return _subject; }
            set { _subject = value; }
        }

        [DALColumn("email_body")]
        [DataMember]
        public string Text {
            get { return _text; }
            set { _text = value; }
        }

        [DataMember]
        [DALColumn("email_alt_text")]
        public string AltText {
            get { return _altText; }
            set { _altText = value; }
        }

        [DALColumn("email_from_address")]
        [DataMember]
        public string FromAddress {
            get { return _from; }
            set { _from = value; }
        }
    }

}
