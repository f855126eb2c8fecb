using System.Runtime.Serialization;

namespace quateBex.nBusObjInterfaces.nPageEngine {
    #region Font List Item

    /// <summary>
    /// The font list item contains the font id list value.
    /// </summary>
    [DataContract]
    public class FontListItem {

        /// <summary>
        /// Property to get/set the font id list.
        /// </summary>
        [DataMember]
        [DALColumn("font_id_list")]
        public int FontIdList { get; set; }
    }

    #endregion Font List Item
}
