/*
 * Holds one site id as a data contract, so emergency bulletin site selections can be passed and
 * serialized as lists of these items.
 */
using System.Runtime.Serialization;

namespace quateBex.nBusObjInterfaces.nEmergencyBulletin {
    #region Sites List Item

    /// <summary>
    /// Contains the values for an emergency bulletin sites list item.
    /// </summary>
    [DataContract]
    public class SitesListItem {
        #region Properties

        /// <summary>
        /// SiteId is the only member marked for serialization.
        /// </summary>
        [DataMember]
        public int SiteId { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public SitesListItem() {

        }

        #endregion Constructors
    }

    #endregion Sites List Item
}
