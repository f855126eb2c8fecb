/*
 * Holds one recurring payment schedule: the card holder and card identifier, start, end and next
 * payment dates, frequency as both an id and a text, the amount, the gateway and merchant account,
 * the billing address, phone and email, and optional app, transaction and gateway index links. The
 * address fields repeat those of IRecurringPaymentAddress on the same record.
 */
using System;

namespace quateBex.nBusObjInterfaces.nCCProcessing
{
    public interface IRecurringPayments : IBaseObj
    {
        int RecurringPaymentId { get; set; }
        string CardHolderName { get; set; }
        int? UserId { get; set; }
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        int FrequencyId { get; set; }
        string Frequency { get; set; }
        decimal PaymentAmount { get; set; }
        DateTime NextPaymentDate { get; set; }
        Guid CardIdentifier { get; set; }
        int GateWaySettingsId { get; set; }
        string LastFour { get; set; }
        /// <summary>
        /// Nullable, as is StoppedByUserId, so a schedule record can carry no stop.
        /// </summary>
        DateTime? StopDate { get; set; }
        int? StoppedByUserId { get; set; }
        Guid MerchantAccountIdentifier { get; set; }
        string StreetAddress { get; set; }
        string City { get; set; }
        string State { get; set; }
        string PostCode { get; set; }
        string Country { get; set; }
        int PsPaymentTypeId { get; set; }
        int IINCode { get; set; }
        string InvokingUri { get; set; }
        string BillingPhone { get; set; }
        string BillingEmail { get; set; }
        int? AppId { get; set; }
        int? TransPk { get; set; }
        int? GatewayIndexId { get; set; }
        /// <summary>
        /// Expiry is one string here, unlike the separate month and year integers on
        /// IRecurringPaymentCc.
        /// </summary>
        string ExpirationYyyyMm { get; set; }

        string FirstName { get; set; }

        string LastName { get; set; }
    }
}
