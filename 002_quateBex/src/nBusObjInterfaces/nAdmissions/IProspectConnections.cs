/*
 * Contract for a person connected to a prospect instance. It holds name, maiden name, dates
 * attended, graduation year and a comment, and is typed by connection, relationship and special
 * relationship contracts.
 */
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IProspectConnections : IBaseObj
    {

        int? ConnectionsId { get; set; }
        int ProspectInstanceId { get; set; }
        string Name { get; set; }
        string MaidenName { get; set; }
        string DatesAttended { get; set; }
        string GradYear { get; set; }
        string Comment { get; set; }
        IConnectionsType ConnectionsType { get; set; }
        IConnectionsRelType ConnectionsRelType { get; set; }
        ISpecialRelType SpecialRelType { get; set; }


    }

}
