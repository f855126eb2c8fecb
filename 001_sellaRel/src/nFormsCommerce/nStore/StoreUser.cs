/*
 * Maps the rows of a store-user query onto StoreUser objects, pairing each property with a column
 * through DALColumn. StoreUserView chooses the database provider by school, casts it to
 * IDbDataProviderForFormsCommerce, runs the query for one viewer and hands the rows to
 * cCBO.FillList to build the list.
 */
using quateBex;
using quateBex.nDalInterfaces;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace sellaRel.nFormsCommerce.nStore {
    [DataContract]
    public class StoreUser : BaseObj {
        [DALColumn("buyer_id")]
        [DataMember]
        public int BuyerId { get; set; }

        [DALColumn("buyer_name")]
        [DataMember]
        public string BuyerName { get; set; }

        [DALColumn("reservation_id")]
        [DataMember]
        public int ReservationId { get; set; }

        [DALColumn("reservation_begin_date")]
        [DataMember]
        public DateTime ReservationBeginDate { get; set; }

        [DALColumn("reservation_end_date")]
        [DataMember]
        public DateTime ReservationEndDate { get; set; }

        [DALColumn("has_reservation")]
        [DataMember]
        public bool HasReservation { get; set; }

        [DALColumn("reservation_name")]
        [DataMember]
        public string ReservationName { get; set; }

        [DALColumn("order_number")]
        [DataMember]
        public int OrderNumber { get; set; }

        /// <summary>
        /// The cast throws InvalidCastException if the provider chosen for schoolId does not
        /// implement IDbDataProviderForFormsCommerce.
        /// </summary>
        public static List<StoreUser> StoreUserView(int schoolId, int viewerId) {
            return cCBO.FillList<StoreUser>(((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId))
                .StoreUserView(viewerId));
        }
    }
}
