/*
 * One recipient row. GenerateRecipientXML requires AssociationId and Pk of at least 1 and a
 * non-empty Name; Pk and Name carry no DALColumn.
 */
using System;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nBroadcast;

namespace sellaRel.nBroadcast
{
    [DataContract]
    public class BroadcastRecipient : IBroadcastRecipient
    {
        [IgnoreDataMember]
        [DALColumn("broadcast_id")]
        public int BroadcastId { get; set; }

        [DataMember]
        [DALColumn("association_id")]
        public int AssociationId { get; set; }

        [DataMember]
        public int Pk { get; set; }

        [DataMember]
        public String Name { get; set; }
    }
}
