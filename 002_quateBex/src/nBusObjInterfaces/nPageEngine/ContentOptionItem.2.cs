/*
 * Pairs a content type id with a dictionary of display options; both are serialized and mapped by
 * DALColumn.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace quateBex.nBusObjInterfaces.nPageEngine {
    [DataContract]
    public class ContentOptionItem {

        private int _contentTypeId;
        private Dictionary<string, object> _options;

        /// <summary>
        /// This property maps to the content_id column, not one named after the property.
        /// </summary>
        [DALColumn("content_id")]
        [DataMember]
        public int ContentTypeId {
            get { return _contentTypeId; }
            set { _contentTypeId = value; }
        }

        /// <summary>
        /// The dictionary is exposed by reference and stays null until assigned.
        /// </summary>
        [DataMember]
        [DALColumn("display_settings")]
        public Dictionary<string, object> Options {
            get { return _options; }
            set { _options = value; }
        }
    }

}
