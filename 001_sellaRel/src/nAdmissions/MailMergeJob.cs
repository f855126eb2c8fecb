/*
 * Holds a mail merge job's log id and template id, and loads a single job by its log id through
 * the admissions data provider.
 */
using System;
using System.Data;
using quateBex;
using clEnum;
using sellaRel.nBlExceptions;
using quateBex.nDalInterfaces;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces;

namespace sellaRel.nAdmissions
{
    [DataContract]
    public class MailMergeJob : BaseObj
    {
        #region Members

        [DALColumn("log_id")]
        [DataMember]
        public int LogId { get; set; }
        [DataMember]
        [DALColumn("template_id")]
        public int TemplateId { get; set; }
        #endregion

        #region Methods
        public static MailMergeJob MailMergeJobGet(int schoolId, int loggedInUserId, int logId)
        {
            // Asks for jobs in the Admissions application category, passing null for three filters
            // along with the log id, and fills a single MailMergeJob from the reader.
            IDataReader idr = ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).MailMergeJobsGet(loggedInUserId, Convert.ToInt32(cEnum.AppCategoryEnum.Admissions), null, null, null, logId);

            return cCBO.FillType<MailMergeJob>(idr);
        }
        #endregion
    }
}
