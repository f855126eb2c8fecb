/*
 * Pairs a content id with its key for featured content; neither may be null.
 */
namespace quateBex.nBusObjInterfaces.nSchoolInfo {
	public interface IFeaturedContent {
		int ContentId { get; set; }
		int ContentPK { get; set; }
	}
}
