/*
 * Ties archived content to an association; ContentPK may be null, and Groups and Cats are plain
 * strings.
 */
namespace quateBex.nBusObjInterfaces.nSchoolInfo {
	public interface IArchivedContent {
		int AssociationId { get; set; }
		int ContentId { get; set; }
		int? ContentPK { get; set; }
		string Groups { get; set; }
		string Cats { get; set; }
	}
}
