/*
 * Holds school-level admission settings and moves them to and from the database through the
 * provider that DbProviderFactory returns for a school id. AdmissionOptionsGet builds an instance
 * from the provider's result via cCBO.FillType. The UpdateObject override logs the edit, stamps
 * the modifying user and hands the whole object to AdmissionOptionsSave.
 */
using System;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;
using System.Runtime.Serialization;

namespace sellaRel.nAdmissions
{
    public class AdmissionOptions : BaseObj, IAdmissionOptions
    {
        private int _beginMonth;
        private Boolean? _viewOtherStaffInd;
        private String _candidateProgressText;
        private String _candidateDecisionText;

        public AdmissionOptions()
        {
            // Sets the inherited _useFieldsToNull flag on every new instance; the constructor does
            // nothing else.
            _useFieldsToNull = true;
        }
        
        [DataMember]
        [DALColumn("begin_month")]
        public int BeginMonth
        {
            get { return this._beginMonth; }
            set { this._beginMonth = value; }
        }
        
        [DALColumn("view_other_staff_ind")]
        [DataMember]
        public Boolean? ViewOtherStaffInd
        {
            get { return this._viewOtherStaffInd; }
            set { this._viewOtherStaffInd = value; }
        }

        /// <summary>
        /// The two text properties carry a DBColumn attribute as well as DALColumn, unlike
        /// BeginMonth and ViewOtherStaffInd.
        /// </summary>
        [DBColumn("candidate_progress_text")]
        [DataMember]
        [DALColumn("candidate_progress_text")]
        public String CandidateProgressText
        {
            get { return this._candidateProgressText; }
            set { this._candidateProgressText = value; }
        }

        [DALColumn("candidate_decision_text")]
        [DataMember]
        [DBColumn("candidate_decision_text")]
        public String CandidateDecisionText
        {
            get { return this._candidateDecisionText; }
            set { this._candidateDecisionText = value; }
        }

        public static AdmissionOptions AdmissionOptionsGet(int schoolId, int loggedInUserId)
        {
            AdmissionOptions AdmissionOptions = cCBO.FillType<AdmissionOptions>(DbProviderFactory.GetDbProvider(schoolId).AdmissionOptionsGet());                     
            return AdmissionOptions;
        }
    
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "AdmissionOptions.UpdateObject", clEnum.cEnum.ActionType.EDIT);
            // Set before the save so the provider receives the current user with the object; the
            // method then returns 1 regardless of what the save did.
            this.last_modify_user_id = loggedInUserId;
            DbProviderFactory.GetDbProvider(school_id.Value).AdmissionOptionsSave(this);
            return 1;
        }
    }
}
