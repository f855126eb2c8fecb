/*
 * Row type for the list of prospects with submitted checklist files. Each row gives a checklist,
 * an applicant, the entering year and grade, and a file count, filled by DALColumn mapping from
 * the provider's ProspectChecklistFilesGet result. SubmittedFilesListGet passes no filter; the
 * school id only chooses the provider.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using quateBex;
using Newtonsoft.Json;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;

namespace sellaRel.nAdmissions.ProcessFiles
{
    [DataContract]
    public class SubmittedFiles : BaseObj
    {
        [DataMember]
        [DALColumn("checklist_name")]
        public string ChecklistName { get; set; }
        [DALColumn("applicant_name")]
        [DataMember]
        public string ApplicantName { get; set; }
        [DALColumn("upload_date")]
        [DataMember]
        public DateTime UploadDate { get; set; }
        /// <summary>
        /// Nullable, so a row may come back without a prospect instance or a user.
        /// </summary>
        [DALColumn("prospect_instance_id")]
        [DataMember]
        public int? ProspectInstanceId { get; set; }
        [DataMember]
        [DALColumn("user_id")]
        public int? UserId { get; set; }
        [DataMember]
        [DALColumn("entering_year")]
        public string EnteringYear { get; set; }
        [DALColumn("entering_grade")]
        [DataMember]
        public string EnteringGrade { get; set; }
        [DALColumn("file_count")]
        [DataMember]
        public int FileCount { get; set; }
        /// <summary>
        /// Get list of submitted prospect checklist forms/files.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        public static List<SubmittedFiles> SubmittedFilesListGet(int schoolId, int loggedInUserId)
        {
            // Rows are returned as mapped, with no further filtering or sorting here.
            return cCBO.FillList<SubmittedFiles>(DbProviderFactory.GetDbProvider(schoolId).ProspectChecklistFilesGet());
        }
    }
}
