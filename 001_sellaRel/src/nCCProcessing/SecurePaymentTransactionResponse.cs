/*
 * Holds the fields of a gateway's answer to a secure payment and applies that answer.
 * UpdateoMFromResponse and UpdateoBFromResponse pass the whole object to the school's provider.
 * UpdateoAFromResponse instead loads the online payment named by TransPk and sets its status from
 * the outcome. On success it also creates a card Payment from that online payment and queues two
 * notification messages that point at the online payment's Id.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using sellaRel.nFinancials;
using quateBex;
using quateBex.nBusObjInterfaces.nCCProcessing;
using quateBex.nDalInterfaces;

namespace sellaRel.nCCProcessing {
   [DataContract]
   public class SecurePaymentTransactionResponse : BaseObj, ISecurePaymentTransactionResponse {
#region properties and fields
      [DataMember]
      public decimal Amount { get; set; }

      [DataMember]
      public int AppId {
         get;
         set;
      }

      [DataMember]
      public int TransPk {
         get;
         set;
      }

       [DataMember]
       public string TransId
       {
           get;
           set;
       }

      [DataMember]
      public int PsRecurringPaymentId {
         get;
         set;
      }

      [DataMember]
      public string CreditCardHolder {
         get;
         set;
      }

      [DataMember]
      public string CreditCardLast4 {
         get;
         set;
      }

      [DataMember]
      public Guid CardIdentifier {
         get;
         set;
      }

      [DataMember]
      public string CreditCardExpiry {
         get;
         set;
      }

      [DataMember]
      public string CardNumber
      {
         get;
         set;
      }

      [DataMember]
      public int CreditCardIIN {
         get;
         set;
      }

      [DataMember]
      public string IINCode
      {
         get;
         set;
      }

      [DataMember]
      public string BillingAddress {
         get;
         set;
      }

      [DataMember]
      public string BillingCity {
         get;
         set;
      }

      [DataMember]
      public string BillingState {
         get;
         set;
      }

      [DataMember]
      public string BillingPostCode {
         get;
         set;
      }

      [DataMember]
      public string BillingCountry {
         get;
         set;
      }

      [DataMember]
      public string BillingPhone {
         get;
         set;
      }       

        [DataMember]
        public string BillingEmail
        {
             get;
             set;
        }

      [DataMember]
      public Guid CartNumber
      {
          get;
          set;
      }

      /// <summary>
      /// Returns the provider's result unchanged, and all properties are passed as they stand.
      /// </summary>
      public int UpdateoMFromResponse(int schoolId, int userId)
      {
          return DbProviderFactory.GetDbProvider((int)schoolId).SecurePaymentoMTransactionResponseUpdate(userId, this);
      }

      /// <summary>
      /// Same pattern as UpdateoMFromResponse, using the provider's oB update instead.
      /// </summary>
      public int UpdateoBFromResponse(int schoolId, int userId)
      {
          return DbProviderFactory.GetDbProvider((int)schoolId).SecurePaymentoBTransactionResponseUpdate(userId, this);
      }

      /// <summary>
      /// Always returns 1, whether isSuccess is true or false. A failed outcome only sets the
      /// status to Failed and saves it.
      /// </summary>
      public int UpdateoAFromResponse (int schoolId, int userId, bool isSuccess) {
          // TransPk selects the online payment whose status, lines, amount and payer drive the
          // rest of this method.
          OnlinePayment payment = OnlinePayment.OnlinePaymentGet(schoolId, TransPk, userId);
          payment.Status = isSuccess ? clEnum.cEnum.OnlinePaymentStatus.Successful : clEnum.cEnum.OnlinePaymentStatus.Failed;
          payment.MakeDirty ();
          payment.Update (userId);

          if (isSuccess) {
              // Responsibility lines with a non-zero Amount are copied, so lines of 50, 0 and -10
              // leave the 50 and -10 lines and sum to the online payment's full amount. Application
              // lines are copied only with a positive Amount.
              var newPayment = new sellaRel.nFinancials.Payment {
                  school_id = schoolId,
                  Responsibility = payment.Responsibility.FindAll (r => r.Amount != 0),
                  Applications = payment.Applications.FindAll(r => r.Amount > 0),
                  Amount = payment.Amount,
                  UserId = payment.PayerId,
                  PayType = clEnum.cEnum.PaymentPayType.CreditDebitCard,
                  last_modify_user_id = userId
              };
              // Called before Create, matching how the builder treats objects it assembles.
              newPayment.NotLoadedFromDb ();
              newPayment.Create (userId);

             // Each notice's XML holds one notif_detail with the online payment's Id as pk, the
             // notice type, rmv 0 and today's date.
             int notificationType = 70;
             StringBuilder sb = new StringBuilder("<notif_details><notif_detail pk=\"");
             sb.Append(payment.Id.ToString());
             sb.Append("\" type=\"").Append(notificationType.ToString());
             sb.Append("\" rmv=\"0\" date=\"");
             // DateTime.Now.Date drops the time, so the invariant-culture string always ends in
             // 00:00:00.
             sb.Append(System.DateTime.Now.Date.ToString(CultureInfo.InvariantCulture));
             sb.Append("\"></notif_detail></notif_details>");
             nNotification.cNotificationMessage notificationMessageItem = new nNotification.cNotificationMessage()
             {
                 school_id = schoolId,
                 ActionID = notificationType,
                 MessageXML = sb.ToString(),
                 last_modify_user_id = userId,
                 ContextValue = 112255,
                 ContextLabelID = 112255
             };
             
             // Queued only after Create has returned for the new Payment.
             notificationMessageItem.NotificationMessageQueueSave();

             // Built the same way as the first notice, but with type 73 and both context values
             // set to 0.
             int notificationTypeConfirm = 73;
             StringBuilder sbConfirm = new StringBuilder("<notif_details><notif_detail pk=\"");
             sbConfirm.Append(payment.Id.ToString());
             sbConfirm.Append("\" type=\"").Append(notificationTypeConfirm.ToString());
             sbConfirm.Append("\" rmv=\"0\" date=\"");
             sbConfirm.Append(System.DateTime.Now.Date.ToString(CultureInfo.InvariantCulture));
             sbConfirm.Append("\"></notif_detail></notif_details>");
             nNotification.cNotificationMessage notificationMessageItemConfirm = new nNotification.cNotificationMessage()
             {
                 school_id = schoolId,
                 ActionID = notificationTypeConfirm,
                 MessageXML = sbConfirm.ToString(),
                 last_modify_user_id = userId,
                 ContextValue = 0,
                 ContextLabelID = 0
             };  
             notificationMessageItemConfirm.NotificationMessageQueueSave();
         }
          return 1;
      }
#endregion
   }
}
