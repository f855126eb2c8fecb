/*
 * Describes one school a prospect attended before applying, with the enrolment span, graduation
 * and transcript status, GPA, sending grade and optional checklist linkage.
 */
using System;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspectSendingSchool : IBaseObj
	{
		int? ProspectSendingSchoolId { get; set; }
		/// <summary>
		/// UserId and ProspectInstanceId are both nullable here, while IProspectInterview and
		/// IProspectVisit require a prospect instance id.
		/// </summary>
		int? UserId { get; set; }
		string SchoolYearLabel { get; set; }
		DateTime? EnrolledFrom { get; set; }
		DateTime? EnrolledTo { get; set; }
    bool? Graduated { get; set; }
    bool? TranscriptReceived { get; set; }
		string LeaveReason { get; set; }
		string Comment { get; set; }
		nSchoolInfo.ITransferSchool TransferSchool { get; set; }
    IAttachmentFile AttachmentFile { get; set; }
		ISendingSchoolType SendingSchoolType { get; set; }
		string SchoolNameOther { get; set; }
		string City { get; set; }
		string State { get; set; }
		string Province { get; set; }
		string Country { get; set; }
		string CurrentPrincipal { get; set; }
		string GuidanceCounselor { get; set; }
		DateTime? TranscriptReceivedDate { get; set; }
		float? GPA { get; set; }
		int? ChecklistItemId { get; set; }
		int? ChecklistItemStatus { get; set; }
		int? ProspectInstanceId { get; set; }
		DateTime? ChecklistStatusDate { get; set; }
		ISendingGrade SendingGrade { get; set; }
	}
}
