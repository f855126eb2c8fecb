/*
 * A monitor team: sort order, short description, email and approval access flags, a category, and
 * its members and comment types each passed as one XML string.
 */
namespace quateBex.nBusObjInterfaces.nMonitorTeam
{
    public interface IMonitorTeam : IBaseObj
    {
        int MonitorTeamId { get; set; }
        int? SortOrder { get; set; }
        string ShortDescription { get; set; }
        bool EmailAccess { get; set; }
        bool ApprovalAccess { get; set; }
        int CategoryId { get; set; }
        string MembersXml { get; set; }
        string CommentTypeXml { get; set; }
    }
}
