namespace quateBex.nBusObjInterfaces.nBroadcast
{
    public interface IBroadcastSms
    {
        int BroadcastId { get; set; }
        string From { get; set; }
        string Text { get; set; }
    }
}
