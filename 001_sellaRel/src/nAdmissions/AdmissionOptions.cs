/*
 * Holds one school's admission settings. The static getter asks that school's admissions data
 * provider for the settings and maps the result onto a new instance. An update stamps the editing
 * user and hands the whole object back to the same provider to save.
 */
using System.Runtime.Serialization;


namespace sellaRel.nAdmissions
{
    [DataContract]
    public class AdmissionOptions : BaseObj, quateBex.nBusObjInterfaces.nAdmissions.IAdmissionOptions
    {

        public AdmissionOptions()
        {
            // Set at construction, so every instance carries it whether the data layer fills it or
            // it is built for saving.
            _useFieldsToNull = true;    
        }

        [quateBex.DALColumn("begin_month")]
        [DataMember]
        public int BeginMonth { get; set; }
        [quateBex.DALColumn("view_other_staff_ind")]
        [DataMember]
        public bool? ViewOtherStaffInd { get; set; }
        [quateBex.DALColumn("candidate_progress_text")]
        [DataMember]
        [quateBex.DBColumn("candidate_progress_text")]
        public string CandidateProgressText { get; set; }
        [quateBex.DALColumn("candidate_decision_text")]
        [DataMember]
        [quateBex.DBColumn("candidate_decision_text")]
        public string CandidateDecisionText { get; set; }

        public static AdmissionOptions AdmissionOptionsGet(int schoolId, int loggedInUserId)
        {
            AdmissionOptions _admissionOptions;
                                   _admissionOptions = cCBO.FillType<AdmissionOptions>( ((quateBex.nDalInterfaces.IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).AdmissionOptionsGet());

            return _admissionOptions;
        }
        protected override int UpdateObject(int loggedInUserId)
        {
            // Stamped before the save call so the provider receives the editor's id with the rest
            // of the object. The method reports 1 whatever the provider did.
            this.last_modify_user_id = loggedInUserId;
            ((quateBex.nDalInterfaces.IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider((int)this.school_id)).AdmissionOptionsSave(this);
            return 1;
        }

    }

}
