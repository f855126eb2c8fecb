/*
 * Lookup entry for a sub-test, with a name and a sort order.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface ISubTest : IBaseObj
	{
		int SubTestId { get; set; }
		string Name { get; set; }
		int SortOrder { get; set; }
	}
}
