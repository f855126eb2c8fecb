/*
 * Lists a school's integration scheduler jobs. All logs a Get action and maps every scheduler row
 * from the provider into IntgJob objects, each of which derives its Status from its last run and
 * last success dates.
 */
namespace sellaRel.nIntegration
{
    using quateBex;
    using quateBex.nBusObjInterfaces;
    using quateBex.nBusObjInterfaces.nIntegration;
    using clEnum;
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace="")]
    public class IntgJob : BaseObj, IIntgJob, IBaseObj
    {
        [DataMember, DALColumn("job_scheduler_id")]
        public int Id { get; set; }

        [DALColumn("job_id"), DataMember]
        public int JobTypeId { get; set; }

        [DataMember, DALColumn("school_id")]
        public int SchoolId { get; set; }

        [DALColumn("last_success_date"), DataMember]
        public DateTime SuccessDate { get; set; }

        [DALColumn("last_run_date"), DataMember]
        public DateTime RunDate { get; set; }

        [DataMember, DALColumn("vendor_id")]
        public int VendorId { get; set; }

        [DALColumn("vendor_name"), DataMember]
        public string VendorName { get; set; }

        /// <summary>
        /// Computed on each read and never stored: a job counts as Success when its last success is
        /// at or after its last run. So success at 10:00 with a run at 10:00 gives Success, and
        /// success at 09:00 with a run at 10:00 gives Failed.
        /// </summary>
        [DataMember]
        public string Status
        {
            get
            {
                if (this.SuccessDate >= this.RunDate)
                {
                    return "Success";
                }
                return "Failed";
            }
        }

        public static List<IntgJob> All(int schoolId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "IntgJob.All", cEnum.ActionType.Get);
            return cCBO.FillList<IntgJob>(DbProviderFactory.GetDbProvider(schoolId).IntgJobSchedulerGetAll());
        }
    }
}
