/*
 * Serializable wrapper for a single role id, with no DALColumn mapping.
 */
using System.Runtime.Serialization;

namespace quateBex.nBusObjInterfaces.nEmergencyBulletin {
    [DataContract]
    public class RoleListItem {

        private int _roleId;

        [DataMember]
        public int RoleId {
            get { return _roleId; }
            set { _roleId = value; }
        }
    }

}
