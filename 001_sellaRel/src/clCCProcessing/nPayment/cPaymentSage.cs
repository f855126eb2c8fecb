/*
 * Card and bank payments through the Sage gateway.
 */
using clCCProcessing.nGateway;
using clCCProcessing.nUtils;

namespace clCCProcessing.nPayment
{
    public class cPaymentSage : GatewayBase
    {
        public cPaymentSage(ref CCPAccountInfo acctInfo, CCPProcessingInfo proccInfo)
            : base(ref acctInfo, proccInfo)
        {
        }

        /// <summary>Sends the payment; the outcome is written into acctInfo.</summary>
        public string ProcessPayment(ref CCPAccountInfo acctInfo, CCPProcessingInfo proccInfo)
        {
            return SendPayment(ref acctInfo, proccInfo, "Sage");
        }
    }
}
