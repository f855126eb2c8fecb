/*
 * What every card gateway shares: the school's account and the payment it was made for, and the
 * sending of a payment to the payment processor. The outcome is written into the account:
 * CCPTransComplete, CCPTransID, CCPTransResult, CCPTransResultCode and CCPTransResultText.
 */
using clCCProcessing.nUtils;
using PaymentProcessor;

namespace clCCProcessing.nGateway
{
    public abstract class GatewayBase
    {
        protected CCPAccountInfo AcctInfo;
        protected CCPProcessingInfo ProccInfo;

        protected GatewayBase(ref CCPAccountInfo acctInfo, CCPProcessingInfo proccInfo)
        {
            AcctInfo = acctInfo;
            ProccInfo = proccInfo;
        }

        /// <summary>
        /// Sends the payment through the named gateway and returns the result text. A payment
        /// that lacks card or bank details, or an account without credentials, fails here without
        /// reaching the processor.
        /// </summary>
        protected string SendPayment(ref CCPAccountInfo acctInfo, CCPProcessingInfo proccInfo, string gatewayName)
        {
            string problem = null;
            if (string.IsNullOrEmpty(acctInfo.CCPAcctNumber))
                problem = "The " + gatewayName + " account of the school is not set up.";
            else if (!cCCUtils.CheckPaymentInfo(proccInfo))
                problem = "The payment information is missing or incomplete.";

            Decision decision = problem == null
                ? ProcessorService.Submit((proccInfo.IsEFT ? "bank payment" : "card payment") + " through " + gatewayName + ", invoice " + proccInfo.InvoiceNum)
                : null;

            acctInfo.CCPTransComplete = decision != null && decision.Approved;
            acctInfo.CCPTransID = decision == null ? null : decision.Reference;
            acctInfo.CCPTransResultCode = decision == null ? "INVALID" : decision.Code;
            acctInfo.CCPTransResultText = problem ?? decision.Message;
            acctInfo.CCPTransResult = acctInfo.CCPTransComplete ? "Successful" : acctInfo.CCPTransResultText;
            AcctInfo = acctInfo;
            return acctInfo.CCPTransResult;
        }
    }
}
