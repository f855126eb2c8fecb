/*
 * Serializable item holding a single int, FontIdList, which DALColumn maps to the font_id_list
 * column.
 */
using System.Runtime.Serialization;

namespace quateBex.nBusObjInterfaces.nPageEngine {
    [DataContract]
    public class FontListItem {

        private int _fontIdList;

        [DataMember]
        [DALColumn("font_id_list")]
        public int FontIdList {
            get { return _fontIdList; }
            set { _fontIdList = value; }
        }
    }

}
