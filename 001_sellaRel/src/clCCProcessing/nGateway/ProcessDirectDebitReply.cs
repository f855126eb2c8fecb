/*
 * The processor's answer to a direct debit.
 */
using System;

namespace clCCProcessing.nGateway
{
    public class ProcessDirectDebitReply
    {
        public ProcessingResultCode ResultCode { get; set; }
        public string ResultText { get; set; }
        public Guid TransactionID { get; set; }
    }
}
