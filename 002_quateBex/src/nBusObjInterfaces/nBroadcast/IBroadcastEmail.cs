namespace quateBex.nBusObjInterfaces.nBroadcast
{
    public interface IBroadcastEmail
    {
        int BroadcastId { get; set; }
        string Subject { get; set; }
        string Text { get; set; }
        string AltText { get; set; }
    }
}
