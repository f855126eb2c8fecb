/*
 * Describes one interview with a prospect, linked to a prospect instance and optionally to a
 * checklist item whose status travels with it.
 */
using System;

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
		/// The length is held as separate hour and minute strings, so any duration arithmetic needs
		/// parsing first.
		/// </summary>
		string LengthHours { get; set; }
		string LengthMinutes { get; set; }
		IAttachmentFile AttachmentFile { get; set; }
		string Comment { get; set; }
		string InterviewByOther { get; set; }
		bool? Rescheduled { get; set; }
		bool? NoShow { get; set; }
		int? ChecklistItemId { get; set; }
		int? ChecklistItemStatus { get; set; }
		DateTime? ChecklistStatusDate { get; set; }
		IInterviewType InterviewType { get; set; }
	}
}
