/*
 * Contract for a prospect's admissions record, keyed by the nullable ProspectInstanceId. Every
 * flag typed bool here is nullable, so an unanswered value can be kept apart from false. Several
 * flags pair with a free-text comment and an App-prefixed comment, as ReApply, SkippedGrade,
 * Withdrawal, SpecialConcerns and EduSupport do. The candidate user, entering grade, checklist,
 * program, referral type, inquiry source, status types and attachments are held as object
 * references, so callers read them through those interfaces rather than through ids.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nBusObjInterfaces.nInquiry;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspect : IBaseObj
	{
		int? ProspectInstanceId { get; set; }
		
		bool? KeepPrivate { get; set; }
		
		bool? International { get; set; }
		
		bool? I20Form { get; set; }
		
		bool? FinancialAid { get; set; }
		
		String Comment { get; set; }
		
		String EnteringYear { get; set; }
		
		String ReferralText { get; set; }
		
		String HomeLanguage { get; set; }
		
		bool? ReApplyInd { get; set; }
		
		String ReApplyComment { get; set; }
		
		String AppReApplyComment { get; set; }
		
		bool? SkippedGradeInd { get; set; }
		
		String SkippedGradeComment { get; set; }
		
		String AppSkippedComment { get; set; }
		
		bool? WithdrawalInd { get; set; }
		
		String WithdrawalComment { get; set; }
		
		String AppWithdrawalComment { get; set; }
		
		bool? SpecialConcernsInd { get; set; }
		
		String SpecialConcernsComment { get; set; }
		
		String AppSpecConcernsComment { get; set; }
		
		bool? EduSupportsInd { get; set; }
		
		String EduSupportComment { get; set; }
		
		IAttachmentFile EduSupportAttachment { get; set; }
		
		String AppEduSupportComment { get; set; }
		
		bool? TutoringInd { get; set; }
		
		String TutoringComment { get; set; }
		
		/// <summary>
		/// Status is a nullable byte, so when set it holds 0 to 255; StatusType is a separate
		/// object reference that the interface does not tie to it.
		/// </summary>
		byte? Status { get; set; }
		
		int? AppRequestId { get; set; }
		
		bool? CurrentYearInd { get; set; }
		/// <summary>
		/// MakeInactiveInd and ActiveAndEnrollingInd are nullable ints rather than bools, so the
		/// type does not limit them to two values.
		/// </summary>
		int? MakeInactiveInd { get; set; }
		int? ActiveAndEnrollingInd { get; set; }
		quateBex.nBusObjInterfaces.nUserManagement.IUser CandidateUser { get; set; }
		quateBex.nBusObjInterfaces.nSchoolInfo.IGradeLevel EnteringGrade { get; set; }
        IProspectCheckList ProspectCheckList { get; set; }
		IAdmissionProgram AdmissionProgram { get; set; }
		quateBex.nBusObjInterfaces.nInquiry.IReferralType ReferralType { get; set; }
		IInquirySource InquirySource { get; set; }
		IStatusType StatusType { get; set; }
		IInactiveStatusType InactiveStatusType { get; set; }
		IAttachmentFile AgeVerificationAttachment { get; set; }
		
	}
}
