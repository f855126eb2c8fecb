/*
 * Contract for a visit by a prospect instance: date, guide user id or GuideByOther text,
 * reschedule and no-show flags, the linked checklist item with its status and date, attachment,
 * comment and visit type.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspectVisit : IBaseObj
	{
		int ProspectInstanceId { get; set; }
		int? VisitId { get; set; }
		DateTime? VisitDate { get; set; }
		int? GuideBy { get; set; }
		String GuideByOther { get; set; }
		bool? Rescheduled { get; set; }
		bool? NoShow { get; set; }
		int? ChecklistItemId { get; set; }
		int? ChecklistItemStatus { get; set; }
		DateTime? ChecklistItemStatusDate { get; set; }
		IAttachmentFile AttachmentFile { get; set; }
		String Comment { get; set; }
		
		IVisitType VisitType { get; set; }
		
	}
}
