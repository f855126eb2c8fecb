/*
 * Maps a link to another site, with its display name, URL and status id, as a data contract for
 * serialization.
 */
using quateBex;
using System.Runtime.Serialization;

namespace sellaRel.nPageEngine
{
    [DataContract]
    public class OtherSiteUrl
    {
        [DALColumn("short_description")]
        [DataMember]
        public string SiteName { get; set; }

        [DALColumn("url")]
        [DataMember]
        public string Url { get; set; }

        [DALColumn("status_id")]
        [DataMember]
        public int StatusId { get; set; }
    }
}
