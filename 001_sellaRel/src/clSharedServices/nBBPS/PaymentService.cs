/*
 * Client of the payment service that keeps a school's merchant accounts at the card gateways.
 * The service lists the gateways and card types it offers and keeps merchant accounts; it is the
 * payment processor, reached here through its stand-in, which offers no gateways, keeps no
 * account and refuses every new one.
 */
using System;
using System.ComponentModel;
using System.Net;
using PaymentProcessor;

namespace clSharedServices.nBBPS
{
    public class PaymentService : Component
    {
        public string Url { get; set; }

        public ICredentials Credentials { get; set; }

        /// <summary>Creates or changes a merchant account; throws when the service refuses it.</summary>
        public MerchantAccountSaveReply MerchantAccountSave(MerchantAccountSaveRequest request)
        {
            Decision decision = ProcessorService.Submit("merchant account " + request.Name);
            Guid id;
            if (!decision.Approved || !Guid.TryParse(decision.Reference, out id))
                throw new InvalidOperationException(decision.Message);
            return new MerchantAccountSaveReply { ID = id };
        }

        public GatewayDetailListReply GatewayDetailList(GatewayDetailListRequest request)
        {
            return new GatewayDetailListReply { Details = new GatewayDetail[0] };
        }

        public GatewayCardDetailsReply GatewayCardDetails(GatewayCardDetailsRequest request)
        {
            return new GatewayCardDetailsReply { Details = new GatewayCardDetail[0] };
        }

        public MerchantAccountListReply MerchantAccountList(MerchantAccountListRequest request)
        {
            return new MerchantAccountListReply { Details = new MerchantAccount[0] };
        }

        public MerchantAccountDeleteReply MerchantAccountDelete(MerchantAccountDeleteRequest request)
        {
            return new MerchantAccountDeleteReply();
        }

        public UserInfoReply UserInfo(UserInfoRequest request)
        {
            return new UserInfoReply();
        }
    }
}
