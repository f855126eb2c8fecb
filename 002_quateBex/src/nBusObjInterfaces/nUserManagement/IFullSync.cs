/*
 * Contract for one page of a full user sync: how many records the sync holds in all and the
 * marker to ask for the next page with.
 */
namespace quateBex.nBusObjInterfaces.nUserManagement
{
    public interface IFullSync
    {
        int TotalRecords { get; set; }
        int Marker { get; set; }
    }
}
