/*
 * Defines two plain data holders. NotificationXml carries an integer key, a type, an rmv value and
 * a date string. SecurePaymentResponseCommon is the card and billing summary that
 * GetPaymentResponse fills from a parsed gateway response.
 */
using System.Security.Cryptography;
using System;
using clEnum;

namespace sellaRel.nPayment
{
    public class NotificationXml
    {
        public int pk { get; set; }
        public int type { get; set; }
        public int rmv { get; set; }
        public string date { get; set; }
    }
    
    public class SecurePaymentResponseCommon
    {
        public decimal Amount { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CreditCardLast4 { get; set; }
        public string CreditCardExpiry { get; set; }
        public string CardCCV { get; set; }
        public int CreditCardIIN { get; set; }

        private string _cardType;

        /// <summary>
        /// An explicitly set value wins. Otherwise the name is derived from CreditCardIIN through
        /// the IINCodes enum, and an IIN the enum does not define gives null. Setting null or empty
        /// falls back to the derived name.
        /// </summary>
        public string CardType
        {
            get
            {
                string cardType = null;
                if (string.IsNullOrEmpty(_cardType))
                {
                    if (Enum.IsDefined(typeof(cEnum.IINCodes), CreditCardIIN))
                    {
                        cardType = Enum.GetName(typeof(cEnum.IINCodes), CreditCardIIN);
                    }
                }
                else
                {
                    cardType = _cardType;
                }
                return cardType;
            }
            set
            {
                _cardType = value;
            }
        }

        public string PaymentType { get; set; }
        public string BillingAddress { get; set; }
        public string BillingCity { get; set; }
        public string BillingState { get; set; }
        public string BillingPostCode { get; set; }
        public string BillingCountry { get; set; }
        public string BillingPhone { get; set; }
        public string BillingEmail { get; set; }
    }
}
