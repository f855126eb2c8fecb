/*
 * Describes the CSS for one element: a selector, the CSS values text, and a pseudo-class given
 * both as an id and as a selector. Every property is serialized and mapped by DALColumn to a
 * column of the matching name.
 */
using System.Runtime.Serialization;

namespace quateBex.nBusObjInterfaces.nPageEngine {
    [DataContract]
    public class ElementCssItem {

        private int _elementId;
        private string _selector;
        private string _cssValues;
        private int _pseudoClassId;
        private string _pseudoClassSelector;

        [DataMember]
        [DALColumn("element_id")]
        public int ElementId {
            get { return _elementId; }
            set { _elementId = value; }
        }

        [DALColumn("selector")]
        [DataMember]
        public string Selector {
            get { return _selector; }
            set { _selector = value; }
        }

        [DALColumn("css_values")]
        [DataMember]
        public string CssValues {
            get { return _cssValues; }
            set { _cssValues = value; }
        }

        /// <summary>
        /// The pseudo-class id and selector are stored independently; nothing here keeps the two
        /// consistent with each other.
        /// </summary>
        [DALColumn("pseudo_class_id")]
        [DataMember]
        public int PseudoClassId {
            get { return _pseudoClassId; }
            set { _pseudoClassId = value; }
        }

        [DataMember]
        [DALColumn("pseudo_class_selector")]
        public string PseudoClassSelector {
            get { return _pseudoClassSelector; }
            set { _pseudoClassSelector = value; }
        }

    }

}
