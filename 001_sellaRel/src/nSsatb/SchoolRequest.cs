/*
 * Reads and saves, per school and background job, the job id and the date of the last request made
 * for that job, through IDbDataProviderForSsatb.
 */
using quateBex.nDalInterfaces;
using quateBex;
using System;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces.nSsatb;
using clEnum.cEnum;


namespace sellaRel.nSsatb
{
    [DataContract()]
    public class SchoolRequest : BaseObj, quateBex.nBusObjInterfaces.nSsatb.ISchoolRequest
    {
        #region "Item Properties"

        [DataMember(), DALColumn("job_id")]
        public int JobId { get; set; }
        [DataMember(), DALColumn("last_request_date")]
        public DateTime? LastRequest { get; set; }

        #endregion

        #region "Retrieval Methods"

        public static SchoolRequest SchoolRequestGet(int schoolId, BackgroundJobs job)
        {
            // The BackgroundJobs value is passed as its integer, and FillType maps the returned
            // row onto a single SchoolRequest.
            return ((IDbDataProviderForSsatb)DbProviderFactory.GetDbProvider(schoolId)).SsatbSchoolRequestGet((int)job).FillType<SchoolRequest>();
        }

        #endregion

        #region "Process Methods"

        protected override int UpdateObject(int loggedInUserId)
        {
            ((IDbDataProviderForSsatb)DbProviderFactory.GetDbProvider(this.school_id.Value)).SsatbSchoolRequestSave(this);

            // The save call's result is not used; the job id is returned in its place. school_id
            // must be set before this runs.
            return JobId;
        }

        #endregion
    }
}
