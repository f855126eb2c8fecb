/*
 * Contract for a prospect's sending school record, keyed by nullable ProspectSendingSchoolId and
 * UserId, with enrollment dates, graduation and transcript flags, a leave reason and the linked
 * checklist item. The school can be given through a TransferSchool object or through
 * SchoolNameOther with city, state, province and country text; the type itself requires neither.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspectSendingSchool : IBaseObj
	{
		int? ProspectSendingSchoolId { get; set; }
		int? UserId { get; set; }
		
		String SchoolYearLabel { get; set; }
		DateTime? EnrolledFrom { get; set; }
		DateTime? EnrolledTo { get; set; }
		bool? Graduated { get; set; }
		bool? TranscriptReceived { get; set; }
		String LeaveReason { get; set; }
		String Comment { get; set; }
		
		quateBex.nBusObjInterfaces.nSchoolInfo.ITransferSchool TransferSchool { get; set; }
		IAttachmentFile AttachmentFile { get; set; }
		
		ISendingSchoolType SendingSchoolType { get; set; }
		String SchoolNameOther { get; set; }
		String City { get; set; }
		String State { get; set; }
		String Province { get; set; }
		String Country { get; set; }
		String CurrentPrincipal { get; set; }
		String GuidanceCounselor { get; set; }
		DateTime? TranscriptReceivedDate { get; set; }
		/// <summary>
		/// GPA is a single-precision float? and stays null when unset.
		/// </summary>
		float? GPA { get; set; }
		
		
		int? ChecklistItemId { get; set; }
		int? ChecklistItemStatus { get; set; }
		int? ProspectInstanceId { get; set; }
		DateTime? ChecklistStatusDate { get; set; }
		
		ISendingGrade SendingGrade { get; set; }
		
		
	}
}
