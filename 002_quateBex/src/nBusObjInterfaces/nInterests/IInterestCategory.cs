/*
 * Contract for an interest category with a name, a sort order and an inactive flag.
 */
namespace quateBex.nBusObjInterfaces.nInterests
{
  public interface IInterestCategory : IBaseObj
  {
	int? CategoryId { get; set; }
	string CategoryName { get; set; }
	int? SortOrder { get; set; }
	bool Inactive { get; set; }
  }
}
