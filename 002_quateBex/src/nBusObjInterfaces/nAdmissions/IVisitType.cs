/*
 * Lookup entry for a visit type, with a name and a sort order.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IVisitType : IBaseObj
	{
		int VisitTypeId { get; set; }
		string VisitTypeName { get; set; }
		int SortOrder { get; set; }
	}
}
