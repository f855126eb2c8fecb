/*
 * A user's notification device: number with country and carrier details, an activation flag with
 * its code, an enabled flag and a device type id.
 */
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
        /// <summary>
        /// activated and device_enabled are separate flags, so each can be true or false
        /// independently of the other.
        /// </summary>
        bool activated { get; set; }
        string activate_code { get; set; }
        bool device_enabled { get; set; }
        int device_type_id { get; set; }
    }
}
