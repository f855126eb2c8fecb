/*
 * Represents one newsletter send job and forwards every job, batch and resend operation to the
 * Pushpage data provider of a given school. Each call resolves a provider from the school ID
 * through DbProviderFactory and casts it to IDbDataProviderForPushpage, so all data stays scoped
 * to that school. Read calls turn provider results into cJob objects, or lists of them, through
 * cCBO. Save and batch calls send this object's own fields. JobBatchLogSend and JobBatchComplete
 * read the batch fields held on the instance, so those fields must be filled before either call.
 * GetDefaultTime suggests a schedule time rounded to the quarter hour.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.Web;
using quateBex;
using quateBex.nDalInterfaces;


namespace sellaRel.nPushpage
{
  /// <summary>
  /// One object type serves several roles: a job summary row with sent, read, click, bounce and
  /// opt-out counts; a job being edited and passed whole to JobSave; and a batch in progress
  /// identified by JobIndexID, JobBatchID, BatchNum and BatchSize.
  /// </summary>
  [DataContract]
  public class cJob : BaseObj, quateBex.nBusObjInterfaces.nPushpage.IJob
  {
    private int _JobID;
    [DataMember, DALColumn("job_id")]
    public int JobID
    {
      get { return _JobID; }
      set { _JobID = value; }
    }
    private string _JobName;
    [DataMember, DALColumn("job_name")]
    public string JobName
    {
      get { return _JobName; }
      set { _JobName = value; }
    }
    private int _TemplateID;
    [DataMember, DALColumn("template_id")]
    public int TemplateID
    {
      get { return _TemplateID; }
      set { _TemplateID = value; }
    }
    private string _TemplateName;
    [DataMember, DALColumn("template_name")]
    public string TemplateName
    {
      get { return _TemplateName; }
      set { _TemplateName = value; }
    }

    private int _IssueID;
    [DataMember, DALColumn("issue_id")]
    public int IssueID
    {
      get { return _IssueID; }
      set { _IssueID = value; }
    }
    private string _IssueName;
    [DataMember, DALColumn("issue_name")]
    public string IssueName
    {
      get { return _IssueName; }
      set { _IssueName = value; }
    }
    private string _DistributionGroupName;
    [DataMember, DALColumn("distribution_group_name")]
    public string DistributionGroupName
    {
      get { return _DistributionGroupName; }
      set { _DistributionGroupName = value; }
    }
    /// <summary>
    /// Volume, Issue and SendHTML are DataMembers with no DALColumn name, so unlike their
    /// neighbours they are not tied to a named column.
    /// </summary>
    private string _Volume;
    [DataMember]
    public string Volume
    {
      get { return _Volume; }
      set { _Volume = value; }
    }
    private string _Issue;
    [DataMember]
    public string Issue
    {
      get { return _Issue; }
      set { _Issue = value; }
    }

    /// <summary>
    /// The status is typed as JobStatuses here, but JobStatusChange takes a plain int, so callers
    /// cast the enum value themselves.
    /// </summary>
    private JobStatuses _JobStatus;
    [DataMember, DALColumn("job_status")]
    public JobStatuses JobStatus
    {
      get { return _JobStatus; }
      set { _JobStatus = value; }
    }
    private DateTime _ScheduledDate;
    [DataMember, DALColumn("scheduled_date")]
    public DateTime ScheduledDate
    {
      get { return _ScheduledDate; }
      set { _ScheduledDate = value; }
    }
    private DateTime _CompletedDate;
    [DataMember, DALColumn("completed_date")]
    public DateTime CompletedDate
    {
      get { return _CompletedDate; }
      set { _CompletedDate = value; }
    }
    private JobTypes _JobType;
    [DataMember, DALColumn("job_type")]
    public JobTypes JobType
    {
      get { return _JobType; }
      set { _JobType = value; }
    }
    private int _UsersSentCount;
    [DataMember, DALColumn("users_sent")]
    public int UsersSentCount
    {
      get { return _UsersSentCount; }
      set { _UsersSentCount = value; }
    }
    private int _UsersReadCount;
    [DataMember, DALColumn("users_read")]
    public int UsersReadCount
    {
      get { return _UsersReadCount; }
      set { _UsersReadCount = value; }
    }
    private int _EmailSentCount;
    [DataMember, DALColumn("emails_sent")]
    public int EmailSentCount
    {
      get { return _EmailSentCount; }
      set { _EmailSentCount = value; }
    }
    private int _EmailsBouncedCount;
    [DataMember, DALColumn("emails_bounced")]
    public int EmailsBouncedCount
    {
      get { return _EmailsBouncedCount; }
      set { _EmailsBouncedCount = value; }
    }
    private int _ClickCount;
    [DataMember, DALColumn("users_clicks")]
    public int ClickCount
    {
      get { return _ClickCount; }
      set { _ClickCount = value; }
    }
    private int _OptoutCount;
    [DataMember, DALColumn("users_opt_out")]
    public int OptoutCount
    {
      get { return _OptoutCount; }
      set { _OptoutCount = value; }
    }
    private bool _SendHTML;
    [DataMember]
    public bool SendHTML
    {
      get { return _SendHTML; }
      set { _SendHTML = value; }
    }
    private string _FromName;
    [DataMember, DALColumn("from_name")]
    public string FromName
    {
      get { return _FromName; }
      set { _FromName = value; }
    }
    private string _FromEmail;
    [DataMember, DALColumn("from_email")]
    public string FromEmail
    {
      get { return _FromEmail; }
      set { _FromEmail = value; }
    }
    private string _ReplyEmail;
    [DataMember, DALColumn("reply_email")]
    public string ReplyEmail
    {
      get { return _ReplyEmail; }
      set { _ReplyEmail = value; }
    }
    private string _Subject;
    [DataMember, DALColumn("subject")]
    public string Subject
    {
      get { return _Subject; }
      set { _Subject = value; }
    }
    private bool _SendConfirmation;
    [DataMember, DALColumn("send_confirm")]
    public bool SendConfirmation
    {
      get { return _SendConfirmation; }
      set { _SendConfirmation = value; }
    }
    private bool _Multipart;
    [DataMember, DALColumn("multipart_ind")]
    public bool Multipart
    {
      get { return _Multipart; }
      set { _Multipart = value; }
    }
    private int _DistributionGroupID;
    [DataMember, DALColumn("distribution_group_id")]
    public int DistributionGroupID
    {
      get { return _DistributionGroupID; }
      set { _DistributionGroupID = value; }
    }
    private string _TestEmailList;
    [DataMember, DALColumn("test_email_list")]
    public string TestEmailList
    {
      get { return _TestEmailList; }
      set { _TestEmailList = value; }
    }
    private string _TestInstructions;
    [DataMember, DALColumn("test_instructions")]
    public string TestInstructions
    {
      get { return _TestInstructions; }
      set { _TestInstructions = value; }
    }
    /// <summary>
    /// SaveType has no DALColumn name, yet it still travels with the whole object that JobSave
    /// hands to the provider.
    /// </summary>
    private int _SaveType;
    [DataMember]
    public int SaveType
    {
      get { return _SaveType; }
      set { _SaveType = value; }
    }
    /// <summary>
    /// JobIndexID, JobBatchID, BatchNum and BatchSize are the values JobBatchLogSend and
    /// JobBatchComplete send, so a batch must be loaded into these fields before those calls.
    /// </summary>
    private int _JobIndexID;
    [DataMember, DALColumn("job_index_id")]
    public int JobIndexID
    {
      get { return _JobIndexID; }
      set { _JobIndexID = value; }
    }
    private int _JobBatchID;
    [DataMember, DALColumn("job_batch_id")]
    public int JobBatchID
    {
      get { return _JobBatchID; }
      set { _JobBatchID = value; }
    }
    private int _BatchNum;
    [DataMember, DALColumn("batch_num")]
    public int BatchNum
    {
      get { return _BatchNum; }
      set { _BatchNum = value; }
    }
    private int _BatchSize;
    [DataMember, DALColumn("batch_size")]
    public int BatchSize
    {
      get { return _BatchSize; }
      set { _BatchSize = value; }
    }
    private int _ResendCount;
    [DataMember, DALColumn("num_job_resends")]
    public int ResendCount
    {
      get { return _ResendCount; }
      set { _ResendCount = value; }
    }
    private int _ResendEmails;
    [DataMember, DALColumn("emails_resent")]
    public int ResendEmails
    {
      get { return _ResendEmails; }
      set { _ResendEmails = value; }
    }
    private int _UnhandledBounces;
    [DataMember, DALColumn("unhandled_bounces")]
    public int UnhandledBounces
    {
      get { return _UnhandledBounces; }
      set { _UnhandledBounces = value; }
    }
    private DateTime _SentDate;
    [DataMember, DALColumn("sent_date")]
    public DateTime SentDate
    {
      get { return _SentDate; }
      set { _SentDate = value; }
    }
    private bool _IsLastBatch;
    [DataMember, DALColumn("is_last_batch")]
    public bool IsLastBatch
    {
      get { return _IsLastBatch; }
      set { _IsLastBatch = value; }
    }
    private bool _SendAccess;
    [DataMember, DALColumn("can_send_access")]
    public bool SendAccess
    {
      get { return _SendAccess; }
      set { _SendAccess = value; }
    }
    private int _Unread;
    [DataMember, DALColumn("unread")]
    public int Unread
    {
      get { return _Unread; }
      set { _Unread = value; }
    }

    /// <summary>
    /// The enum values are sent to the provider as plain ints (JobsGet casts them). Renumbering a
    /// member therefore changes what is sent. All is -1 so it never collides with a real value.
    /// </summary>
    public enum JobSearchTypes
    {
      All = -1,
      Distribution_Group = 1,
      Issue_Title = 2,
      Job_Title = 3,
      Template = 4
    }
    public enum JobStatuses
    {
      All = -1,
      Scheduled = 1,
      Running = 2,
      Paused = 3,
      Sent = 4,
      Error = 5,
      Complete = 6
    }
    public enum JobTypes
    {
      All = -1,
      Standard = 0,
      Test = 1
    }

    /// <summary>
    /// All three enums are cast to int and passed straight through with the search text, date range
    /// and viewer. The provider's rows are then turned into a list of cJob.
    /// </summary>
    public static List<cJob> JobsGet(int SchoolID, cJob.JobTypes JobType, JobStatuses JobStatus, cJob.JobSearchTypes JobSearchType, string JobSearchValue, DateTime StartDate, DateTime EndDate, int ViewerID)
    {
      return cCBO.FillList<cJob>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageJobsGet((int)JobType, (int)JobStatus, (int)JobSearchType, JobSearchValue, StartDate, EndDate, ViewerID));
    }

    /// <summary>
    /// The reader is returned still open, so the caller owns reading and closing it.
    /// </summary>
    public static IDataReader JobRolesGet(int schoolID, int loggedInUserID)
    {

      return ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolID)).JobRolesGet();
    }
    /// <summary>
    /// The search field, search value and role ID are passed through unchanged, and the open reader
    /// goes back to the caller.
    /// </summary>
    public static IDataReader JobUserSearch(int schoolID, int loggedInUserID, string searchField, string searchValue, int RoleID)
    {
      return ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolID)).JobUserSearch(searchField, searchValue, RoleID);
    }
    
    /// <summary>
    /// Underscores in the enum name become spaces. No current JobTypes name has one, so Standard
    /// comes back as "Standard".
    /// </summary>
    public static string JobTypeFriendlyName(cJob.JobTypes JobType)
    {
      return JobType.ToString().Replace("_", " ");
    }
    /// <summary>
    /// The three finished states share a "Sent (...)" label: Sent reads as canceled, Error as error
    /// and Complete as complete. Scheduled, Running, Paused and All fall through to their enum
    /// names, such as "Paused".
    /// </summary>
    public static string JobStatusFriendlyName(cJob.JobStatuses JobStatus)
    {
      switch (JobStatus)
      {
        case cJob.JobStatuses.Sent:
          return "Sent (Canceled)";
        case cJob.JobStatuses.Error:
          return "Sent (Error)";
        case cJob.JobStatuses.Complete:
          return "Sent (Complete)";
        default:
          return JobStatus.ToString().Replace("_", " ");
      }
    }
    /// <summary>
    /// The whole object goes to the provider together with the acting user, so every property set
    /// on it is part of the save.
    /// </summary>
    public void JobSave(int schoolID, int loggedInUserID)
    {
      ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolID)).PushpageJobSave(loggedInUserID, this);
    }

    /// <summary>
    /// Builds today's date plus the current hour and minute shifted by hoursFromCentral, and rounds
    /// it up to the next quarter hour. A result inside a three-hour window starting at
    /// THRESHOLD_HOUR today is pushed to the end of that window.
    /// </summary>
    public static DateTime GetDefaultTime(int hoursFromCentral)
    {
      // Example: the server clock reads 14:07 and hoursFromCentral is 1, so this gives today at
      // 15:07. A negative offset near midnight can land on yesterday.
      DateTime CurrentTime = DateTime.Now;
      DateTime ScheduledDefaultTime = CurrentTime.Date.AddHours(CurrentTime.Hour + hoursFromCentral).AddMinutes(CurrentTime.Minute);
      int THRESHOLD_HOUR = System.Convert.ToInt32(2 + hoursFromCentral); //2am

      // Steps forward one minute at a time until the minute is a multiple of 15. Example: 15:07
      // becomes 15:15, and 15:30 stays unchanged. 23:50 rolls over to midnight of the next day.
      while ((ScheduledDefaultTime.Minute % 15) != 0)
      {
        ScheduledDefaultTime = ScheduledDefaultTime.AddMinutes(1);
      }
      // Both bounds are measured from today's date, so a time that has rolled into tomorrow is
      // never moved. Example: with offset 1 the window is 03:00 to 06:00. A clock reading of 02:40
      // gives 03:40, then 03:45, and is moved to 06:00. 15:15 lies outside the window and is kept.
      if (ScheduledDefaultTime >= Microsoft.VisualBasic.DateAndTime.Today.AddHours(THRESHOLD_HOUR))
      {
        if (ScheduledDefaultTime < Microsoft.VisualBasic.DateAndTime.Today.AddHours(THRESHOLD_HOUR + 3))
        {
          ScheduledDefaultTime = Microsoft.VisualBasic.DateAndTime.Today.AddHours(THRESHOLD_HOUR + 3);
        }
      }

      return ScheduledDefaultTime;
    }


    /// <summary>
    /// Returns a single cJob built from the provider's result for this job and viewer.
    /// </summary>
    public static cJob JobGet(int SchoolID, int JobID, int viewerID)
    {
      return cCBO.FillType<cJob>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageJobGet(JobID, viewerID));
    }

    /// <summary>
    /// Asks the provider for up to batchSize recipients of the given job run (jobIndexID) and
    /// returns them as email recipient objects.
    /// </summary>
    public static List<clEmail.nComponent.cUserEmail> BatchRecipientsGet(int SchoolID, int jobID, int jobIndexID, int batchSize)
    {
      return cCBO.FillList<clEmail.nComponent.cUserEmail>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageBatchRecipientsGet(jobID, jobIndexID, batchSize));
    }
    /// <summary>
    /// Sends this instance's job, index, batch ID, batch number and batch size together with the
    /// caller's send log XML. A cJob without those fields filled would log against zero IDs.
    /// </summary>
    public void JobBatchLogSend(int schoolID, string sendLogXML)
    {
      ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolID)).PushpageBatchLogSend(_JobID, _JobIndexID, _JobBatchID, _BatchNum, _BatchSize, sendLogXML);
    }
    /// <summary>
    /// Marks the batch held in this instance's fields as complete and passes back the provider's
    /// integer result unchanged.
    /// </summary>
    public int JobBatchComplete(int schoolID)
    {
      return ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolID)).PushpageBatchComplete(_JobID, _JobIndexID, _JobBatchID);
    }

    /// <summary>
    /// The status is a plain int, such as (int)JobStatuses.Paused. It is recorded with the acting
    /// user.
    /// </summary>
    public static void JobStatusChange(int schoolID, int loggedInUserID, int jobID, int jobStatus)
    {
      ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolID)).PushpageJobStatusChange(loggedInUserID, jobID, jobStatus);
    }

    public static void JobDelete(int schoolID, int jobID)
    {
      ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolID)).PushpageJobDelete(jobID);
    }
    /// <summary>
    /// The user XML and the filter value are passed through unchanged. How they choose the
    /// recipients to resend to is left to the provider.
    /// </summary>
    public static void JobResend(int schoolID, int loggedInUserID, int jobID, string userXML, int filter)
    {
      ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolID)).PushpageJobResend(loggedInUserID, jobID, userXML, filter);

    }
    /// <summary>
    /// Returns the resend figures in a cJob rather than in a type of their own.
    /// </summary>
    public static cJob JobResendCountsGet(int SchoolID, int jobID)
    {
      return cCBO.FillType<cJob>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageJobResendCountsGet(jobID));

    }
  }
}
