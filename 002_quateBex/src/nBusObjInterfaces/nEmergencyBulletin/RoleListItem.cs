/*
 * Holds one role id as a data contract, so emergency bulletin role selections can be passed and
 * serialized as lists of these items.
 */
using System.Runtime.Serialization;

namespace quateBex.nBusObjInterfaces.nEmergencyBulletin {
    #region Roles List Item

    /// <summary>
    /// Contains the values for an emergency bulletin roles list item.
    /// </summary>
    [DataContract]
    public class RoleListItem {
        #region Properties

        /// <summary>
        /// RoleId is the only member marked for serialization.
        /// </summary>
        [DataMember]
        public int RoleId { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public RoleListItem() {

        }

        #endregion Constructors
    }

    #endregion Roles List Item
}
