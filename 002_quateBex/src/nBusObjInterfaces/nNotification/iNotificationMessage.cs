/*
 * A notification message with type and action, sender fields, HTML and text bodies, and XML
 * strings for users, message data and roles, plus context, content, send date and queue id.
 */
namespace quateBex.nBusObjInterfaces.nNotification
{
    using System;

    public interface iNotificationMessage : IBaseObj
    {
        int MessageID { get; set; }
        int TypeID { get; set; }
        int ActionID { get; set; }
        string Action { get; set; }
        bool Active { get; set; }
        string ReplyAddress { get; set; }
        string FromName { get; set; }
        string Subject { get; set; }
        string Body { get; set; }
        string TextBody { get; set; }
        string UserXML { get; set; }
        string MessageXML { get; set; }
        int ContextLabelID { get; set; }
        int ContextValue { get; set; }
        int UserID { get; set; }
        bool Enabled { get; set; }
        bool ExcludeInd { get; set; }
        int MessageContextID { get; set; }
        int ContentID { get; set; }
        DateTime SendDate { get; set; }
        int MessageQueueID { get; set; }
        string RoleXML { get; set; }
        /// <summary>
        /// The only nullable member, so a reminder option can be absent, while every other int here
        /// defaults to 0.
        /// </summary>
        int? ReminderOption { get; set; }
    }
}
