/*
 * Serializable item holding one placeholder id, which DALColumn maps to the placeholder_id column.
 */
using System.Runtime.Serialization;

namespace quateBex.nBusObjInterfaces.nOfficialNote {
    [DataContract]
    public class PlaceHolderItem {

        private int _placeholderId;

        [DALColumn("placeholder_id")]
        [DataMember]
        public int PlaceholderId {
            get { return _placeholderId; }
            set { _placeholderId = value; }
        }
      
    }

}
