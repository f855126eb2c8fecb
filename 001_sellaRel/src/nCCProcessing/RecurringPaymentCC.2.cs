/*
 * Replaces the card behind a recurring payment. Update first sends the card token, holder name,
 * number and expiry to the payment gateway through cBBPS. It writes this object to the school's
 * database provider only when the gateway reply carries a card token; otherwise it returns 0 and
 * leaves the database untouched. The card number, expiry, CVV and CreditCard fields have no
 * DALColumn, so the caller fills them rather than the database. The two static getters return
 * default values without reading any settings.
 */
using System;
using System.Runtime.Serialization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;
using quateBex.nDalInterfaces.nCCProcessing;
using sellaRel.nCCProcessing;
using sellaRel.nFundraiser;
using clCCProcessing.nGateway;
using clCCProcessing.nUtils;
using sellaRel.nAccount;
using sellaRel.nSchool;
using quateBex.nBusObjInterfaces.nCCProcessing;

namespace sellaRel.nCCProcessing
{
    public class RecurringPaymentCc : BaseObj, IRecurringPaymentCc
    {
        #region DB Columns


        [DALColumn("ps_recurring_payment_id")]
        [DataMember]
        public int RecurringPaymentId { get; set; }
        [DALColumn("cc_identifier")]
        [DataMember]
        public Guid CardIdentifier { get; set; }
        /// <summary>
        /// Non-nullable here, unlike RecurringPayment.LastFour, where null marks an EFT payment.
        /// </summary>
        [DALColumn("cc_last_four")]
        [DataMember]
        public int LastFour { get; set; }
        [DALColumn("firstname")]
        [DataMember]
        public string FirstName { get; set; }
        [DALColumn("lastname")]
        [DataMember]
        public string LastName { get; set; }
        // these are used when updating the credit card only
        [DataMember]
        public string CardNumber { get; set; }
        [DataMember]
        public int ExpiryMonth { get; set; }
        [DataMember]
        public int ExpiryYear { get; set; }
        [DataMember]
        public string CVV { get; set; }
        [DataMember]
        public string CreditCard { get; set; }
        [DALColumn("ps_payment_type_id")]
        [DataMember]
        public int PsPaymentTypeId { get; set; }

        #endregion

        #region Constructors
        #endregion

        #region Methods

        /// <summary>
        /// Returns 0 when the gateway reply has no card token; otherwise it returns the provider's
        /// int result.
        /// </summary>
        public int Update(int schoolId, int userId)
        {
            var resultInt = 0;
            // These properties are populated in the view
            var paymentHelper = new cBBPS(schoolId, 0);
            var request = new UpdateCardInfoRequest();
            request.CardToken = CardIdentifier.ToString();
            // The first and last names are joined with one space; a null part becomes empty, so
            // "Ann" with a null last name gives "Ann " with a trailing space.
            request.CardHolder = FirstName + " " + LastName;
            request.CardNumber = CardNumber;
            // The expiry month and year are copied as given, without range checks before the
            // gateway call.
            request.ExpiryDate = new FuzzyDate();
            request.ExpiryDate.Year = ExpiryYear;
            request.ExpiryDate.Month = ExpiryMonth;
            var reply = paymentHelper.UpdateCardInfo(request);

            // A null or empty token is treated as failure, so the database row keeps the old card.
            if (!string.IsNullOrEmpty(reply.CardToken))
            {
                resultInt = DbProviderFactory.GetDbProvider(schoolId).RecurringPaymentUpdateCc(this, userId);
            }
            return resultInt;
        }

        /// <summary>
        /// Returns the type's default value without any lookup.
        /// </summary>
        public static CCPAccountInfo GetCcProcessingSettings()
        {
            return default(CCPAccountInfo);
        }

        /// <summary>
        /// Returns the type's default value without any lookup.
        /// </summary>
        public static CCPProcessingInfo PopulateCcProcInfo()
        {
            return default(CCPProcessingInfo);
        }
        #endregion
    }
}
