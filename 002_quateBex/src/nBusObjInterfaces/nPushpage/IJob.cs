/*
 * Describes one email send job as read-write properties on an IBaseObj: sender and reply
 * addresses, subject, target distribution group, scheduled time, save type, multipart flag and
 * test-send options.
 */
using System;

namespace quateBex.nBusObjInterfaces.nPushpage
{
    public interface IJob : IBaseObj
    {
        int JobID { get; set; }
        string JobName { get; set; }
        int SaveType { get; set; }
        int IssueID { get; set; }
        bool Multipart { get; set; }
        string FromEmail { get; set; }
        string FromName { get; set; }
        string ReplyEmail { get; set; }
        string Subject { get; set; }
        int DistributionGroupID { get; set; }
        DateTime ScheduledDate { get; set; }
        string TestInstructions { get; set; }
        string TestEmailList { get; set; }
        bool SendConfirmation { get; set; }

    }

}
