/*
 * Holds one official note placeholder id. It is serialized as a data contract and tagged with the
 * column name placeholder_id.
 */
using System.Runtime.Serialization;

namespace quateBex.nBusObjInterfaces.nOfficialNote {
    #region Place Holder Item

    /// <summary>
    /// Contains the values for an official note place holder item.
    /// </summary>
    [DataContract]
    public class PlaceHolderItem {
        #region Properties

        /// <summary>
        /// The property is serialized and tagged with the column name placeholder_id, which differs
        /// in case and form from the property name.
        /// </summary>
        [DataMember]
        [DALColumn("placeholder_id")]
        public int PlaceholderId { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public PlaceHolderItem() {

        }

        #endregion Constructors
    }

    #endregion Place Holder Item
}
