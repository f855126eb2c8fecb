using System.Runtime.Serialization;

namespace quateBex.nBusObjInterfaces.nBroadcast {
    [DataContract]
    public class BroadcastRecipient : IBroadcastRecipient {

        private int _broadcastId; // must be held by the interface for business layer processing
        private int _associationId;
        private int _pk; // primary key, member id, admin id, or alert level id
        private string _name;

        [IgnoreDataMember]
        [DALColumn("broadcast_id")]
        public int BroadcastId {
            get { return _broadcastId; }
            set { _broadcastId = value; }
        }

        [DataMember]
        [DALColumn("association_id")]
        public int AssociationId {
            get { return _associationId; }
            set { _associationId = value; }
        }

        [DataMember]
        public int Pk {
            get { return _pk; }
            set { _pk = value; }
        }

        [DataMember]
        public string Name {
            get { return _name; }
            set { _name = value; }
        }
    }

}
