/*
 * Holds a scheduled background job's row and moves it between the business layer and the database.
 * Every load or save gets a database provider from DbProviderFactory, chosen either by the job's
 * school_id or by a given database location string, and hands the call to it. Lists come back from
 * the provider and cCBO.FillList turns them into typed objects. Per-school and all-school jobs
 * share this class but use separate provider calls, and the save methods write the returned key
 * back into Id. BackgroundJobSettings loads, for a job and a last run time, the rows carrying the
 * school and school year the job works on.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nBackgroundJob;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nBackgroundJobs
{

    [DataContract]
    public class BackgroundJob : BaseObj, IBackgroundJob
    {
        [DALColumn("school_id")]
        [DataMember]
        public override int? school_id
        {
            get { return _school_id; }
            set { _school_id = value; }
        }

        [DALColumn("job_id")]
        [DataMember]
        public int JobId { get; set; }
        [DALColumn("id")]
        [DataMember]
        public int? Id { get; set; }
        [DALColumn("message_queue_id")]
        [DataMember]
        public string MessageQueueId { get; set; }
        [DALColumn("last_success")]
        [DataMember]
        public DateTime? LastSuccess { get; set; }
        [DALColumn("last_queued")]
        [DataMember]
        public DateTime? LastQueued { get; set; }
        [DALColumn("last_run")]
        [DataMember]
        public DateTime? LastRun { get; set; }
        [DALColumn("enabled")]
        [DataMember]
        public bool Enabled { get; set; }
        [DALColumn("log_level")]
        [DataMember]
        public int LogLevel { get; set; }
        [DALColumn("class")]
        [DataMember]
        public string Class { get; set; }
        [DALColumn("method")]
        [DataMember]
        public string Method { get; set; }
        /// <summary>
        /// Marked DataMember but has no DALColumn, unlike the other properties, so it travels with
        /// the serialized job without a column of its own.
        /// </summary>
        [DataMember]
        public BackgroundJobSettings Settings { get; set; }

        /// <summary>
        /// Manages adding and updating requests.
        /// <para>Saving properties: SchoolId, JobId, Enabled, LogLevel.</para>
        /// </summary>
        /// <param name="loggedInUserId">UserId responsible for the request.</param>
        public int CreatePerSchool(int loggedInUserId)
        {
            // The provider is picked by school, and the key the save returns replaces Id, so
            // afterwards the object carries that key.
            Id = DbProviderFactory.GetDbProvider(school_id.Value).BackgroundJobsPerSchoolSave(loggedInUserId, this);
            return Id.Value;
        }

        /// <summary>
        /// Manages adding and updating requests.
        /// <para>Saving properties: SchoolId, JobId, Enabled, LogLevel.</para>
        /// </summary>
        /// <param name="loggedInUserId">UserId responsible for the request.</param>
        public int UpdatePerSchool(int loggedInUserId)
        {
            // Same call as CreatePerSchool: one save routine serves both adding and updating, so
            // the two methods behave the same.
            Id = DbProviderFactory.GetDbProvider(school_id.Value).BackgroundJobsPerSchoolSave(loggedInUserId, this);
            return Id.Value;
        }

        public static List<BackgroundJob> PerSchool(string databaseLocation, List<cEnum.BackgroundJobs> whitelist)
        {
            // The whitelist goes to the provider unchanged, and the rows it returns are mapped
            // into jobs.
            return cCBO.FillList<BackgroundJob>(DbProviderFactory.GetDbProvider(databaseLocation).BackgroundJobsPerSchoolList(whitelist));
        }

        public static List<BackgroundJob> AllSchoolsList(string databaseLocation, List<cEnum.BackgroundJobs> whitelist)
        {
            return cCBO.FillList<BackgroundJob>(DbProviderFactory.GetDbProvider(databaseLocation).BackgroundJobsAllSchoolList(whitelist));
        }


        public int UpdateAllSchool(int loggedInUserId)
        {
            // Picks the provider by school_id like the per-school saves, but calls the all-school
            // save.
            Id = DbProviderFactory.GetDbProvider(school_id.Value).BackgroundJobsAllSchoolSave(loggedInUserId, this);
            return Id.Value;
        }

        public int UpdateMainAllSchool(string databaseLocation, int loggedInUserId)
        {
            // The provider is picked by databaseLocation, so school_id need not be set here. The
            // call's result is not used and 1 is always returned.
            DbProviderFactory.GetDbProvider(databaseLocation).BackgroundJobsAllSchoolUpdateLastRun(loggedInUserId, this);
            return 1;
        }
    }

    [DataContract]
    public class BackgroundJobSettings
    {
        [DALColumn("id")]
        [DataMember]
        public int? Id { get; set; }

        [DALColumn("school_id")]
        [DataMember]
        public int SchoolId { get; set; }

        [DALColumn("school_year_id")]
        [DataMember]
        public int? SchoolYearId { get; set; }

        /// <summary>
        /// All three loaders work the same way: the database string picks the provider,
        /// homeDatabase, jobId and lastRun are passed through, and each returned row becomes a
        /// settings object.
        /// </summary>
        public static List<BackgroundJobSettings> Financials_FeesGenerator(string database, int homeDatabase, int jobId, DateTime lastRun)
        {
            return cCBO.FillList<BackgroundJobSettings>(DbProviderFactory.GetDbProvider(database).Finacials_FeesGenerator(homeDatabase, jobId, lastRun));
        }

        public static List<BackgroundJobSettings> Financial_Notification_Generator(string database, int homeDatabase, int jobId, DateTime lastRun)
        {
            return cCBO.FillList<BackgroundJobSettings>(DbProviderFactory.GetDbProvider(database).FinancialNotificationGeneratorGet(homeDatabase, jobId, lastRun));
        }

        public static List<BackgroundJobSettings> GenericList(string database, int homeDatabase, int jobId, DateTime lastRun)
        {
            return cCBO.FillList<BackgroundJobSettings>(DbProviderFactory.GetDbProvider(database).GenericAllSchool(homeDatabase, jobId, lastRun));
        }
    }
}
