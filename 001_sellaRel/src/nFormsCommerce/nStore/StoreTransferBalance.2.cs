/*
 * Lists roles, and per-user charge, credit and balance figures, from the school's data provider,
 * and sends user XML back to it to save; this class has no logging overloads.
 */
using System.Collections.Generic;
using quateBex;
using clEnum;

namespace sellaRel.nFormsCommerce.nStore
{
    public class StoreTransferBalance : BaseObj
    {
        #region data members

        [DALColumn("parent_role_id")]
        public int ParentRoleId { get; set; }

        [DALColumn("role_id")]
        public int RoleId { get; set; }

        [DALColumn("role_description")]
        public string RoleDescription { get; set; }

        [DALColumn("user_id")]
        public int UserId { get; set; }

        [DALColumn("name")]
        public string Name { get; set; }

        [DALColumn("total_charges")]
        public decimal TotalCharges { get; set; }

        [DALColumn("total_credits")]
        public decimal TotalCredits { get; set; }

        /// <summary>
        /// Taken as returned in the balance column; it is not worked out from TotalCharges and
        /// TotalCredits here.
        /// </summary>
        [DALColumn("balance")]
        public decimal Balance { get; set; }

        #endregion

        public static List<StoreTransferBalance> StoreTransferRoleGet(int schoolId)
        {
            return FillList<StoreTransferBalance>(DbProviderFactory.GetDbProvider(schoolId).StoreTransferRoleGet());
        }

        /// <summary>
        /// All four filters go to the provider unchanged, so a null or empty name is passed on as
        /// it is.
        /// </summary>
        public static List<StoreTransferBalance> StoreTransferBalanceView(int schoolId, int roleId, int categoryId, string firstname, string lastname)
        {
            return FillList<StoreTransferBalance>(DbProviderFactory.GetDbProvider(schoolId).StoreTransferBalanceView(roleId, categoryId, firstname, lastname));
        }

        /// <summary>
        /// Watch the argument order: the provider call receives lastModifyUserId before categoryId,
        /// the reverse of this method's own parameter order.
        /// </summary>
        public static void StoreTransferBalanceSave(int schoolId, string userXml, int categoryId, int lastModifyUserId)
        {
            DbProviderFactory.GetDbProvider(schoolId).StoreTransferBalanceSave(userXml, lastModifyUserId, categoryId);
        }

        
    }
}
