/*
 * Card and bank payments through the NetMerchants gateway.
 */
using clCCProcessing.nGateway;
using clCCProcessing.nUtils;

namespace clCCProcessing.nPayment
{
    public class cPaymentNetMerchants : GatewayBase
    {
        public cPaymentNetMerchants(ref CCPAccountInfo acctInfo, CCPProcessingInfo proccInfo)
            : base(ref acctInfo, proccInfo)
        {
        }

        /// <summary>Sends the payment given to the constructor; the outcome is written into acctInfo.</summary>
        public string ProcessPayment(ref CCPAccountInfo acctInfo)
        {
            return SendPayment(ref acctInfo, ProccInfo, "NetMerchants");
        }
    }
}
