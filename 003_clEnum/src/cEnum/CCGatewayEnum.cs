/*
 * Numbers payment gateways 0 to 13; several names alias others, so equal values can print under
 * either name.
 */
namespace clEnum.cEnum
{
    public enum CCGatewayEnum
    {
        PayPal = 1,
        Iats = 2,
        AuthorizeNet = 3,
        NetMerchants = 4,
        Sage = 5,
        BBMS = 6,
        PAYPAL = PayPal,
        IATS = Iats,
        /// <summary>
        /// AUTHNET is 7, distinct from AuthorizeNet (3).
        /// </summary>
        AUTHNET = 7,
        NETMERCHANTS = NetMerchants,
        SAGE = Sage,
        BBPAY = 8,
        NORTHAMERICANBANCARD = 9,
        BBMerchantServices = BBMS,
        Stripe = 10,
        Other = 11,
        None = 0,
        Cash = BBPAY,
        FDMSNorth = 12,
        Nmi = 13
    }
}
