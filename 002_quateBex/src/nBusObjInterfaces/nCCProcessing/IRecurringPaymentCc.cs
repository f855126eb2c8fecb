/*
 * Holds the card for one recurring payment: holder, number, last four, a Guid card identifier,
 * payment type, and expiry as separate month and year integers.
 */
using System;

namespace quateBex.nBusObjInterfaces.nCCProcessing
{
    public interface IRecurringPaymentCc : IBaseObj
    {
        int RecurringPaymentId { get; set; }
        int PsPaymentTypeId { get; set; }
        string LastFour { get; set; }
        Guid CardIdentifier { get; set; }
        string CardHolderName { get; set; }
        string CardNumber { get; set; }
        int ExpiryMonth { get; set; }
        int ExpiryYear { get; set; }

        string FirstName { get; set; }
        string LastName { get; set; }
    }
}
