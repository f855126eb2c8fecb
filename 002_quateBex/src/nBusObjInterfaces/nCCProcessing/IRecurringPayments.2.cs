/*
 * Extends IBaseObj with a recurring payment schedule: payer name and optional user id, start and
 * end dates, frequency as both id and text, amount, next payment date, card and merchant
 * identifiers, gateway settings id and billing address.
 */
using System;

namespace quateBex.nBusObjInterfaces.nCCProcessing
{
    public interface IRecurringPayments : IBaseObj
    {
        int RecurringPaymentId { get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
        int? UserId { get; set; }
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        int FrequencyId { get; set; }
        string Frequency { get; set; }
        decimal PaymentAmount { get; set; }
        DateTime NextPaymentDate { get; set; }
        Guid CardIdentifier { get; set; }
        int GateWaySettingsId { get; set; }
        int LastFour { get; set; }
        /// <summary>
        /// Both stop fields are nullable, so they can be left unset.
        /// </summary>
        DateTime? StopDate { get; set; }
        int? StoppedByUserId { get; set; }
        Guid MerchantAccountIdentifier { get; set; }
        string StreetAddress { get; set; }
        string City { get; set; }
        string State { get; set; }
        string PostCode { get; set; }
    }
}
