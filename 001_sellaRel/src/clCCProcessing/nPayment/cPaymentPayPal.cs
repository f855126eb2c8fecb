/*
 * Card payments through the PayPal gateway, in the country of the school (US unless set).
 */
using clCCProcessing.nGateway;
using clCCProcessing.nUtils;

namespace clCCProcessing.nPayment
{
    public class cPaymentPayPal : GatewayBase
    {
        public cPaymentPayPal(ref CCPAccountInfo acctInfo, CCPProcessingInfo proccInfo)
            : base(ref acctInfo, proccInfo)
        {
            CountryCode = "US";
        }

        /// <summary>Two-letter code of the country the payment is made in.</summary>
        public string CountryCode { get; set; }

        /// <summary>Sends the payment; the outcome is written into acctInfo.</summary>
        public string ProcessPayment(ref CCPAccountInfo acctInfo, CCPProcessingInfo proccInfo)
        {
            return SendPayment(ref acctInfo, proccInfo, "PayPal (" + CountryCode + ")");
        }
    }
}
