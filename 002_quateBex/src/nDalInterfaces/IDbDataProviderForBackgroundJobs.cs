/*
 * Declares background-job lookups for per-school and all-school runs, each filtered by a list of
 * cEnum.BackgroundJobs values, and saves that return an int. The all-school generator reads each
 * take a homeDatabase, a jobId and a lastRun time, so the caller supplies the previous run's time.
 * BackgroundJobsAllSchoolUpdateLastRun takes the job object to record its run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quateBex.nBusObjInterfaces.nBackgroundJob;
using clEnum;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForBackgroundJobs
    {
        IDataReader BackgroundJobsPerSchoolList(List<cEnum.BackgroundJobs> stage);  //Run Per School
        int BackgroundJobsPerSchoolSave(int loggedInUserId, IBackgroundJob job);    //Run Per School

        IDataReader BackgroundJobsAllSchoolList(List<cEnum.BackgroundJobs> stage);  //Run AllSchool_X
        void BackgroundJobsAllSchoolUpdateLastRun(int loggedInUserId, IBackgroundJob job); //Run AllSchool_X
        int BackgroundJobsAllSchoolSave(int loggedInUserId, IBackgroundJob job);    //Run AllSchool_X

        //AllSchool Jobs
        //  Generic
        IDataReader Finacials_FeesGenerator(int homeDatabase, int jobId, DateTime lastRun);
        IDataReader FinancialNotificationGeneratorGet(int homeDatabase, int jobId, DateTime lastRun);
        void FinancialNotificationGenerate(int loggedInUserId);
        IDataReader GenericAllSchool(int homeDatabase, int jobId, DateTime lastRun);
    }
}
