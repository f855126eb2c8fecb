/*
 * Holds one online payment transaction for a school together with a cardholder and billing
 * summary, and builds the notification and form XML that follow a payment. The two-argument
 * constructor copies transaction fields from a CCPProcessingInfo and keeps a separate
 * SecurePaymentResponseCommon, which GetPaymentResponse hands back. SendNotifications maps the
 * application category to a notification action and context, builds the message XML with
 * GenerateNotificationsXml and saves it to the notification queue. GeneratePaymentXml delegates to
 * the online-form code only for online-form categories.
 */
namespace sellaRel.nPayment
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using clCCProcessing.nUtils;
    using sellaRel.nCCProcessing;
    using sellaRel.nOnlineForm;
    using quateBex.nDalInterfaces;
    using quateBex;
    using System.Xml;
    using clEnum;
    using sellaRel.nNotification;


    /// <summary>
    /// Secure Payment gateway information and transaction detail
    /// </summary>
    public class SecurePayment
    {

        #region Declare variables
        /// <summary>
        /// Common credit card interface
        /// </summary>
        private SecurePaymentResponseCommon _paymentResponse;
        #endregion

        #region public property
        public decimal Amount { get; set; }
        public int SchoolId { get; set; }
        public int TransPK { get; set; }
        public bool IsRecurrence { get; set; }
        public DateTime RecurrStartDate { get; set; }
        public DateTime RecurrEndDate { get; set; }
        public cEnum.CCRecurrFrequency RecurrFreq { get; set; }
        /// <summary>
        /// When a notification is sent, values below 1 are treated as no user, so
        /// last_modify_user_id is then stored as null.
        /// </summary>
        public int? PsLoggedInUserId { get; set; }
        public cEnum.AppCategoryEnum AppID { get; set; }
        public int? PsLogId { get; set; }
        public int GatewayId { get; set; }
        public int GatewayInstanceId { get; set; }
        public string GatewayName { get; set; }
        public cEnum.CCGatewayEnum Gateway { get; set; }
        public int FcCcpeSettingsID { get; set; }
        public bool RecurrenceActivated { get; set; }
        public string RecurringGroupId { get; set; }
        public int PsRecurringPaymentId { get; set; }
        /// <summary>
        /// Used as the notification context value for event and volunteer payments; donation-form
        /// payments use TransPK instead.
        /// </summary>
        public int GivingGroupOrRegId { get; set; }
        public string GatewayReferenceNumber { get; set; }
        public string DonorIP { get; set; }
        public string CallbackURI { get; set; }
        public string InvokingURI { get; set; }
        public string ApiRoot { get; set; }
        public string LogResultCode { get; set; }

        public string LogResultText { get; set; }
        public string LogTransactionId { get; set; }
        public int LogTypeId { get; set; }
        public string ChargeComment { get; set; }
        public string InvoiceNum { get; set; }
        public Guid CartNumber { get; set; }
        #endregion


        #region public constructor
        /// <summary>
        /// Leaves the card summary unset, so GetPaymentResponse returns null for objects built this
        /// way.
        /// </summary>
        public SecurePayment()
        {
        }
        /// <summary>
        /// Constructor to fill response 
        /// </summary>
        public SecurePayment(int schoolId, CCPProcessingInfo payment)
        {
            // Fill DTO object from other source

            this.SchoolId = schoolId;
            // The charge amount is cast to decimal and stored both here and on the summary built
            // below. The card number is converted to text and trimmed before
            // cCCUtils.MaskCCNumber, so the summary holds the masked form.
            this.Amount = (decimal)payment.ChargeAmount;
            this.TransPK = payment.TransPK;
            this.IsRecurrence = payment.IsRecurrence;
            this.RecurrStartDate = payment.RecurrStartDate;
            this.RecurrEndDate = payment.RecurrEndDate;
            this.RecurrFreq = payment.RecurrFreq;
            this.AppID = payment.AppCategoryEnum;
            this.ChargeComment = payment.ChargeComment;
            this.InvoiceNum = payment.InvoiceNum;

            // Save Common response payment information

            _paymentResponse = new SecurePaymentResponseCommon
            {
                Amount = (decimal)payment.ChargeAmount,
                FirstName = payment.FirstName,
                LastName = payment.LastName,
                CreditCardLast4 = cCCUtils.MaskCCNumber(payment.CardNumber.ToString().Trim()),
                CreditCardExpiry = payment.CardExpiration,
                CardCCV = payment.CardCCV,
                CardType = payment.CardType,
                BillingAddress = payment.Address,
                BillingCity = payment.City,
                BillingState = payment.State,
                BillingPostCode = payment.PostalCode,
                BillingCountry = payment.Country,
            };
        }
        #endregion


        #region public methods

        /// <summary>
        /// This method will generate xml with provided inputs
        /// </summary>
        /// <param name="pk">Primary Key</param>
        /// <param name="type">Notification type</param>
        /// <returns></returns>
        public static String GenerateNotificationsXml(int pk, int type)
        {
            // There is always a single entry with rmv 0 and the fixed date 1/1/1900; only pk and
            // type vary.
            List<NotificationXml> notiMsgs = new List<NotificationXml>
            {
                new NotificationXml{
                                    pk = pk,
                                    type = type,
                                    rmv = 0,
                                    date = "1/1/1900"
                                    }
            };

            // For example, pk 42 and type 7 give pk="42" type="7" rmv="0" date="1/1/1900" on the
            // one entry under the notif_details root.
            string output = notiMsgs.ToXml("notif_details",
            delegate(XmlWriter writer, NotificationXml item)
            {
                writer.WriteAttributeString("pk", item.pk.ToString());
                writer.WriteAttributeString("type", item.type.ToString());
                writer.WriteAttributeString("rmv", item.rmv.ToString());
                writer.WriteAttributeString("date", item.date);

            });

            // A plain text replacement over the whole output renames every occurrence of item to
            // notif_detail. The attribute values here are digits and the fixed date, so they
            // cannot contain it.
            return output.Replace("item", "notif_detail");
        }


        /// <summary>
        /// This method used to send notification message
        /// </summary> 
        /// <param name="sp">Object of class SecurePayment</param>
        public static void SendNotifications(SecurePayment sp)
        {
            // Stays 0 for AppPaymentsAPS and for any category not listed below, and the check
            // after the switch then skips the queue entirely.
            int action_id = 0;

            cNotificationMessage nm = new cNotificationMessage();
            nm.school_id = sp.SchoolId;
            nm.last_modify_user_id = sp.PsLoggedInUserId;
            if (nm.last_modify_user_id.HasValue && nm.last_modify_user_id.Value < 1)
                nm.last_modify_user_id = null;

            switch (sp.AppID)
            {

                case cEnum.AppCategoryEnum.AppPaymentsAPS:
                    {
                        break;
                    }
                case cEnum.AppCategoryEnum.AppEventMgr:
                    action_id = (int)cEnum.NotificationAction.PaymentNotificationEvent;
                    nm.ContextLabelID = Convert.ToInt32(cEnum.ContextLabelEnum.RegGroupHeadID);
                    nm.ContextValue = sp.GivingGroupOrRegId;
                    break;
                case cEnum.AppCategoryEnum.AppDonationForms:
                    action_id = (int)cEnum.NotificationAction.PaymentNotificationDF;
                    // Uses label 0 with TransPK as the value, whereas event and volunteer payments
                    // point at a group head id.
                    nm.ContextLabelID = 0;
                    nm.ContextValue = sp.TransPK;
                    break;
                case cEnum.AppCategoryEnum.AppVolunteerMgr:
                    action_id = (int)cEnum.NotificationAction.PaymentNotificationVolunteer;
                    nm.ContextLabelID = Convert.ToInt32(cEnum.ContextLabelEnum.VolunteerGroupHeadID);
                    nm.ContextValue = sp.GivingGroupOrRegId;
                    break;
                case cEnum.AppCategoryEnum.AppApplyEngineV2:
                    // Only the action is set; no context label or value is assigned for this
                    // category.
                    action_id = (int)cEnum.NotificationAction.PaymentNotificationAPP2;
                    break;
            }

            if (action_id > 0)
            {
                nm.ActionID = action_id;
                // The message always carries TransPK as pk, whatever the category, and the action
                // id as type.
                nm.MessageXML = GenerateNotificationsXml(sp.TransPK, action_id);
                nm.NotLoadedFromDb();
                nm.NotificationMessageQueueSave();
            }
        }

        /// <summary>
        /// Returns the common payment response of this transaction
        /// </summary>
        public virtual SecurePaymentResponseCommon GetPaymentResponse()
        {
            // Returns the summary captured by the two-argument constructor, or null when none was
            // built. Because it is virtual, a derived class can supply its own.
            SecurePaymentResponseCommon dcmPaymentResponse = null;
            if (_paymentResponse != null)
            {
                dcmPaymentResponse = _paymentResponse;
            }
            return dcmPaymentResponse;
        }


        public string GeneratePaymentXml()
        {
            string paymentXml = String.Empty;
            // For any category that OnlineForm does not treat as an online form, the result is
            // String.Empty, not null.
            if (OnlineForm.IsOnlineFormCategory(AppID))
            {
                paymentXml = OnlineFormPayment.GeneratePaymentInfoXml(this);
            }
            return paymentXml;
        }
        #endregion
    }
}
