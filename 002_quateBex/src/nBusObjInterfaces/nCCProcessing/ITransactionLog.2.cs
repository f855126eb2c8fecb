/*
 * Extends IBaseObj with one logged charge: payer name, transaction date, id and result text,
 * amount and comment, handled date and client IP, plus optional instance, payment service log and
 * recurring payment ids.
 */
using System;

namespace quateBex.nBusObjInterfaces.nCCProcessing
{
    public interface ITransactionLog : IBaseObj
    {
        int TransactionPk { get; set; }
        string TransactionFirstName { get; set; }
        string TransactionLastName { get; set; }
        DateTime TransactionDate { get; set; }
        string TransactionId { get; set; }
        string TransactionResult { get; set; }
        double ChargeAmount { get; set; }
        string ChargeComment { get; set; }
        DateTime PaymentHandledDate { get; set; }
        string ClientIPAddress { get; set; }
        int? InstanceId { get; set; }
        int? PsLogId { get; set; }
        int? PsRecurringPaymentId { get; set; }
    }
}
