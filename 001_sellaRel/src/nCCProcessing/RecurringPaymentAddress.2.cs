/*
 * Holds the billing address of one recurring payment. Update sends the whole object, together with
 * the acting user's id, to the school's database provider and returns the provider's int result.
 */
using System.Runtime.Serialization;
using quateBex;
using sellaRel.nCCProcessing;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces.nCCProcessing;
using quateBex.nBusObjInterfaces.nCCProcessing;

namespace sellaRel.nCCProcessing
{
    public class RecurringPaymentAddress : BaseObj, IRecurringPaymentAddress
    {
        #region DB Columns

        [DALColumn("ps_recurring_payment_id")]
        [DataMember]
        public int RecurringPaymentId { get; set; }
        [DALColumn("street_address")]
        [DataMember]
        public string StreetAddress { get; set; }
        [DALColumn("city")]
        [DataMember]
        public string City { get; set; }
        [DALColumn("state")]
        [DataMember]
        public string State { get; set; }
        [DALColumn("post_code")]
        [DataMember]
        public string PostCode { get; set; }
        [DALColumn("country")]
        [DataMember]
        public string Country { get; set; }

        #endregion

        #region Constructors
        #endregion

        #region Methods

        /// <summary>
        /// All six properties are sent as they currently stand, so every field should be filled
        /// before calling; RecurringPaymentId is the only key this object carries.
        /// </summary>
        public int Update(int schoolId, int userId)
        {
            return DbProviderFactory.GetDbProvider(schoolId).RecurringPaymentUpdateAddress(this, userId);

        }

        #endregion
    }
}
