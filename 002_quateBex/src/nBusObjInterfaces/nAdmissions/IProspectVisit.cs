/*
 * Describes one visit by a prospect, typed by IVisitType and optionally linked to a checklist
 * item.
 */
using System;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspectVisit : IBaseObj
	{
    
		int ProspectInstanceId { get; set; }
		int? VisitId { get; set; }
		DateTime? VisitDate { get; set; }
    int? GuideBy { get; set; }
		string GuideByOther { get; set; }
		bool? Rescheduled { get; set; }
		bool? NoShow { get; set; }
		int? ChecklistItemId { get; set; }
		int? ChecklistItemStatus { get; set; }
		/// <summary>
		/// This property is named ChecklistItemStatusDate here but ChecklistStatusDate on the other
		/// prospect records.
		/// </summary>
		DateTime? ChecklistItemStatusDate { get; set; }
		IAttachmentFile AttachmentFile { get; set; }
		string Comment { get; set; }
		IVisitType VisitType { get; set; }
	}
}
