/*
 * Contract for an interview of a prospect instance: date, interviewer user id or InterviewByOther
 * text, a byte rating, reschedule and no-show flags, the linked checklist item with its status,
 * and an interview type.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspectInterview : IBaseObj
	{
		int ProspectInstanceId { get; set; }
		int? InterviewId { get; set; }
		DateTime? InterviewDate { get; set; }
		int? InterviewBy { get; set; }
		byte? Rating { get; set; }
		/// <summary>
		/// LengthHours and LengthMinutes are strings, so any numeric use of the length is left to
		/// callers.
		/// </summary>
		String LengthHours { get; set; }
		String LengthMinutes { get; set; }
		IAttachmentFile AttachmentFile { get; set; }
		String Comment { get; set; }
		String InterviewByOther { get; set; }
		bool? Rescheduled { get; set; }
		bool? NoShow { get; set; }
		int? ChecklistItemId { get; set; }
		int? ChecklistItemStatus { get; set; }
		DateTime? ChecklistStatusDate { get; set; }
		IInterviewType InterviewType { get; set; }
		
	}
}
