/*
 * Carries the text message part of a broadcast; BroadcastId links it to its parent while loading
 * and is excluded from serialization.
 */
using System;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nBroadcast;

namespace sellaRel.nBroadcast
{
    [DataContract]
    public class BroadcastSms : IBroadcastSms
    {
        [IgnoreDataMember]
        [DALColumn("broadcast_id")]
        public int BroadcastId { get; set; }

        [DataMember]
        [DALColumn("sms_from_address")]
        public String From { get; set; }

        [DataMember]
        [DALColumn("sms_body")]
        public String Text { get; set; }
    }
}
