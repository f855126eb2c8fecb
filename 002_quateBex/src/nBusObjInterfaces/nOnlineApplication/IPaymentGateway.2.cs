namespace quateBex.nBusObjInterfaces.nOnlineApplication
{
    public interface IPaymentGateway : IBaseObj
    {
        int? GatewayId { get; set; }
        string Name { get; set; }
    }
}
