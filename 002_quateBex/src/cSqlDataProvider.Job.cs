/*
 * Manages newsletter send jobs for the current school. This covers listing and loading jobs,
 * searching users and roles, saving, changing status, deleting and creating resends, plus the
 * per-batch sending steps. PushpageBatchRecipientsGet takes jobID and jobIndexID.
 * PushpageBatchLogSend and PushpageBatchComplete add jobBatchID to that same pair, so a batch's
 * log and its completion must carry identical values. Reader methods hand an open IDataReader to
 * the caller, and no write method returns anything read from the database.
 */
using System;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nBusObjInterfaces.nPushpage;

namespace quateBex
{
    public partial class cSqlDataProvider : nProvider.cSqlDataProviderBase
    {
        /// <summary>
        /// Unlike the date-only content filters, StartDate and EndDate go as DbType.DateTime, so
        /// the time of day is kept. Only SearchValue passes through cNull.GetNull, while the int
        /// filters and ViewerID are sent unchanged.
        /// </summary>
        public System.Data.IDataReader PushpageJobsGet(int Type, int Status, int SearchType, string SearchValue, DateTime StartDate, DateTime EndDate, int ViewerID)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pu_job_manage_get"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@type", DbType.Int32, Type);
                _db.AddInParameter(dbcmd, "@status", DbType.Int32, Status);
                _db.AddInParameter(dbcmd, "@search_type", DbType.Int32, SearchType);
                _db.AddInParameter(dbcmd, "@search_value", DbType.String, cNull.GetNull(SearchValue));
                _db.AddInParameter(dbcmd, "@start_date", DbType.DateTime, StartDate);
                _db.AddInParameter(dbcmd, "@end_date", DbType.DateTime, EndDate);
                _db.AddInParameter(dbcmd, "@viewer_id", DbType.Int32, ViewerID);
                return _db.ExecuteReader(dbcmd);
            }
        }

        /// <summary>
        /// searchField is sent as given, while searchValue passes through cNull.GetNull. The field
        /// name therefore always reaches the procedure exactly as supplied.
        /// </summary>
        public System.Data.IDataReader JobUserSearch(string searchField, string searchValue, int RoleID)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pd_pp_user_search"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@search_field", DbType.String, searchField);
                _db.AddInParameter(dbcmd, "@search_value", DbType.String, cNull.GetNull(searchValue));
                _db.AddInParameter(dbcmd, "@role_id", DbType.Int32, RoleID);
                return _db.ExecuteReader(dbcmd);
            }
        }

        public System.Data.IDataReader JobRolesGet()
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pd_pp_search_user_role"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(dbcmd);
            }
        }

        public void PushpageJobSave(int loggedInUserID, IJob job)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pu_job_save"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@job_id", DbType.Int32, cNull.GetNull(job.JobID));
                _db.AddInParameter(dbcmd, "@job_name", DbType.String, job.JobName);
                _db.AddInParameter(dbcmd, "@job_type", DbType.Byte, job.SaveType);
                _db.AddInParameter(dbcmd, "@issue_id", DbType.Int32, job.IssueID);
                _db.AddInParameter(dbcmd, "@multipart_ind", DbType.Boolean, job.Multipart);
                _db.AddInParameter(dbcmd, "@from_email", DbType.String, job.FromEmail);
                _db.AddInParameter(dbcmd, "@from_name", DbType.String, job.FromName);
                _db.AddInParameter(dbcmd, "@reply_email", DbType.String, job.ReplyEmail);
                _db.AddInParameter(dbcmd, "@subject", DbType.String, job.Subject);
                _db.AddInParameter(dbcmd, "@distribution_group_id", DbType.Int32, cNull.GetNull(job.DistributionGroupID));
                _db.AddInParameter(dbcmd, "@scheduled_date", DbType.DateTime, job.ScheduledDate);
                _db.AddInParameter(dbcmd, "@test_instructions", DbType.String, cNull.GetNull(job.TestInstructions));
                _db.AddInParameter(dbcmd, "@test_email_list", DbType.String, cNull.GetNull(job.TestEmailList));
                _db.AddInParameter(dbcmd, "@last_modify_user_id", DbType.Int32, loggedInUserID);
                _db.AddInParameter(dbcmd, "@send_confirm", DbType.Boolean, job.SendConfirmation);

                _db.ExecuteNonQuery(dbcmd);
            }
        }

        /// <summary>
        /// viewerID is sent alongside jobID, as in the job list, so the procedure receives who is
        /// asking as well as which job.
        /// </summary>
        public System.Data.IDataReader PushpageJobGet(int jobID, int viewerID)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pu_job_edit_get"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@job_id", DbType.Int32, jobID);
                _db.AddInParameter(dbcmd, "@viewer_id", DbType.Int32, viewerID);
                return _db.ExecuteReader(dbcmd);
            }
        }

        /// <summary>
        /// Only jobID, jobIndexID and batchSize are sent. No jobBatchID goes in here, so the batch
        /// id needed later for logging and completion has to be obtained by the caller.
        /// </summary>
        public System.Data.IDataReader PushpageBatchRecipientsGet(int jobID, int jobIndexID, int batchSize)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pu_job_batch_users_get"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@job_id", DbType.Int32, jobID);
                _db.AddInParameter(dbcmd, "@job_index_id", DbType.Int32, jobIndexID);
                _db.AddInParameter(dbcmd, "@batch_size", DbType.Int32, batchSize);
                return _db.ExecuteReader(dbcmd);
            }
        }

        /// <summary>
        /// batchNum and batchSize travel with the jobID, jobIndexID and jobBatchID triple.
        /// sendLogXML is a typed Xml parameter, so a log that is not well-formed XML fails when the
        /// command runs.
        /// </summary>
        public void PushpageBatchLogSend(int jobID, int jobIndexID, int jobBatchID, int batchNum, int batchSize, string sendLogXML)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pu_job_batch_log_send"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@job_id", DbType.Int32, jobID);
                _db.AddInParameter(dbcmd, "@job_index_id", DbType.Int32, jobIndexID);
                _db.AddInParameter(dbcmd, "@job_batch_id", DbType.Int32, jobBatchID);
                _db.AddInParameter(dbcmd, "@batch_num", DbType.Int32, batchNum);
                _db.AddInParameter(dbcmd, "@batch_size", DbType.Int32, batchSize);
                _db.AddInParameter(dbcmd, "@send_log_xml", DbType.Xml, sendLogXML);

                _db.ExecuteNonQuery(dbcmd);
            }
        }

        /// <summary>
        /// The returned int is the jobBatchID argument itself, not a database value: called with
        /// 42, it returns 42 whatever the procedure does. The row count from ExecuteNonQuery is
        /// discarded.
        /// </summary>
        public int PushpageBatchComplete(int jobID, int jobIndexID, int jobBatchID)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pu_job_batch_complete"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@job_id", DbType.Int32, jobID);
                _db.AddInParameter(dbcmd, "@job_index_id", DbType.Int32, jobIndexID);
                _db.AddInParameter(dbcmd, "@job_batch_id", DbType.Int32, jobBatchID);

                _db.ExecuteNonQuery(dbcmd);
            }
            return jobBatchID;
        }

        /// <summary>
        /// jobStatus is sent as a raw int together with the modifying user's id.
        /// </summary>
        public void PushpageJobStatusChange(int loggedInUserID, int jobID, int jobStatus)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pu_job_change_status"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@job_id", DbType.Int32, jobID);
                _db.AddInParameter(dbcmd, "@job_status", DbType.Int32, jobStatus);
                _db.AddInParameter(dbcmd, "@last_modify_user_id", DbType.Int32, loggedInUserID);

                _db.ExecuteNonQuery(dbcmd);
            }
        }

        public void PushpageJobDelete(int jobID)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pu_job_delete"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@job_id", DbType.Int32, jobID);

                _db.ExecuteNonQuery(dbcmd);
            }
        }

        /// <summary>
        /// userXML is a typed Xml parameter, unlike the string-typed users payload in
        /// BounceWorklistUpdate. filter is sent beside it as a raw int.
        /// </summary>
        public void PushpageJobResend(int loggedInUserID, int jobID, string userXML, int filter)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pu_resend_job_create"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@job_id", DbType.Int32, jobID);
                _db.AddInParameter(dbcmd, "@filter", DbType.Int32, filter);
                _db.AddInParameter(dbcmd, "@user_xml", DbType.Xml, userXML);
                _db.AddInParameter(dbcmd, "@last_modify_user_id", DbType.Int32, loggedInUserID);

                _db.ExecuteNonQuery(dbcmd);
            }
        }
    }
}
