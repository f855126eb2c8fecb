/*
 * Carries the email part of a broadcast, filled from the loader's second result set. BroadcastId
 * is used only to find the parent and is left out of serialization.
 */
using System;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nBroadcast;

namespace sellaRel.nBroadcast
{
    [DataContract]
    public class BroadcastEmail : IBroadcastEmail
    {
        [IgnoreDataMember]
        [DALColumn("broadcast_id")]
        public int BroadcastId { get; set; }

        [DataMember]
        [DALColumn("email_subject")]
        public String Subject { get; set; }

        [DataMember]
        [DALColumn("email_body")]
        public String Text { get; set; }

        [DataMember]
        [DALColumn("email_alt_text")]
        public String AltText { get; set; }

        [DataMember]
        [DALColumn("email_from_address")]
        public String FromAddress { get; set; }
    }
}
