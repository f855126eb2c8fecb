using System;

namespace quateBex.nBusObjInterfaces.nPushpage {
    public interface IJob:IBaseObj
    {    
        //JOB ID
        int JobID { get; set; }
        //JOB NAME
        string JobName { get; set; }
        //SAVE TYPE 1 = SAVE 2 = SAVE AND SEND 3= SAVE AND TEST
        int SaveType { get; set; }
        //ISSUE ID
        int IssueID {get;set;}
        //MULTIPART
        bool Multipart { get; set; }
        //FROM EMAIL
        string FromEmail { get; set; }
        //FROM NAME
        string FromName { get; set; }
        //REPLY EMAIL
        string ReplyEmail { get; set; }
        //SUBJECT
        string Subject { get; set; }
        //DISTRIBUTION GROUP ID
        int DistributionGroupID { get; set; }
        //SCHEDULED DATE
        DateTime ScheduledDate { get; set; }
        //TEST INSTRUCTIONS
        string TestInstructions { get; set; }
        //TEST EMAIL LIST
        string TestEmailList { get; set; }
        //SEND CONFIRMATION
        bool SendConfirmation { get; set; }
    }
}
