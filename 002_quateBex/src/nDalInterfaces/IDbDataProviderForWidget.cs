/*
 * Saves, deletes and reads widgets. Save and delete take a group XML string and the IWidget, with
 * needApproval as an int, and reads are keyed by group, context label and context value.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nContent;

namespace quateBex.nDalInterfaces
{
	/// <summary>
	/// Widget data calls
	/// </summary>
	public interface IDbDataProviderForWidget
	{
		int WidgetSave(int loggedInUserId, string groupXml, IWidget widgetObj);
		void WidgetDelete(int loggedInUserId, string groupXml, int needApproval, int option, IWidget widgetObj);
		IDataReader WidgetGet(int groupId, int contextLabelId, int contextValue);
	}
}
