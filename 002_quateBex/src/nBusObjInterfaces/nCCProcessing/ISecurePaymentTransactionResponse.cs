/*
 * Holds the response to a secure payment transaction: amount, app, transaction key and id, linked
 * recurring payment, card holder, last four, expiry, number and identifier, the full billing
 * address with phone and email, and a cart Guid.
 */
using System;

namespace quateBex.nBusObjInterfaces.nCCProcessing
{
    public interface ISecurePaymentTransactionResponse : IBaseObj
    {
        decimal Amount { get; set; }
        int AppId { get; set; }
        int TransPk { get; set; }
        string TransId { get; set; }
        int PsRecurringPaymentId { get; set; }
        string CreditCardHolder { get; set; }
        string CreditCardLast4 { get; set; }
        Guid CardIdentifier { get; set; }
        string CreditCardExpiry { get; set; }
        string CardNumber { get; set; }
        /// <summary>
        /// The IIN appears twice: CreditCardIIN as an int and IINCode as a string.
        /// </summary>
        int CreditCardIIN { get; set; }
        string IINCode { get; set; }
        string BillingAddress { get; set; }
        string BillingCity { get; set; }
        string BillingState { get; set; }
        string BillingPostCode { get; set; }
        string BillingCountry { get; set; }
        string BillingPhone { get; set; }
        string BillingEmail { get; set; }
        Guid CartNumber { get; set; }
    }
}
