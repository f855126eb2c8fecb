/*
 * Serializable wrapper for a single site id, with no DALColumn mapping.
 */
using System.Runtime.Serialization;

namespace quateBex.nBusObjInterfaces.nEmergencyBulletin {
    [DataContract]
    public class SitesListItem {

        private int _siteId;

        [DataMember]
        public int SiteId {
            get { return _siteId; }
            set { _siteId = value; }
        }

    }

}
