/*
 * Extends IBaseObj with one payment service log entry: its amount, log type, setting id, optional
 * card identifier and next payment date, and the result's transaction id, code and text.
 */
using System;

namespace quateBex.nBusObjInterfaces.nCCProcessing
{
    public interface IPaymentServiceLog : IBaseObj
    {
    
        /// <summary>
        /// Both links are nullable, so either may be left unset.
        /// </summary>
        int? RecurringPaymentId { get; set; }
        int? TransLogId { get; set; }
        decimal PaymentAmount { get; set; }
        DateTime? NextPaymentDate { get; set; }
        Guid? CCIdentifier { get; set; }
        int FcCcpeSettingId { get; set; }
        int LogTypeId { get; set; }
        Guid ResultTransactionId { get; set; }
        string ResultCode { get; set; }
        string ResultText  { get; set; }
        

    }
}
