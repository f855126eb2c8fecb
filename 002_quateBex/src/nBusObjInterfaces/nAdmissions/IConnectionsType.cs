/*
 * Contract for a connection type lookup entry: id, description and sort order.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IConnectionsType : IBaseObj
    {

        int ConnectionsTypeId { get; set; }
        string Desc { get; set; }
        int SortOrder { get; set; }

    }

}
