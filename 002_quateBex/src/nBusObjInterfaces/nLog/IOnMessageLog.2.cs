/*
 * Declares a get/set contract, inheriting IBaseObj, for a log entry: site, audited item, type and
 * action ids with their descriptions, the user and their name, free text, and an optional parent
 * log id and log date.
 */
using System;

namespace quateBex.nBusObjInterfaces.nLog
{
    public interface IOnMessageLog: IBaseObj
    {
        int Id { get; set; } 
        int SiteId { get; set; }  
        int AuditItemId { get; set; } 
        string Description { get; set; }
        string AdditionalInfo { get; set; }
        int AuditTypeId { get; set; }
        int AuditActionId { get; set; }
        int UserId {get; set;}
        int? ParentLogId {get;set;}
        DateTime? LogDate {get;set;} 
        string TypeDescription { get; set; }
        string ActionDescription { get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
    }
}
