/*
 * The processor's answer to a card payment.
 */
using System;

namespace clCCProcessing.nGateway
{
    public class ProcessCardNotPresentReply
    {
        public ProcessingResultCode ResultCode { get; set; }
        public string ResultText { get; set; }
        public Guid TransactionID { get; set; }
    }
}
