/*
 * Lookup entry for a prospect status, with a nullable id and a nullable sort order.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IStatusType : IBaseObj
	{
    
		int? StatusTypeId { get; set; }
    string StatusTypeName { get; set; }
    int? SortOrder { get; set; }
	}
}
