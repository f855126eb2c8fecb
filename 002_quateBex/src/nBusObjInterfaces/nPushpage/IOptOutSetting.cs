/*
 * Holds unsubscribe display options: whether an unsubscribe-all choice shows, and the texts used.
 */
namespace quateBex.nBusObjInterfaces.nPushpage
{
    public interface IOptOutSetting : IBaseObj
    {
        bool ShowUnsubscribeAll { get; set; }
        string UnsubscribeAllText { get; set; }
        string UnsubscribeSelected { get; set; }
    }
}
