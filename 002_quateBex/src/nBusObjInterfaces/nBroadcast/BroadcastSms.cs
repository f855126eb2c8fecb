/*
 * Carries a broadcast's SMS sender and body as a data contract, with each property mapped by
 * DALColumn and backed by a plain field.
 */
using System.Runtime.Serialization;

namespace quateBex.nBusObjInterfaces.nBroadcast {
    [DataContract]
    public class BroadcastSms : IBroadcastSms {

        private int _broadcastId; // must be held by the interface for business layer processing
        private string _from;
        private string _text;

        /// <summary>
        /// The id maps to a column but is excluded from serialization by IgnoreDataMember.
        /// </summary>
        [DALColumn("broadcast_id")]
        [IgnoreDataMember]
        public int BroadcastId {
            get { return _broadcastId; }
            set { _broadcastId = value; }
        }

        [DataMember]
        [DALColumn("sms_from_address")]
        public string From {
            get { return _from; }
            set { _from = value; }
        }

        [DataMember]
        [DALColumn("sms_body")]
        public string Text {
            get { return _text; }
            set { _text = value; }
        }
    }

 
}
