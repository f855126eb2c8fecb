/*
 * Reads and saves the run status of a scheduled integration job for one school, vendor and
 * integration type. JobSchoolStatusGet maps the provider's reader into one object holding the
 * job's last run date, last success date and context string. JobSchoolStatusSave writes back new
 * dates, a record count, a status code and message and a context, optionally adding an audit
 * entry. Both log the business action first.
 */
using System;
using System.Data;
using quateBex;
using clEnum;
using cEnums = clEnum.cEnum;
using quateBex.nDalInterfaces;
using sellaRel.Integration.IntgScheduleService;

namespace sellaRel.nVendor
{
    public class JobSchoolStatus
    {
        
        private int _jobSchedulerId;
        private DateTime _lastRunDate;
        private DateTime _lastSuccessDate;
        private string _jobContext;
        
        [DALColumn("job_scheduler_id")]
        public int JobSchedulerId { get { return _jobSchedulerId; } set { _jobSchedulerId = value; } }
        [DALColumn("last_run_date")]
        public DateTime LastRunDate { get { return _lastRunDate; } set { _lastRunDate = value; } }
        [DALColumn("last_success_date")]
        public DateTime LastSuccessDate { get { return _lastSuccessDate; } set { _lastSuccessDate = value; } }
        [DALColumn("job_context")]
        public string JobContext { get { return _jobContext; } set { _jobContext = value; } }
        
        public static JobSchoolStatus JobSchoolStatusGet(int schoolId, int loggedInUserId, cEnums.IntgVendor vendorId, cEnums.IntgIntegrationType intgType, cEnums.IntgJobScheduler jobId)
        {
            //Log Business Action
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "JobSchoolStatusGet", cEnums.ActionType.Select);

            // The enums are cast to int for this provider call, while the save call passes them as
            // enums.
            IDataReader results = quateBex.DbProviderFactory.GetDbProvider(schoolId).IntgJobSchedulerSchoolGet((int)vendorId, (int)intgType, (int)jobId);
            JobSchoolStatus jss = cCBO.FillType<JobSchoolStatus>(results);
            return jss;
        }

        /// <summary>
        /// Returns nothing and does not read the status back; call JobSchoolStatusGet to see the
        /// stored values.
        /// </summary>
        public static void JobSchoolStatusSave(int schoolId, int loggedInUserId, cEnums.IntgVendor vendorId, cEnums.IntgIntegrationType intgType, DateTime newLastRunDate, DateTime newLastSuccessDate, int numRecords, int statusCode, string statusMessage, string newJobContext, cEnums.IntgJobScheduler jobId, bool addAudit)
        {
            //Log Business Action
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "JobSchoolStatusSave", cEnums.ActionType.Select);

            quateBex.DbProviderFactory.GetDbProvider(schoolId).IntgJobSchedulerSchoolSave(vendorId, intgType, newLastRunDate, newLastSuccessDate, numRecords, statusCode, statusMessage, newJobContext, jobId, addAudit);
        }

    }

    
}
