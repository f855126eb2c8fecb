/*
 * Models a pushpage mail job and its batch-sending bookkeeping for one school, with static helpers
 * for listing, loading, scheduling, resending and deleting jobs. Properties tagged with DALColumn
 * are filled from provider readers through cCBO.FillList or FillType; a few untagged ones are set
 * only by code. Every data method resolves the school's provider from DbProviderFactory and casts
 * it to the pushpage interface. Sending works per batch. BatchRecipientsGet fetches recipients for
 * a job, job index and batch size. JobBatchLogSend then records the outcome using batch fields
 * already held by the job instance, so those fields must be loaded first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.VisualBasic;
using quateBex;
using clEmail.nComponent;
using System.Web;
using clEnum.cEnum;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nPushpage;

namespace sellaRel
{
    namespace nPushpage
    {
        public class cJob : BaseObj, IJob
        {
            #region "Enums"
            /// <summary>
            /// Values reach the provider as ints. All is -1, and Distribution_Group is 1 even
            /// though it is listed last, so the provider sees the numeric value, not the
            /// declaration order.
            /// </summary>
            public enum JobSearchTypes
            {
                All = -1,
                Issue_Title = 2,
                Job_Title = 3,
                Template = 4,
                Distribution_Group = 1
            }

            /// <summary>
            /// All (-1) is only meaningful as a filter passed through JobsGet. The other members
            /// correspond to values read from job_status.
            /// </summary>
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

            /// <summary>
            /// Standard is 0, which matches the default of the field that backs JobType.
            /// </summary>
            public enum JobTypes
            {
                All = -1,
                Standard = 0,
                Test = 1
            }
            #endregion

            #region "Properties"
            int _JobID;

            [DALColumn("job_id")]
            public int JobID
            {
                get
                {
                    return _JobID;
                }
                set
                {
                    _JobID = value;
                }
            }

            string _JobName;

            [DALColumn("job_name")]
            public string JobName
            {
                get
                {
                    return _JobName;
                }
                set
                {
                    _JobName = value;
                }
            }

            string _TemplateName;
            [DALColumn("template_name")]
            public string TemplateName
            {
                get { return _TemplateName; }
                set { _TemplateName = value; }
            }

            int _TemplateID;
            [DALColumn("template_id")]
            public int TemplateID
            {
                get { return _TemplateID; }
                set { _TemplateID = value; }
            }
            int _IssueID;
            [DALColumn("issue_id")]
            public int IssueID
            {
                get { return _IssueID; }
                set { _IssueID = value; }
            }

            string _IssueName;
            [DALColumn("issue_name")]
            public string IssueName
            {
                get { return _IssueName; }
                set { _IssueName = value; }
            }

            string _DistributionGroupName;
            [DALColumn("distribution_group_name")]
            public string DistributionGroupName
            {
                get { return _DistributionGroupName; }
                set { _DistributionGroupName = value; }
            }

            /// <summary>
            /// Volume, Issue, SendHTML and SaveType carry no DALColumn tag, unlike the other
            /// properties, so they are not tied to any result column.
            /// </summary>
            string _Volume;
            public string Volume
            {
                get { return _Volume; }
                set { _Volume = value; }
            }

            string _Issue;
            public string Issue
            {
                get { return _Issue; }
                set { _Issue = value; }
            }

            /// <summary>
            /// Holds the job_status value as a JobStatuses member. JobStatusFriendlyName gives the
            /// display label, which renames Sent, Error and Complete.
            /// </summary>
            JobStatuses _JobStatus;
            [DALColumn("job_status")]
            public JobStatuses JobStatus
            {
                get { return _JobStatus; }
                set { _JobStatus = value; }
            }

            DateTime _ScheduledDate;
            [DALColumn("scheduled_date")]
            public DateTime ScheduledDate
            {
                get { return _ScheduledDate; }
                set { _ScheduledDate = value; }
            }

            DateTime _CompletedDate;
            [DALColumn("completed_date")]
            public DateTime CompletedDate
            {
                get { return _CompletedDate; }
                set { _CompletedDate = value; }
            }

            /// <summary>
            /// Initialised to Standard, which is 0 and therefore equal to the default an unset enum
            /// field would have anyway.
            /// </summary>
            JobTypes _JobType = JobTypes.Standard;
            [DALColumn("job_type")]
            public JobTypes JobType
            {
                get { return _JobType; }
                set { _JobType = value; }
            }

            int _UsersSentCount;
            [DALColumn("users_sent")]
            public int UsersSentCount
            {
                get { return _UsersSentCount; }
                set { _UsersSentCount = value; }
            }

            int _UsersReadCount;
            [DALColumn("users_read")]
            public int UsersReadCount
            {
                get { return _UsersReadCount; }
                set { _UsersReadCount = value; }
            }

            int _EmailSentCount;
            [DALColumn("emails_sent")]
            public int EmailSentCount
            {
                get { return _EmailSentCount; }
                set { _EmailSentCount = value; }
            }
            int _EmailsBouncedCount;
            [DALColumn("emails_bounced")]
            public int EmailsBouncedCount
            {
                get { return _EmailsBouncedCount; }
                set { _EmailsBouncedCount = value; }
            }
            int _ClickCount;
            [DALColumn("users_clicks")]
            public int ClickCount
            {
                get { return _ClickCount; }
                set { _ClickCount = value; }
            }
            int _OptoutCount;
            [DALColumn("users_opt_out")]
            public int OptoutCount
            {
                get { return _OptoutCount; }
                set { _OptoutCount = value; }
            }
            bool _SendHTML;
            public bool SendHTML
            {
                get { return _SendHTML; }
                set { _SendHTML = value; }
            }
            string _FromName;
            [DALColumn("from_name")]
            public string FromName
            {
                get { return _FromName; }
                set { _FromName = value; }
            }
            string _FromEmail;
            [DALColumn("from_email")]
            public string FromEmail
            {
                get { return _FromEmail; }
                set { _FromEmail = value; }
            }
            string _ReplyEmail;
            [DALColumn("reply_email")]
            public string ReplyEmail
            {
                get { return _ReplyEmail; }
                set { _ReplyEmail = value; }
            }
            string _Subject;
            [DALColumn("subject")]
            public string Subject
            {
                get { return _Subject; }
                set { _Subject = value; }
            }
            bool _SendConfirmation;
            [DALColumn("send_confirm")]
            public bool SendConfirmation
            {
                get { return _SendConfirmation; }
                set { _SendConfirmation = value; }
            }
            bool _Multipart;
            [DALColumn("multipart_ind")]
            public bool Multipart
            {
                get { return _Multipart; }
                set { _Multipart = value; }
            }
            int _DistributionGroupID;
            [DALColumn("distribution_group_id")]
            public int DistributionGroupID
            {
                get { return _DistributionGroupID; }
                set { _DistributionGroupID = value; }
            }
            string _TestEmailList;
            [DALColumn("test_email_list")]
            public string TestEmailList
            {
                get { return _TestEmailList; }
                set { _TestEmailList = value; }
            }

            string _TestInstructions;
            [DALColumn("test_instructions")]
            public string TestInstructions
            {
                get
                {
                    return _TestInstructions;
                }
                set
                {
                    _TestInstructions = value;
                }
            }

            int _SaveType;
            public int SaveType
            {
                get
                {
                    return _SaveType;
                }
                set
                {
                    _SaveType = value;
                }
            }

            /// <summary>
            /// JobIndexID, JobBatchID, BatchNum and BatchSize identify the batch being sent.
            /// JobBatchLogSend reads these fields straight from the instance instead of taking them
            /// as arguments.
            /// </summary>
            int _JobIndexID;
            [DALColumn("job_index_id")]
            public int JobIndexID
            {
                get { return _JobIndexID; }
                set { _JobIndexID = value; }
            }

            int _JobBatchID;
            [DALColumn("job_batch_id")]
            public int JobBatchID
            {
                get { return _JobBatchID; }
                set { _JobBatchID = value; }
            }
            int _BatchNum;
            [DALColumn("batch_num")]
            public int BatchNum
            {
                get { return _BatchNum; }
                set { _BatchNum = value; }
            }
            int _BatchSize;
            [DALColumn("batch_size")]
            public int BatchSize
            {
                get { return _BatchSize; }
                set { _BatchSize = value; }
            }
            int _ResendCount;
            [DALColumn("num_job_resends")]
            public int ResendCount
            {
                get { return _ResendCount; }
                set { _ResendCount = value; }
            }
            int _ResendEmails;
            [DALColumn("emails_resent")]
            public int ResendEmails
            {
                get { return _ResendEmails; }
                set { _ResendEmails = value; }
            }
            int _UnhandledBounces;
            [DALColumn("unhandled_bounces")]
            public int UnhandledBounces
            {
                get { return _UnhandledBounces; }
                set { _UnhandledBounces = value; }
            }
            DateTime _SentDate;
            [DALColumn("sent_date")]
            public DateTime SentDate
            {
                get { return _SentDate; }
                set { _SentDate = value; }
            }
            bool _IsLastBatch;
            [DALColumn("is_last_batch")]
            public bool IsLastBatch
            {
                get { return _IsLastBatch; }
                set { _IsLastBatch = value; }
            }
            bool _SendAccess;
            [DALColumn("can_send_access")]
            public bool SendAccess
            {
                get { return _SendAccess; }
                set { _SendAccess = value; }
            }
            int _Unread;
            [DALColumn("unread")]
            public int Unread
            {
                get { return _Unread; }
                set { _Unread = value; }
            }
            #endregion

            #region "methods"
            /// <summary>
            /// Casts each enum to its int value before calling the provider, so choosing All passes
            /// -1 for that filter. The dates and ViewerID go through unchanged, and every reader
            /// row becomes a cJob.
            /// </summary>
            public static List<cJob> JobsGet(int SchoolID, JobTypes JobType, JobStatuses JobStatus, JobSearchTypes JobSearchType, string JobSearchValue, DateTime StartDate, DateTime EndDate, int ViewerID)
            {
                IDataReader rdr = ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageJobsGet((int)JobType, (int)JobStatus, (int)JobSearchType, JobSearchValue, StartDate, EndDate, ViewerID);
                return cCBO.FillList<cJob>(rdr);
            }

            /// <summary>
            /// Returns the provider's reader itself instead of filling objects, so the caller owns
            /// it and must close or dispose it once it has been read.
            /// </summary>
            public static IDataReader JobRolesGet(int schoolID, int loggedInUserID)
            {
                return ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolID)).JobRolesGet();
            }

            /// <summary>
            /// Also returns an open reader that the caller owns. searchField, searchValue and
            /// RoleID are forwarded as given.
            /// </summary>
            public static IDataReader JobUserSearch(int schoolID, int loggedInUserID, string searchField, string searchValue, int RoleID)
            {
                return ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolID)).JobUserSearch(searchField, searchValue, RoleID);
            }

            /// <summary>
            /// Returns the enum member name with underscores turned into spaces. None of the
            /// JobTypes names contain an underscore, so Test simply yields "Test".
            /// </summary>
            public static string JobTypeFriendlyName(JobTypes JobType)
            {
                return JobType.ToString().Replace("_", " ");
            }

            /// <summary>
            /// Three statuses get fixed labels: Complete gives "Sent (Complete)", Error gives "Sent
            /// (Error)" and Sent gives "Sent (Canceled)". Any other value, including All, falls
            /// back to the enum name, so Paused gives "Paused". An int cast to JobStatuses with no
            /// named member would print as its number.
            /// </summary>
            public static string JobStatusFriendlyName(JobStatuses JobStatus)
            {
                switch (JobStatus)
                {
                    case JobStatuses.Complete:
                        return "Sent (Complete)";
                    case JobStatuses.Error:
                        return "Sent (Error)";
                    case JobStatuses.Sent:
                        return "Sent (Canceled)";
                    default:
                        return JobStatus.ToString().Replace("_", " ");
                }
            }

            /// <summary>
            /// Passes the whole job object and the acting user's id to the provider, so every
            /// property value at call time is what gets sent.
            /// </summary>
            public void JobSave(int schoolID, int loggedInUserID)
            {
                ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolID)).PushpageJobSave(loggedInUserID, this);
            }

            /// <summary>
            /// Builds a start time in the target zone: today's midnight, plus the current hour
            /// shifted by hoursFromCentral, plus the current minute. AddHours lets the shift roll
            /// into the next or previous day.
            /// </summary>
            public static DateTime GetDefaultTime(int hoursFromCentral)
            {
                DateTime defaultTime;
                //This check is added because 1) we want a 15 minute delay either way, and all users are Central based, 
                //               and 2) Windows Server 2003 doesn't have a class that gets the user's timezone for conversion
                int starttime;
                defaultTime = DateAndTime.Today;
                defaultTime = defaultTime.AddHours(System.DateTime.Now.Hour + hoursFromCentral);
                defaultTime = defaultTime.AddMinutes(System.DateTime.Now.Minute);

                // The blocked window starts 2 + hoursFromCentral hours after today's midnight and
                // lasts three hours.
                starttime = Convert.ToInt32(2 + hoursFromCentral);
                // Rounds up to the next quarter hour one minute at a time; a time already on a
                // quarter hour stays unchanged. Today has no seconds and only whole hours and
                // minutes are added, so the result has none.
                while (defaultTime.Minute % 15 != 0) { defaultTime = defaultTime.AddMinutes(1); }

                // If the rounded time falls inside [starttime, starttime + 3) it is pushed to the
                // window's end. With offset 1 at 3:07, the time becomes 4:07 and rounds to 4:15;
                // the window is 3:00 to 6:00, so the result is 6:00. With offset 0 at 10:52, the
                // rounded 11:00 lies outside 2:00 to 5:00 and is kept.
                if (!(defaultTime < DateAndTime.Today.AddHours(starttime) | defaultTime >= DateAndTime.Today.AddHours(starttime + 3))) { defaultTime = DateAndTime.Today.AddHours(starttime + 3); }

                return defaultTime;
            }

            /// <summary>
            /// Loads one job as seen by viewerID. FillType turns the reader into a single cJob.
            /// </summary>
            public static cJob JobGet(int SchoolID, int JobID, int viewerID)
            {
                IDataReader rdr = ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageJobGet(JobID, viewerID);
                return cCBO.FillType<cJob>(rdr);
            }

            /// <summary>
            /// Returns recipients as cUserEmail rows, not cJob rows, for the given job, job index
            /// and batch size.
            /// </summary>
            public static List<cUserEmail> BatchRecipientsGet(int SchoolID, int jobID, int jobIndexID, int batchSize)
            {
                IDataReader rdr = ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageBatchRecipientsGet(jobID, jobIndexID, batchSize);
                return cCBO.FillList<cUserEmail>(rdr);
            }

            /// <summary>
            /// Reads the job id, index id, batch id, batch number and batch size from this
            /// instance, so call it only on a job whose batch fields have been loaded. sendLogXML
            /// carries the send log as one XML string.
            /// </summary>
            public void JobBatchLogSend(int schoolID, string sendLogXML)
            {
                ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolID)).PushpageBatchLogSend(_JobID, _JobIndexID, _JobBatchID, _BatchNum, _BatchSize, sendLogXML);
            }

            /// <summary>
            /// Takes the new status as a plain int, so callers cast a JobStatuses value themselves.
            /// The acting user id is forwarded with it.
            /// </summary>
            public static void JobStatusChange(int schoolID, int loggedInUserID, int jobID, int jobStatus)
            {
                ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolID)).PushpageJobStatusChange(loggedInUserID, jobID, jobStatus);
            }

            /// <summary>
            /// Deletes by job id alone; no acting user is passed or logged.
            /// </summary>
            public static void JobDelete(int schoolID, int jobID)
            {
                ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolID)).PushpageJobDelete(jobID);
            }

            /// <summary>
            /// Forwards the recipient XML and an int filter together with the job and the acting
            /// user. How the filter is applied is decided by the provider.
            /// </summary>
            public static void JobResend(int schoolID, int loggedInUserID, int jobID, string userXML, int filter)
            {
                ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolID)).PushpageJobResend(loggedInUserID, jobID, userXML, filter);
            }


            /// <summary>
            /// Returns the job's resend counts as a single cJob filled from the provider's reader.
            /// </summary>
            public static cJob JobResendCountsGet(int SchoolID, int jobID)
            {
                IDataReader rdr = ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageJobResendCountsGet(jobID);
                return cCBO.FillType<cJob>(rdr);
            }
            #endregion
        }
    }
}
