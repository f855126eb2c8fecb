namespace quateBex.nBusObjInterfaces.nOnlineApplication
{
    public interface IGatewayAccount : IBaseObj
    {
        int? AccountId { get; set; }
        int? GatewayId { get; set; }
        string AccountNumber { get; set; }
        string AccountPassword { get; set; }
        string AccountName { get; set; }
        bool ActiveInd { get; set; }
        bool RecurrenceActivated { get; set; }
    }
}
