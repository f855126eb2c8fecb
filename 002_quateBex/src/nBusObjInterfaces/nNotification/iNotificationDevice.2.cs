namespace quateBex.nBusObjInterfaces.nNotification
{
    public interface iNotificationDevice : IBaseObj
    {
        int user_id { get; set; }
        int device_id { get; set; }
        string number { get; set; }
        string country_code { get; set; }
        string country_name { get; set; }
        int carrier_country_id { get; set; }
        string carrier_name { get; set; }
        bool activated { get; set; }
        string activate_code { get; set; }
        bool device_enabled { get; set; }
        int device_type_id { get; set; }
    }
}
