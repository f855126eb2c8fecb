/*
 * Loads audit records of integration scheduler runs for a school, filtered by job, status, date
 * range and audit id, all passed straight to the provider.
 */
namespace sellaRel.nIntegration
{
    using quateBex;
    using System;
    using System.Collections.Generic;

    public class IntgJobAudit : BaseObj
    {
        [DALColumn("job_context")]
        public string JobContext { get; set; }

        /// <summary>
        /// Stored in the base object's internal id, so an unset id reads as 0.
        /// </summary>
        [DALColumn("job_scheduler_audit_id")]
        public int JobSchedulerAuditId
        {
            get
            {
                return (base._internal_id ?? 0);
            }
            set
            {
                base._internal_id = new int?(value);
            }
        }

        [DALColumn("audit_run_date")]
        public DateTime RunDate { get; set; }

        [DALColumn("status")]
        public string Status { get; set; }

        [DALColumn("message")]
        public string Message { get; set; }

        /// <summary>
        /// Null filters are forwarded as null, and toDate comes before fromDate in both signatures.
        /// </summary>
        public static IEnumerable<IntgJobAudit> IntgJobSchedulerAuditGet(int schoolId, clEnum.cEnum.IntgJobScheduler jobId, int? status, DateTime? toDate, DateTime? fromDate, int? jobSchedulerAuditId)
        {
            return cCBO.FillList<IntgJobAudit>(DbProviderFactory.GetDbProvider(schoolId).IntgJobSchedulerAuditGet(jobId, status, toDate, fromDate, jobSchedulerAuditId));
        }
    }
}
