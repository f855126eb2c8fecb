/*
 * Contract for one admissions prospect instance. It pairs nullable yes/no flags (reapply, skipped
 * grade, withdrawal, special concerns, educational support, tutoring) with comment strings. It
 * also holds status values and indicators, and references the candidate user, entering grade,
 * checklist, program, referral, inquiry source and status types as other contracts. Two attachment
 * files complete the record.
 */
using quateBex.nBusObjInterfaces.nSchoolInfo;
using quateBex.nBusObjInterfaces.nInquiry;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using quateBex.nBusObjInterfaces.nUserManagement;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IProspect : IBaseObj
    {

        /// <summary>
        /// The id is nullable, so a prospect can exist before it has an instance id.
        /// </summary>
        int? ProspectInstanceId { get; set; }

        bool? KeepPrivate { get; set; }
        bool? International { get; set; }
        bool? I20Form { get; set; }
        bool? FinancialAid { get; set; }
        string Comment { get; set; }
        string EnteringYear { get; set; }
        string ReferralText { get; set; }
        string HomeLanguage { get; set; }
        /// <summary>
        /// Each nullable Ind flag has three distinct states: null, false and true. Most flags come
        /// with a plain comment and a separate App-prefixed comment.
        /// </summary>
        bool? ReApplyInd { get; set; }
        string ReApplyComment { get; set; }
        string AppReApplyComment { get; set; }
        bool? SkippedGradeInd { get; set; }
        string SkippedGradeComment { get; set; }
        string AppSkippedComment { get; set; }
        bool? WithdrawalInd { get; set; }
        string WithdrawalComment { get; set; }
        string AppWithdrawalComment { get; set; }
        bool? SpecialConcernsInd { get; set; }
        string SpecialConcernsComment { get; set; }
        string AppSpecConcernsComment { get; set; }
        bool? EduSupportsInd { get; set; }
        string EduSupportComment { get; set; }
        IAttachmentFile EduSupportAttachment { get; set; }
        string AppEduSupportComment { get; set; }
        bool? TutoringInd { get; set; }
        string TutoringComment { get; set; }
        /// <summary>
        /// Status is a nullable byte, kept separate from the StatusType reference further down.
        /// </summary>
        byte? Status { get; set; }
        int? AppRequestId { get; set; }
        bool? CurrentYearInd { get; set; }
        /// <summary>
        /// These two indicators are nullable ints, not nullable bools like the other flags.
        /// </summary>
        int? MakeInactiveInd { get; set; }
        int? ActiveAndEnrollingInd { get; set; }
        IUser CandidateUser { get; set; }
        IGradeLevel EnteringGrade { get; set; }
        IProspectCheckList ProspectCheckList { get; set; }
        IAdmissionProgram AdmissionProgram { get; set; }
        IReferralType ReferralType { get; set; }
        IInquirySource InquirySource { get; set; }
        IStatusType StatusType { get; set; }
        IInactiveStatusType InactiveStatusType { get; set; }
        IAttachmentFile AgeVerificationAttachment { get; set; }
    }

}
