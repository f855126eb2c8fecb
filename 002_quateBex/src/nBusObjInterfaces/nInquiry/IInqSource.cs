/*
 * Contract for an inquiry source with a label, a web flag and a sort order.
 */
namespace quateBex.nBusObjInterfaces.nInquiry
{
  public interface IInqSource : IBaseObj
  {
	int? InqSourceId { get; set; }
	string InqSourceLabel { get; set; }
	bool? WebInd { get; set; }
	int? SortOrder { get; set; }
  }
}
