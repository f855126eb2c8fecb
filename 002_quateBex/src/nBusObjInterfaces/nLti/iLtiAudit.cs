/*
 * Contract for an audit record linking an audit log entry to a tool index, with navigation,
 * return-URL and messages settings.
 */
namespace quateBex.nBusObjInterfaces.nLti
{
    public interface ILtiAudit : quateBex.nBusObjInterfaces.IBaseObj
    {

        int auditLogId { get; set; }
        int toolIndexId { get; set; }
        bool nav{get;set;}
        string returnUrl { get; set; }
        bool messagesInd { get; set; }
        int updated { get; set; }
    }
}
