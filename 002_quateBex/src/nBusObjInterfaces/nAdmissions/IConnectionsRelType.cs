/*
 * Contract for a connection relationship lookup entry: id, description and sort order.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IConnectionsRelType : IBaseObj
    { 
        int? ConnectionsRelTypeId { get; set; }
        string ConnRelDesc { get; set; }
        int SortOrder { get; set; }

    }

}
