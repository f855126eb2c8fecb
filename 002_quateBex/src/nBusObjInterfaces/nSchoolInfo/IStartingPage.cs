/*
 * Describes a starting page option for a persona; AllowUserDefine is an int, and IBaseObj is not
 * inherited.
 */
namespace quateBex.nBusObjInterfaces.nSchoolInfo {
	public interface IStartingPage {
		int StartingPageId { get; set; }
		string StartingPageName { get; set; }
		string StartingPageDesc { get; set; }
		string Icon { get; set; }
		int PersonaId { get; set; }
		string PersonaDesc { get; set; }
		int AllowUserDefine { get; set; }
	}
}
