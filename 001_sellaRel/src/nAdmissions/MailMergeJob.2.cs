/*
 * Loads a single mail merge job, with its log id and template id, from the school's admissions
 * data provider.
 */
using System.Web.Script.Serialization;

using System.Web;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Serialization;

using clEnum.cEnum;
using quateBex;
using Newtonsoft.Json;
using quateBex.nDalInterfaces;

namespace sellaRel.nAdmissions
{
    public class MailMergeJob : BaseObj
    {
        [DataMember]
        [DALColumn("log_id")]
        public int LogId { get; set; }

        [DALColumn("template_id")]
        [DataMember]
        public int TemplateId { get; set; }



        /// <summary>
        /// Builds the admissions provider for the given school and passes the MailMergeJobs
        /// category and the log id to MailMergeJobsGet, with the three middle arguments left null.
        /// cCBO.FillType turns the result into one MailMergeJob.
        /// </summary>
        public static MailMergeJob MailMergeJobGet(int schoolId, int loggedInUserId, int logId)
        {
            return cCBO.FillType<MailMergeJob>(((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).MailMergeJobsGet(loggedInUserId, ((int)AppCategoryEnum.MailMergeJobs), null, null, null, logId));
        }
    }
}
