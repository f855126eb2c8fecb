/*
 * Saves and deletes widgets, passing their group selection as XML with the logged-in user and the
 * IWidget object.
 */
using quateBex.nBusObjInterfaces.nContent;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForWidget
    {
        int WidgetSave(int loggedInUserId, string groupXml, IWidget widgetObj);
        /// <summary>
        /// needApproval is an int, not a bool. option is passed through as an int.
        /// </summary>
        void WidgetDelete(int loggedInUserId, string groupXml, int needApproval, int option, IWidget widgetObj);
    }
}
