using System.Runtime.Serialization;

namespace quateBex.nBusObjInterfaces.nPageEngine {
    #region Element CSS Item

    /// <summary>
    /// Contains the values for an element CSS item.
    /// </summary>
    [DataContract]
    public class ElementCssItem {

        /// <summary>
        /// Property to get/set the Id of this element.
        /// </summary>
        [DataMember]
        [DALColumn("element_id")]
        public int ElementId { get; set; }

        /// <summary>
        /// Property to get/set the selector of this element.
        /// </summary>
        [DataMember]
        [DALColumn("selector")]
        public string Selector { get; set; }

        /// <summary>
        /// Property to get/set the CSS values of this element.
        /// </summary>
        [DataMember]
        [DALColumn("css_values")]
        public string CssValues { get; set; }

        /// <summary>
        /// Property to get/set the pseudo class id of this element.
        /// </summary>
        [DataMember]
        [DALColumn("pseudo_class_id")]
        public int PseudoClassId { get; set; }

        /// <summary>
        /// Property to get/set the pseudo class selector of this element.
        /// </summary>
        [DataMember]
        [DALColumn("pseudo_class_selector")]
        public string PseudoClassSelector { get; set; }
    }

    #endregion Element CSS Item
}
