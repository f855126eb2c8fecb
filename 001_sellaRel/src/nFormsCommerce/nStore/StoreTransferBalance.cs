/*
 * Moves store balances between users. It lists roles, views each user's charges, credits and
 * balance filtered by role, category and name, and saves a batch of transfers given as user XML.
 * All calls go through the school's forms-commerce provider.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nFormsCommerce.nStore
{
    #region "Data Contract"
    [DataContract]
    public partial class StoreTransferBalance : BaseObj
    {
        
        [DataMember]
        [DALColumn("parent_role_id")]
        public int ParentRoleId { get; set; }

        [DataMember]
        [DALColumn("role_id")]
        public int RoleId { get; set; }

        [DataMember]
        [DALColumn("role_description")]
        public string RoleDescription { get; set; }

        [DataMember]
        [DALColumn("user_id")]
        public int UserId { get; set; }

        [DataMember]
        [DALColumn("name")]
        public string Name { get; set; }

        [DataMember]
        [DALColumn("total_charges")]
        public decimal TotalCharges { get; set; }

        [DataMember]
        [DALColumn("total_credits")]
        public decimal TotalCredits { get; set; }

        [DataMember]
        [DALColumn("balance")]
        public decimal Balance { get; set; }


        #region Methods        
        /// <summary>
        /// Takes no filter and fills one item per role row the provider returns.
        /// </summary>
        public static List<StoreTransferBalance> StoreTransferRoleGet(int schoolId)
        {
            return cCBO.FillList<StoreTransferBalance>(((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreTransferRoleGet());
        }

        /// <summary>
        /// Passes roleId, categoryId and both name strings to the provider unchanged. It fills one
        /// item per returned row with that row's charges, credits and balance.
        /// </summary>
        public static List<StoreTransferBalance> StoreTransferBalanceView(int schoolId, int roleId, int categoryId, string firstname, string lastname)
        {
            return cCBO.FillList<StoreTransferBalance>(((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreTransferBalanceView(
                                                    roleId, categoryId, firstname, lastname));
        }

        /// <summary>
        /// Argument order changes on the way down: the provider receives userXml, lastModifyUserId,
        /// then categoryId. A change to either signature must keep this mapping.
        /// </summary>
        public static void StoreTransferBalanceSave(int schoolId, string userXml, int categoryId, int lastModifyUserId)
        {
            ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreTransferBalanceSave(userXml, lastModifyUserId, categoryId);
        }



        #endregion
    }
    #endregion
}
