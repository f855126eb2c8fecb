/*
 * Decides which secure card-payment route a payment takes and looks up a school's API root
 * address. Both route checks first require the same payment-type string, compared after trimming
 * and lowercasing, and then split on the account's gateway. As a result, at most one of them is
 * true for any payment.
 */
using clEnum.cEnum;

namespace sellaRel.nPayment
{
    public class Utility
    {
        /// <summary>
        /// This function determines if this payment should use BB SecurePayment
        /// </summary>
        /// <param name="accountInfo">clCCProcessing.nUtils.CCPAccountInfo</param>
        /// <param name="paymentInfo">clCCProcessing.nUtils.CCPProcessingInfo</param>
        public static bool UseBBSecurePayment(clCCProcessing.nUtils.CCPAccountInfo accountInfo, clCCProcessing.nUtils.CCPProcessingInfo paymentInfo)
        {
            // A null PaymentType gives false instead of throwing. With a matching type, both the
            // FDMSNorth and the Nmi gateways give false here, so an FDMSNorth account matches
            // neither route.
            return (paymentInfo.PaymentType != null && paymentInfo.PaymentType.Trim().ToLower() == "bbspcreditcard") && (accountInfo.Gateway != CCGatewayEnum.FDMSNorth && accountInfo.Gateway != CCGatewayEnum.Nmi);
        }

        /// <summary>
        /// This function determines if this payment should use NMI SecurePayment
        /// </summary>
        /// <param name="accountInfo">clCCProcessing.nUtils.CCPAccountInfo</param>
        /// <param name="paymentInfo">clCCProcessing.nUtils.CCPProcessingInfo</param>
        public static bool UseNMISecurePayment(clCCProcessing.nUtils.CCPAccountInfo accountInfo, clCCProcessing.nUtils.CCPProcessingInfo paymentInfo)
        {
            return (paymentInfo.PaymentType != null && paymentInfo.PaymentType.Trim().ToLower() == "bbspcreditcard") && accountInfo.Gateway == CCGatewayEnum.Nmi;
        }

        public static string GetApiRoot(int schoolId, string currentUrl)
        {
            // The wrapper receives the current URL as well as the school id, and the ApiUrl field
            // of the returned row is cast to string.
            var result = nDataDirect.SpWrapper.SchoolApiUrlGet(schoolId, currentUrl);
            return (string)result["ApiUrl"];
        }
    }
}
