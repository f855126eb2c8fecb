/*
 * Holds one domain's credentials for a tool provider; LtiLaunchData.LocateDomainCredentials
 * matches Domain against the launch endpoint's host and copies ConsumerKey and SharedSecret from
 * the best match.
 */
using System.Runtime.Serialization;

using quateBex;
using quateBex.nBusObjInterfaces.nLti;

using sellaRel.nTools;


using quateBex.nDalInterfaces;

namespace sellaRel.nLti {
    /// <summary>
    /// Filled as a list from the third table of the launch data set.
    /// </summary>
    [DataContract]
    public class LtiDomain : BaseObj, ILtiDomain {
        #region Columns
        [DataMember, DALColumn("lti_domain_id")]
        public int DomainId { get; set; }
        [DataMember, DALColumn("lti_provider_id")]
        public int ProviderId { get; set; }
        [DataMember, DALColumn("domain")]
        public string Domain { get; set; }
        [DataMember, DALColumn("consumer_key")]
        public string ConsumerKey { get; set; }
        [DataMember, DALColumn("shared_secret")]
        public string SharedSecret { get; set; }
        #endregion

        public LtiDomain() {
        }

    }
}
