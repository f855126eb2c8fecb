/*
 * Contract for an interest within a category, with a sort order and the Inactive and AdmInd flags.
 */
namespace quateBex.nBusObjInterfaces.nInterests
{
  public interface IInterest : IBaseObj
  {
	int? InterestId { get; set; }
	int CategoryId { get; set; }
	string InterestName { get; set; }
	int? SortOrder { get; set; }
	bool Inactive { get; set; }
	bool AdmInd { get; set; }
  }
}
