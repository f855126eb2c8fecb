/*
 * Changes the card on a recurring gift. Update sends the new card details to the payment gateway
 * under the stored card token, and only when the gateway answers with a token does it write this
 * record through the school's provider. CardNumber, ExpiryMonth, ExpiryYear and CVV have no column
 * mapping.
 */
using System;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nCCProcessing;
using quateBex.nDalInterfaces;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using sellaRel.nCCProcessing;
using clCCProcessing.nGateway;
using clCCProcessing.nUtils;
using sellaRel.nSchool;

namespace sellaRel.nCCProcessing {
   [DataContract]
   public class RecurringPaymentCc : BaseObj, IRecurringPaymentCc {
      #region properties and fields
      [DataMember]
      [DALColumn("ps_recurring_payment_id")]
      public int RecurringPaymentId {
         get;
         set;
      }

      [DataMember]
      [DALColumn("cc_identifier")]
      public Guid CardIdentifier {
         get;
         set;
      }

      [DataMember]
      [DALColumn("cc_last_four")]
      public string LastFour {
         get;
         set;
      }

      [DataMember]
      [DALColumn("card_holder_name")]
      public string CardHolderName {
         get;
         set;
      }

      [DataMember]
      public string CardNumber {
         get;
         set;
      }

      [DataMember]
      public int ExpiryMonth {
         get;
         set;
      }

      [DataMember]
      public int ExpiryYear {
         get;
         set;
      }

      [DataMember]
      public string CVV {
         get;
         set;
      }

        [DataMember]
        public string CreditCard
        {
            get;
            set;
        }

        [DataMember]
        [DALColumn("ps_payment_type_id")]
        public int PsPaymentTypeId
        {
            get;
            set;
        }

        [DataMember]
        [DALColumn("expiration_display")]
        public string ExpirationDisplay
        {
            get;
            set;
        }
      #endregion

      #region methods
      /// <summary>
      /// Returns 0 and writes nothing locally when the gateway response has a null or empty
      /// CardToken. Otherwise it returns the provider's result.
      /// </summary>
      public int Update(int schoolId, int userId) {
          int rvalue = 0;
          clCCProcessing.nUtils.cBBPS ccps = new clCCProcessing.nUtils.cBBPS(schoolId, 0);
          var request = new clCCProcessing.nGateway.UpdateCardInfoRequest();
          // The existing CardIdentifier is sent as the token that names which stored card the
          // gateway should change.
          request.CardToken = CardIdentifier.ToString();
          request.CardHolder = CardHolderName;
          request.CardNumber = CardNumber;
          // The expiry is sent to the gateway as a FuzzyDate built from the separate month and
          // year fields.
          request.ExpiryDate = new clCCProcessing.nGateway.FuzzyDate();
          request.ExpiryDate.Year = ExpiryYear;
          request.ExpiryDate.Month = ExpiryMonth;
          var response = ccps.UpdateCardInfo(request);
          if(!string.IsNullOrEmpty(response.CardToken)) {
              rvalue = DbProviderFactory.GetDbProvider((int)schoolId).RecurringPaymentUpdateCc(this, userId);
          }
          return rvalue;
      }

      /// <summary>
      /// Returns a new, unpopulated CCPAccountInfo; nothing is read from any settings.
      /// </summary>
      public static clCCProcessing.nUtils.CCPAccountInfo GetCcProcessingSettings() {
         var customPageDetails = new clCCProcessing.nUtils.CCPAccountInfo();
         return customPageDetails;
      }

      /// <summary>
      /// Returns a new, unpopulated CCPProcessingInfo; nothing is filled in.
      /// </summary>
      public static clCCProcessing.nUtils.CCPProcessingInfo PopulateCcProcInfo()
      {
         var customPageDetails = new clCCProcessing.nUtils.CCPProcessingInfo();
         return customPageDetails;

      }  

      #endregion

        // Members that only RecurringPaymentCC.2.cs had (that copy stays out of the build).
        [DALColumn("firstname")]
        [DataMember]
        public string FirstName { get; set; }
        [DALColumn("lastname")]
        [DataMember]
        public string LastName { get; set; }
    }
}
