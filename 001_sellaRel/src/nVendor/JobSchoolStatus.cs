/*
 * Reads and saves the last-run state of one scheduled integration job for a school.
 * JobSchoolStatusGet maps the provider's reader onto the DALColumn-tagged properties.
 * JobSchoolStatusSave passes the new dates, record count, status and job context straight to the
 * provider.
 */
using System;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using System.Data;
using sellaRel.nBlExceptions;

namespace sellaRel.nVendor
{
    public class JobSchoolStatus
    {
        [DALColumn("job_scheduler_id")]
        public int JobSchedulerId { get; set; }

        [DALColumn("last_run_date")]
        public DateTime LastRunDate { get; set; }

        [DALColumn("last_success_date")]
        public DateTime LastSuccessDate { get; set; }

        [DALColumn("job_context")]
        public string JobContext { get; set; }

        /// <summary>
        /// Vendor, integration type and job are cast to their integer values for the provider call.
        /// The object returned is whatever FillType builds from the reader.
        /// </summary>
        public static JobSchoolStatus JobSchoolStatusGet(int schoolId, int loggedInUserId, cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType, cEnum.IntgJobScheduler jobId)
        {
            IDataReader dr = ((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId)).IntgJobSchedulerSchoolGet((int)vendorId, (int)intgType, (int)jobId);

            JobSchoolStatus jss = cCBO.FillType<JobSchoolStatus>(dr);

            return jss;
        }

        /// <summary>
        /// Unlike the read call, this passes the enum values to the provider uncast, with addAudit
        /// forwarded unchanged.
        /// </summary>
        public static void JobSchoolStatusSave(int schoolId, int loggedInUserId, cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType, DateTime newLastRunDate, DateTime newLastSuccessDate, int numRecords, int statusCode, string statusMessage, string newJobContext, cEnum.IntgJobScheduler jobId, bool addAudit)
        {
            ((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId)).IntgJobSchedulerSchoolSave(vendorId, intgType, newLastRunDate, newLastSuccessDate, numRecords, statusCode, statusMessage, newJobContext, jobId, addAudit);
        }
    }
}
