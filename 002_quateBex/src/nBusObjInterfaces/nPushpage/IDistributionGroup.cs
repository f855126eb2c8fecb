/*
 * Describes a distribution group by numeric id, type and status codes and a name, with list and
 * user data held as XML strings.
 */
namespace quateBex.nBusObjInterfaces.nPushpage {
    public interface IDistributionGroup:IBaseObj
    {
        int GroupID { get; set; }
        string GroupName { get; set; }
        int GroupType { get; set; }
        int GroupStatus { get; set; }
        string ListXML { get; set; }
        string UserXML { get; set; }
    }
}
