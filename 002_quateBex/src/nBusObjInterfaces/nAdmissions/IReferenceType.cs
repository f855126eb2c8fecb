/*
 * Lookup entry for a reference type, with an id, a name and a sort order.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IReferenceType : IBaseObj
	{
    
		int ReferenceTypeId { get; set; }
    string ReferenceTypeName { get; set; }
    int SortOrder { get; set; }
	}
}
