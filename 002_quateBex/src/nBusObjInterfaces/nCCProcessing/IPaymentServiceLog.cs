/*
 * Holds one payment service log row linking a payment to its recurring schedule, transaction log,
 * gateway and app, with the result code and text, the invoking, process and callback URIs, card
 * holder details, and the raw API request and response strings. CartNumber and ResultTransactionId
 * are non-nullable Guids, so every row carries a value for both.
 */
using System;

namespace quateBex.nBusObjInterfaces.nCCProcessing
{
    public interface IPaymentServiceLog : IBaseObj
    {
        /// <summary>
        /// Nullable, like TransLogId, TransPK, AppID and GatewayIndexId, so a row can leave any of
        /// these links unset.
        /// </summary>
        int? RecurringPaymentId { get; set; }
        int? TransLogId { get; set; }
        decimal PaymentAmount { get; set; }
        /// <summary>
        /// NextPaymentDate and the recurring start, end and frequency fields are all nullable, so a
        /// row can leave the whole schedule empty.
        /// </summary>
        DateTime? NextPaymentDate { get; set; }
        Guid? CCIdentifier { get; set; }
        int FcCcpeSettingId { get; set; }
        int LogTypeId { get; set; }
        Guid ResultTransactionId { get; set; }
        string ResultCode { get; set; }
        string ResultText { get; set; }
        string InvokingURI { get; set; }
        string ProcessURI { get; set; }
        string CallBackURI { get; set; }
        int? AppID { get; set; }
        int? TransPK { get; set; }
        int? GatewayIndexId { get; set; }
        DateTime? RecurringStartDate { get; set; }
        DateTime? RecurringEndDate { get; set; }
        int? RecurringFreq { get; set; }
        string CardHolderName { get; set; }
        string LastFour { get; set; }
        string ExpirationYyyyMm { get; set; }
        int? PsLoggedInUserId { get; set; }
        string TransactionId { get; set; }
        string NmiTokenId { get; set; }
        string ApiRequest { get; set; }
        string ApiResponse { get; set; }
        Guid CartNumber { get; set; }
    }
}
