/*
 * One payment to process: the payer, the card or bank account, the amount and what it is for.
 * CardExpiration is written MM/YY.
 */
using System;
using clEnum.cEnum;

namespace clCCProcessing.nUtils
{
    public class CCPProcessingInfo
    {
        /// <summary>
        /// cCCUtils.CheckPaymentInfo rejects the payment when this is null or blank, whatever else
        /// is filled in.
        /// </summary>
        public string PaymentType { get; set; }
        /// <summary>
        /// This flag chooses which fields are checked: bank routing and account numbers when true,
        /// card number and expiry when false. It also picks the "bank payment" or "card payment"
        /// wording sent by SendPayment.
        /// </summary>
        public bool IsEFT { get; set; }
        public AppCategoryEnum AppCategoryEnum { get; set; }
        public string TransType { get; set; }
        public int TransPK { get; set; }
        /// <summary>
        /// Goes into the request text that SendPayment submits.
        /// </summary>
        public string InvoiceNum { get; set; }
        public string CustSKU { get; set; }
        public double ChargeAmount { get; set; }
        public string ChargeComment { get; set; }
        public string PaymentXML { get; set; }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }

        public string CardType { get; set; }
        /// <summary>
        /// Must be 12 to 19 digits and pass the Luhn check. cCCUtils.CleanCCPProcessingInfoItems
        /// only trims the ends, so inner spaces such as "4111 1111 1111 1111" still fail the digit
        /// check.
        /// </summary>
        public string CardNumber { get; set; }
        /// <summary>
        /// A year below 100 gets 2000 added, so "07/29" means July 2029. The card stays valid
        /// through the named month.
        /// </summary>
        public string CardExpiration { get; set; }
        public string CardCCV { get; set; }
        public Guid CardToken { get; set; }

        /// <summary>
        /// For a bank payment, CheckPaymentInfo requires both this and BankAccountNum to be
        /// non-empty and all digits.
        /// </summary>
        public string BankRoutingNum { get; set; }
        public string BankAccountNum { get; set; }
        public string BankAccountType { get; set; }
        public string BankAccountHolderType { get; set; }
        public Guid AccountToken { get; set; }

        public bool IsRecurrence { get; set; }
        public DateTime RecurrStartDate { get; set; }
        public DateTime RecurrEndDate { get; set; }
        public CCRecurrFrequency RecurrFreq { get; set; }
    }
}
