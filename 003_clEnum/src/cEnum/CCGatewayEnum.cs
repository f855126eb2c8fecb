namespace clEnum.cEnum
{
    public enum CCGatewayEnum
    {
        PayPal = 0,
        Iats = 1,
        AuthorizeNet = 2,
        NetMerchants = 3,
        Sage = 4,
        BBMS = 5,
        PAYPAL = PayPal,
        IATS = Iats,
        AUTHNET = 6,
        NETMERCHANTS = NetMerchants,
        SAGE = Sage,
        BBPAY = 7,
        NORTHAMERICANBANCARD = 8,
        BBMerchantServices = 9,
        Stripe = 10,
        Other = 11,
        None = 12,
        FDMSNorth = 13,
        Nmi = 14
    }
}
