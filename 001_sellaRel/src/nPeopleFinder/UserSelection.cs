/*
 * Holds the search state a user last kept in one people-finder type: the chosen role group, the
 * task and the search string. Reading always yields an object, and saving stores the new row's id
 * on the object.
 */
using System;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using sellaRel.nTools;
using quateBex.nBusObjInterfaces.nPeopleFinder;
using quateBex.nDalInterfaces;

namespace sellaRel.nPeopleFinder
{
    [DataContract]
    public class UserSelection : BaseObj, IUserSelection
    {
        #region properties
        #region database
        /// <summary>
        /// Null until a row exists, which is the case for the default object UserSelectionGet
        /// builds.
        /// </summary>
        [DataMember]
        [DALColumn("pf_user_selection_id")]
        public int? PfUserSelectionId { get; set; }


        [DataMember]
        [DALColumn("user_id")]
        public int PfUserId { get; set; }

        [DataMember]
        [DALColumn("pf_type_id")]
        public int PfTypeId { get; set; }

        [DataMember]
        [DALColumn("pf_role_group_id")]
        public int PfRoleGroupId { get; set; }

        [DataMember]
        [DALColumn("pf_task_id")]
        public int PfTaskId { get; set; }

        [DataMember]
        [DALColumn("search_string")]
        public string SearchString { get; set; }

        #endregion

        #endregion

        #region get

        /// <summary>
        /// When no row is stored for this user and finder type, it returns a new unsaved selection
        /// carrying only the finder type and user id, so callers never receive null.
        /// </summary>
        public static UserSelection UserSelectionGet(int schoolId, int loggedInUserId, int pfTypeId)
        {
            UserSelection userSelection = sellaRel.cCBO.FillType<UserSelection>(DbProviderFactory.GetDbProvider(schoolId).UserSelectionGet(pfTypeId, loggedInUserId));
            if (userSelection == null)
            { 
                userSelection = new UserSelection();
                userSelection.PfTypeId = pfTypeId;
                userSelection.PfUserId = loggedInUserId;
            }

            return userSelection;
        }
        #endregion

        #region crud

        /// <summary>
        /// The provider's result becomes PfUserSelectionId and is also returned as the result of
        /// the create.
        /// </summary>
        protected override Int32 CreateObject(Int32 loggedInUserId)
        {

            this.PfUserSelectionId = DbProviderFactory.GetDbProvider(this.school_id.Value).UserSelectionSave((IUserSelection)this);
            return this.PfUserSelectionId.Value;

        }
        #endregion
    }
}
