namespace quateBex.nBusObjInterfaces.nNotification
{
    public interface iNotificationOption : IBaseObj
    {
        int action_option_id { get; set; }
        int option_type_id { get; set; }
        string option_type { get; set; }
        int user_id { get; set; }
        string options { get; set; }
    }
}
