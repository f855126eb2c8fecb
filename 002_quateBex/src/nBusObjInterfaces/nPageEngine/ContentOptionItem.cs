using System.Collections.Generic;
using System.Runtime.Serialization;

namespace quateBex.nBusObjInterfaces.nPageEngine {
    #region Content Option Item

    /// <summary>
    /// Contains the values for a content type option item.
    /// </summary>
    [DataContract]
    public class ContentOptionItem {

        /// <summary>
        /// Property to get/set the Id of this content type.
        /// </summary>
        [DataMember]
        [DALColumn("content_id")]
        public int ContentTypeId { get; set; }

        /// <summary>
        /// Property to get/set the Options of this content type.
        /// </summary>
        [DataMember]
        [DALColumn("display_settings")]
        public Dictionary<string, object> Options { get; set; }
    }

    #endregion Content Option Item
}
