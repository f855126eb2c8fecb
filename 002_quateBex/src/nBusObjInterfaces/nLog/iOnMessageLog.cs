/*
 * Contract for one audit log entry of a site: the audited item, its type and action ids with their
 * text descriptions, the acting user's id and name, and an optional parent entry and date.
 */
using System;

namespace   quateBex.nBusObjInterfaces.nLog
{


    public interface IOnMessageLog : quateBex.nBusObjInterfaces.IBaseObj
    {

        int Id {get;set;}
        int SiteId {get;set;}
        int AuditItemId {get;set;}
        string Description { get; set; }
        string AdditionalInfo { get; set; }
        int AuditTypeId {get;set;}
        int AuditActionId { get; set; }
        int UserId { get; set; }
        Nullable<int> ParentLogId {get;set;}
        Nullable<DateTime> LogDate {get;set;}
        string  TypeDescription { get; set; }
        string ActionDescription { get; set; }
        string FirstName {get;set;}
        string LastName {get;set;}
    }
}
