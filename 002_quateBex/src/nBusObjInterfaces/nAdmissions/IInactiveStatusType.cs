/*
 * Contract for an inactive status lookup entry: nullable id, name and sort order.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IInactiveStatusType : IBaseObj
    {
        int? InactiveStatusTypeId { get; set; }
        string InactiveStatusTypeName { get; set; }
        int? SortOrder { get; set; }

    }

}
