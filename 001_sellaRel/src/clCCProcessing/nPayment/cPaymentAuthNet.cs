/*
 * Card and bank payments through the Authorize.Net gateway.
 */
using clCCProcessing.nGateway;
using clCCProcessing.nUtils;

namespace clCCProcessing.nPayment
{
    public class cPaymentAuthNet : GatewayBase
    {
        public cPaymentAuthNet(ref CCPAccountInfo acctInfo, CCPProcessingInfo proccInfo)
            : base(ref acctInfo, proccInfo)
        {
        }

        /// <summary>Sends the payment given to the constructor; the outcome is written into acctInfo.</summary>
        public string ProcessPayment(ref CCPAccountInfo acctInfo)
        {
            return SendPayment(ref acctInfo, ProccInfo, "Authorize.Net");
        }
    }
}
