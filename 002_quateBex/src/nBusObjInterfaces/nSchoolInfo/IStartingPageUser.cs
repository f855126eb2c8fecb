/*
 * The starting page set for one user, repeating the page's name, description, icon and persona.
 */
namespace quateBex.nBusObjInterfaces.nSchoolInfo {
	public interface IStartingPageUser {
		int UserId { get; set; }
		int StartingPageId { get; set; }
		string StartingPageName { get; set; }
		string StartingPageDesc { get; set; }
		string Icon { get; set; }
		int PersonaId { get; set; }
		string PersonaDesc { get; set; }
	}
}
