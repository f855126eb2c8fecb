/*
 * A school's card-processing account (its gateway, merchant account and credentials) and the
 * outcome that the last payment sent through it left behind.
 */
using System;
using clEnum.cEnum;

namespace clCCProcessing.nUtils
{
    public class CCPAccountInfo
    {
        public int SchoolId { get; set; }
        public int FcCcpeSettingsID { get; set; }
        public bool CCPEnabled { get; set; }

        public CCGatewayEnum Gateway { get; set; }
        public int GatewayId { get; set; }
        public int GatewayInstanceId { get; set; }
        public string GatewayName { get; set; }
        public Guid CcpMerchantId { get; set; }

        /// <summary>
        /// If this is null or empty, GatewayBase.SendPayment fails the payment with "account not
        /// set up" before any request is sent.
        /// </summary>
        public string CCPAcctNumber { get; set; }
        public string CCPAcctPassword { get; set; }
        public string CCPAcctSignature { get; set; }
        public string CCPApiKey { get; set; }
        public string CCPPostUrl { get; set; }

        public bool RecurrenceActivated { get; set; }
        public string RecurringGroupId { get; set; }

        public Guid PsTemplateId { get; set; }
        public string PsCurrencyCode { get; set; }
        public int? PsLogId { get; set; }
        public int PsRecurringPaymentId { get; set; }

        /// <summary>
        /// GatewayBase.SendPayment sets these five fields together. Complete is true only for an
        /// approved decision, ID is null and ResultCode is "INVALID" when nothing was sent, and
        /// CCPTransResult is "Successful" or else repeats CCPTransResultText.
        /// </summary>
        public bool CCPTransComplete { get; set; }
        public string CCPTransID { get; set; }
        public string CCPTransResult { get; set; }
        public string CCPTransResultCode { get; set; }
        public string CCPTransResultText { get; set; }
    }
}
