/*
 * Lists the buyer rows the provider returns for one viewer as StoreUser objects, each with its
 * reservation details and order number.
 */
using System;
using System.Collections.Generic;
using quateBex;
using clEnum;

namespace sellaRel.nFormsCommerce.nStore
{
    public class StoreUser : BaseObj
    {
        #region data members
        [DALColumn("buyer_id")]
        public int BuyerId { get; set; }

        [DALColumn("buyer_name")]
        public string BuyerName { get; set; }

        [DALColumn("reservation_id")]
        public int ReservationId { get; set; }

        [DALColumn("reservation_begin_date")]
        public DateTime ReservationBeginDate { get; set; }

        [DALColumn("reservation_end_date")]
        public DateTime ReservationEndDate { get; set; }

        [DALColumn("has_reservation")]
        public bool HasReservation { get; set; }

        [DALColumn("reservation_name")]
        public string ReservationName { get; set; }

        [DALColumn("order_number")]
        public int OrderNumber { get; set; }
        #endregion

        /// <summary>
        /// viewerId is the only value sent to the provider, and FillList turns each returned row
        /// into one StoreUser.
        /// </summary>
        public static List<StoreUser> StoreUserView(int schoolId, int viewerId)
        {
            return FillList<StoreUser>(DbProviderFactory.GetDbProvider(schoolId).StoreUserView(viewerId));
        }

        
    }
}
