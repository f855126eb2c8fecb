/*
 * Holds an announcement's id, headline, author and description, plus a flag for sending a
 * notification.
 */

namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IAnnouncement : IBaseObj
    {
        int announcement_id { get; set; }
        string headline { get; set; }
        string author { get; set; }
        string description { get; set; }
        bool send_notification { get; set; }
    }
}
