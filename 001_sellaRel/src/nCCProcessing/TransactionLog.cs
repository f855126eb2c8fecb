/*
 * Records one card transaction attempt with its names, result, amount and client address. Saving
 * goes through the base class to CreateObject, which hands this object to the school's provider.
 */
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nCCProcessing;
using quateBex.nDalInterfaces;

namespace sellaRel.nCCProcessing {
   [DataContract]
   public class TransactionLog : BaseObj, ITransactionLog {
   #region properties and fields
      [DataMember]
      public int TransactionPk {
         get;
         set;
      }

      [DataMember]
      public string TransactionFirstName {
         get;
         set;
      }

      [DataMember]
      public string TransactionLastName {
         get;
         set;
      }

      [DataMember]
      public System.DateTime TransactionDate {
         get;
         set;
      }

      [DataMember]
      public string TransactionId {
         get;
         set;
      }

      [DataMember]
      public string TransactionResult {
         get;
         set;
      }

      [DataMember]
      public double ChargeAmount {
         get;
         set;
      }

      [DataMember]
      public string ChargeComment {
         get;
         set;
      }

      [DataMember]
      public System.DateTime PaymentHandledDate {
         get;
         set;
      }

      [DataMember]
      public string ClientIPAddress {
         get;
         set;
      }

      /// <summary>
      /// InstanceId, PsLogId and PsRecurringPaymentId are nullable, so a log entry can be saved
      /// without linking it to those records.
      /// </summary>
      [DataMember]
      public int? InstanceId {
         get;
         set;
      }

      [DataMember]
      public int? PsLogId {
         get;
         set;
      }

      [DataMember]
      public int? PsRecurringPaymentId {
         get;
         set;
      }
   #endregion

   #region methods
      /// <summary>
      /// Stamps the acting user, then saves. The provider's return value is discarded and 1 is
      /// always returned, so a caller cannot read a new key from it.
      /// </summary>
      protected override int CreateObject(int loggedInUserId) {
         last_modify_user_id = loggedInUserId;
         DbProviderFactory.GetDbProvider((int) school_id).CreditCardTransactionLogSave(this);
         return 1;
      }
   #endregion
   }
}
